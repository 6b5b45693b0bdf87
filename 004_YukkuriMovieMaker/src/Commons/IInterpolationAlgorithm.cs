namespace YukkuriMovieMaker.Commons;

/// <summary>
/// バイキュービック補間などの畳み込みフィルタ関数
/// </summary>
public interface IInterpolationAlgorithm
{
    /// <summary>
    /// タップ数
    /// </summary>
    int Taps { get; }
    /// <summary>
    /// 指定された距離の重みを計算して返す
    /// </summary>
    double GetWeight(double distance);
}
