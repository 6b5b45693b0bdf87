namespace YukkuriMovieMaker.Player.Video.Effects;

/// <summary>
/// Where the camera's eye ends up once the field of view is applied: in Perspective mode at the
/// distance the field of view gives, with a fixed camera at the base distance the drawing stage uses.
/// </summary>
internal static class CameraFinalizer
{
    /// <summary>The eye distance with no field of view set, as <see cref="DrawingEffect"/> draws.</summary>
    public const float BasePerspectiveDistance = DrawingEffect.PerspectiveDepth;

    public static float GetEyeDistance(float perspectiveDistance, CameraFovMode mode) => mode switch
    {
        CameraFovMode.FixedCamera => BasePerspectiveDistance,
        _ => perspectiveDistance,
    };

    public static float GetEyeDistance(DrawDescription drawDescription)
        => GetEyeDistance(drawDescription.PerspectiveDistance, drawDescription.FovMode);
}
