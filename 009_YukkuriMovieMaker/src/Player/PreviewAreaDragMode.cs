namespace YukkuriMovieMaker.Player
{
    /// <summary>
    /// What a mouse drag in the preview area edits: nothing, the item's position, rotation or zoom,
    /// a key frame's point, or a control point of the item or of one of its effects.
    /// </summary>
    enum PreviewAreaDragMode
    {
        None,
        Move,
        Rotate,
        Zoom,
        KeyFrame,
        ItemController,
        EffectController,
    }
}
