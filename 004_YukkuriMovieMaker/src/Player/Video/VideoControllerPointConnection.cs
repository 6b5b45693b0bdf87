namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// None breaks the outline after this point, so one controller can describe several separate paths.
/// </summary>
public enum VideoControllerPointConnection
{
    /// <summary>
    /// 後の座標と線を繋げない
    /// <br>中抜き多角形の内側など</br>
    /// </summary>
    None,
    /// <summary>
    /// 後の座標と線を繋げる
    /// </summary>
    Line,
    /// <summary>
    /// 最初の座標とループで線を繋げる
    /// </summary>
    Loop,
    /// <summary>
    /// 後の座標と破線で繋げる (ベジェの制御点など)
    /// </summary>
    Dash,
    /// <summary>Joins the points with a smooth curve through them (a path).</summary>
    Arc
}
