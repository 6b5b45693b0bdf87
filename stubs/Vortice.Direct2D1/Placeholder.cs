// Stand-in for Vortice.Direct2D1 (not served by NuGet here): declarations the project calls; it draws nothing.
namespace Vortice.Direct2D1;
internal static class Placeholder {}
