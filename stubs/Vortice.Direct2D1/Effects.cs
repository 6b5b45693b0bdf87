// Stand-in for Vortice.Direct2D1 (not served by NuGet here): the built-in effects of Vortice.Direct2D1.Effects
// the project uses. Each is a typed view over the effect's property store (indices as in d2d1effects*.h);
// constructing one asks the device context for the effect, which fails here.
using System.Numerics;
using Vortice.Mathematics;

namespace Vortice.Direct2D1;

/// <summary>CLSIDs of the built-in effects (d2d1effects.h, d2d1effects_1/2.h).</summary>
public static class EffectGuids
{
    public static readonly Guid GaussianBlur = new("1feb6d69-2fe6-4ac9-8c58-1d7f93e7a6a5");
    public static readonly Guid AffineTransform2D = new("6aa97485-6354-4cfc-908c-e4a74f62c96c");
    public static readonly Guid Composite = new("48fc9f51-f6ac-48f1-8b58-3b28ac46f76d");
    public static readonly Guid Crop = new("e23f7110-0e9a-4324-af47-6a2c0c46f35b");
    public static readonly Guid Shadow = new("c67ea361-1863-4e69-89db-695d3e9a5b6b");
    public static readonly Guid ColorMatrix = new("921f03d6-641c-47df-852d-b4bb6153ae11");
    public static readonly Guid Flood = new("61c23c20-ae69-4d8e-94cf-50078df638f2");
    public static readonly Guid AlphaMask = new("c80ecff0-3fd5-4f05-8328-c5d1724b4f0a");
    public static readonly Guid Opacity = new("811d79a4-de28-4454-8094-c64685f8bd4c");
    public static readonly Guid Transform3D = new("e8467b04-ec61-4b8a-b5de-d4d73debea5a");
    public static readonly Guid Tile = new("b0784138-3b76-4bc5-b13b-0fa2ad02659f");
    public static readonly Guid DirectionalBlur = new("174319a6-58e9-49b2-bb63-caf2c811a3db");
    public static readonly Guid Premultiply = new("06eab419-deed-4018-80d2-3e1d471adeb2");
    public static readonly Guid Tint = new("36312b17-f7dd-4014-915d-ffca768cf211");
    public static readonly Guid WhiteLevelAdjustment = new("44a1cadb-6cdd-4818-8ff4-26c1cfe95bdb");
    public static readonly Guid HdrToneMap = new("7b0b748d-4610-4486-a90c-999d9a2e2b11");
    public static readonly Guid GammaTransfer = new("409444c4-c419-41a0-b0c1-8cd0c0a18e42");
    public static readonly Guid CrossFade = new("12f575e8-4db1-485f-9a84-03a07dd3829f");
    public static readonly Guid ChromaKey = new("74c01f5b-2a0d-408c-88e2-c7a3c7197742");
    public static readonly Guid Sharpen = new("c9b887cb-c5ff-4dc5-9779-273dcf417c7d");
    public static readonly Guid Posterize = new("2188945e-33a3-4366-b7bc-086bd02d0884");
    public static readonly Guid ColorManagement = new("1a28524c-fdd6-4aa4-ae8f-837eb8267b37");
    public static readonly Guid Blend = new("81c5b77b-13f8-4cdd-ad20-c890547ac65d");
    public static readonly Guid Morphology = new("eae6c40d-626a-4c2d-bfcb-391001abe202");
    public static readonly Guid Invert = new("e0c3784d-cb39-4e84-b6fd-6b72f0810263");
    public static readonly Guid Exposure = new("b56c8cfa-f634-41ee-bee0-ffa617106004");
    public static readonly Guid HighlightsAndShadows = new("cadc8384-323f-4c7e-a361-2e2b24df6ee4");
    public static readonly Guid Sepia = new("3a1af410-5f1d-4dbe-84df-915da79b7153");
}
