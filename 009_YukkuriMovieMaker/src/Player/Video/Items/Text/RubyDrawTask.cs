using System;
using System.Collections.Generic;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Player.Video.Items.Text;

/// <summary>
/// 親文字座標を参照して描画される個別ルビの描画タスク。
/// </summary>
internal record RubyDrawTask(
    int OutputIndex,
    float LocalX,
    float LocalY,
    IDWriteTextLayout RubyLayout,
    double RotationZ,
    float RotCenterX,
    float RotCenterY,
    bool IsVertical = false
)
{
    /// <summary>ルビ文字個別の前景色色上書き。</summary>
    public Color4? ForegroundColorOverride { get; init; }

    /// <summary>ルビ文字個別の装飾色上書き。</summary>
    public Color4? DecorationColorOverride { get; init; }

    /// <summary>ルビ内文字ごとの装飾情報リスト（CharIndexInRuby, DecorationCount, 色）。上書き色なしの場合に使用。</summary>
    public IReadOnlyList<(int CharIndexInRuby, int DecorationCount, Color4 Color)>? PerCharDecorations { get; init; }

    /// <summary>文字列位置ごとに割り当てられた前景色ブラシのリスト（VG対応）。nullの場合は単色フォールバック。</summary>
    public IReadOnlyList<ID2D1SolidColorBrush>? ForegroundBrushes { get; init; }

    /// <summary>親文字列を原点とした相対座標X（世界座標系）。</summary>
    public float WorldX { get; init; }

    /// <summary>親文字列を原点とした相対座標Y（世界座標系）。</summary>
    public float WorldY { get; init; }

    /// <summary>別出力オブジェクトとして描画対象かどうか。タスク抽出時の可視性制御に使用。</summary>
    public bool IsSeparateOutput { get; init; }

    /// <summary>GetDrawSourcesFromRubyに渡す相対時間オフセット。</summary>
    public TimeSpan TimeOffset { get; init; }

    /// <summary>GetDrawSourcesFromRubyに渡す相対期間オフセット。</summary>
    public TimeSpan DurationOffset { get; init; }

    /// <summary>親文字からのスクリーン空間X座標オフセット。</summary>
    public float ScreenOffsetX { get; init; }

    /// <summary>親文字からのスクリーン空間Y座標オフセット。</summary>
    public float ScreenOffsetY { get; init; }
}
