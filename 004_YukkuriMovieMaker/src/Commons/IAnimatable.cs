using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Commons;

/// <summary>
/// アニメーションさせることのできるオブジェクトのインターフェイス
/// </summary>
public interface IAnimatable : IUndoRedoable, IEditable
{
    /// <summary>
    /// <see cref="KeyFrames"/>プロパティを設定する
    /// </summary>
    void SetKeyFrames(KeyFrames keyFrames);

    /// <summary>
    /// アニメーションのパラメーターを変更する
    /// </summary>
    void SetAnimationParameters(int animationLength, int videoFPS);
}
