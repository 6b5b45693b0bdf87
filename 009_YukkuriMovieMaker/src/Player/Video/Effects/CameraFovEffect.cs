/*
 * Turns an animated field-of-view angle into a perspective distance at which half the screen
 * height subtends half that angle. It writes this distance and the FOV mode into the draw
 * description. Update is the per-frame path. ApplyFovChange is a static entry point that also
 * returns an eye distance from CameraFinalizer. Both go through the mode-aware
 * CalculatePerspectiveDistance, which adjusts the angle in fixed-camera mode before using the
 * shared geometry overload.
 */
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project.Effects;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class CameraFovEffect : IVideoEffectProcessor
{
    /// <summary>
    /// FOV limits in degrees. Angles under 0.1 give an infinite distance, and 179.9 keeps the angle
    /// below 180, where the tangent would reach zero.
    /// </summary>
    internal const double MinimumFovDegrees = 0.0;
    internal const double MinimumPerspectiveFovDegrees = 0.1;
    internal const double MaximumFovDegrees = 179.9;

    readonly Project.Effects.CameraFovEffect item;

    public CameraFovEffect(Project.Effects.CameraFovEffect item)
    {
        this.item = item;
    }

    public ID2D1Image? Output { get; private set; }

    public DrawDescription Update(EffectDescription effectDescription)
    {
        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;
        var fov = item.Fov.GetValue(frame, length, fps);
        var mode = item.Mode;
        var distance = CalculatePerspectiveDistance(fov, effectDescription.ScreenSize.Height, mode);

        return effectDescription.DrawDescription with
        {
            PerspectiveDistance = distance,
            FovMode = mode
        };
    }

    internal static float CalculatePerspectiveDistance(double fovDegrees, int screenHeight, CameraFovMode mode)
    {
        // In fixed-camera mode a non-finite angle takes the fallback and anything below 0.1 is
        // raised to 0.1, so this mode never takes the infinite-distance branch.
        if (mode == CameraFovMode.FixedCamera)
        {
            // 固定カメラではFOVの下限を正の値でクランプする
            if (!double.IsFinite(fovDegrees))
                fovDegrees = 56.7380926;
            fovDegrees = Math.Max(fovDegrees, MinimumPerspectiveFovDegrees);
        }
        return CalculatePerspectiveDistance(fovDegrees, screenHeight);
    }

    internal static (DrawDescription DrawDescription, float EyeDistance) ApplyFovChange(
        DrawDescription drawDescription,
        CameraFovChangeMode mode,
        double fovDegrees,
        int screenHeight)
    {
        switch (mode)
        {
            case CameraFovChangeMode.Perspective:
            {
                var distance = CalculatePerspectiveDistance(fovDegrees, screenHeight, CameraFovMode.Perspective);
                return (drawDescription with { PerspectiveDistance = distance, FovMode = CameraFovMode.Perspective }, CameraFinalizer.GetEyeDistance(distance, CameraFovMode.Perspective));
            }
            case CameraFovChangeMode.FixedCamera:
            {
                var distance = CalculatePerspectiveDistance(fovDegrees, screenHeight, CameraFovMode.FixedCamera);
                // Here the eye distance stays at the base distance whatever the FOV; only
                // PerspectiveDistance follows the angle.
                return (drawDescription with { PerspectiveDistance = distance, FovMode = CameraFovMode.FixedCamera }, CameraFinalizer.BasePerspectiveDistance);
            }
            default:
                // Other change modes leave the description as it is and derive the eye distance
                // from it.
                return (drawDescription, CameraFinalizer.GetEyeDistance(drawDescription));
        }
    }

    internal static float CalculatePerspectiveDistance(double fovDegrees, int screenHeight)
    {
        if (!double.IsFinite(fovDegrees))
            fovDegrees = 56.7380926;
        fovDegrees = Math.Clamp(fovDegrees, MinimumFovDegrees, MaximumFovDegrees);
        // After clamping, angles from 0 up to 0.1 mean no perspective, which is shown as an
        // infinite distance.
        if (fovDegrees < MinimumPerspectiveFovDegrees)
            return float.PositiveInfinity;
        if (screenHeight <= 0)
            screenHeight = 1080;

        // Half the height divided by the tangent of half the FOV. For height 1080 at 90 degrees
        // this is 540 / tan(45°) = 540.
        var distance = screenHeight / 2.0 / Math.Tan(fovDegrees * Math.PI / 360.0);
        // A result that is not a positive finite float falls back to the base distance instead of
        // being cast.
        if (!double.IsFinite(distance) || distance <= 0 || distance > float.MaxValue)
            return CameraFinalizer.BasePerspectiveDistance;

        return (float)distance;
    }

    public void SetInput(ID2D1Image input) => Output = input;

    public void ClearInput() => Output = null;

    public void Dispose() { }
}
