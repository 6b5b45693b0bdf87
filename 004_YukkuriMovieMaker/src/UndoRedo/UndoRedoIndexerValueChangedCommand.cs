/*
 * Records one write to an indexer of an object as an old and a new value and replays it through
 * reflection. Consecutive writes to the same object and index chain together: a command accepts a
 * follower whose old value equals its own new value, and Connect yields one command that spans
 * both. Undo and Redo look up the indexer again on each call and set the old or the new value
 * through it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// インデクサーの値が変わった際に、そのインデクサーを変更 / 元に戻すコマンド
    /// </summary>
    /// <typeparam name="TInstance">インスタンスの型</typeparam>
    /// <typeparam name="TIndexer">インデクサーの型</typeparam>
    /// <typeparam name="TValue">値の型</typeparam>
    public class UndoRedoIndexerValueChangedCommand<TInstance, TIndexer, TValue> : IUndoRedoCommand where TInstance : class
    {
        /// <summary>
        /// インデクサーの値が変わった際に、そのインデクサーを変更 / 元に戻すコマンドのインスタンスを初期化する
        /// </summary>
        /// <param name="instance">インスタンス</param>
        /// <param name="index">インデックス</param>
        /// <param name="oldValue">古い値</param>
        /// <param name="newValue">新しい値</param>
        public UndoRedoIndexerValueChangedCommand([DisallowNull] TInstance instance, TIndexer index, TValue oldValue, TValue newValue)
        {
            ArgumentNullException.ThrowIfNull(instance);
            // A value-type index is boxed for this check and so never fails it.
            ArgumentNullException.ThrowIfNull(index);
            this.instance = instance;
            this.index = index;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public bool IsAction => false;

        /// <summary>
        /// The values are compared with object.Equals, so writing an equal value makes an empty
        /// command, which the collector drops.
        /// </summary>
        public bool IsEmpty => Equals(oldValue, newValue);

        public bool CanConnect(IUndoRedoCommandBase command)
        {
            // Example: 0 to 5 followed by 5 to 8 on the same instance and index is accepted, while
            // 0 to 5 followed by 3 to 8 is not.
            return command is UndoRedoIndexerValueChangedCommand<TInstance, TIndexer, TValue> ic &&
                    Equals(instance, ic.instance) &&
                    Equals(index, ic.index) &&
                    Equals(newValue, ic.oldValue);
        }

        public IUndoRedoCommandBase Connect(IUndoRedoCommandBase command)
        {
            // The cast assumes CanConnect returned true for this command; any other command type
            // throws here.
            var ic = (UndoRedoIndexerValueChangedCommand<TInstance, TIndexer, TValue>)command;
            return new UndoRedoIndexerValueChangedCommand<TInstance, TIndexer, TValue>(instance, index, oldValue, ic.newValue);
        }

        public void Redo()
        {
            GetIndexerPropertyInfo().SetValue(instance, newValue, [index]);
        }

        public void Undo()
        {
            GetIndexerPropertyInfo().SetValue(instance, oldValue, [index]);
        }

        /// <summary>
        /// <see cref="instance"/>にある<typeparamref name="TIndexer"/>のインデクサーのプロパティ情報を取得する
        /// </summary>
        /// <exception cref="InvalidOperationException">指定されたインデクサーが見つからない場合</exception>
        private PropertyInfo GetIndexerPropertyInfo()
        {
            var type = instance.GetType();
            // The indexer is the first public instance property whose only index parameter has
            // exactly the type TIndexer; an indexer declared with a base type or with more
            // parameters is not matched.
            var propertyInfo = type
                        .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(info => info
                            .GetIndexParameters()
                            .Select(x => x.ParameterType)
                            .SequenceEqual([typeof(TIndexer)])
                        );
            return propertyInfo ?? throw new InvalidOperationException(
                    string.Format(
                        Resources.Localization.Texts.PropertyNotFoundExceptionMessage,
                        type.FullName,
                        $"[{typeof(TIndexer)} index]"
                    )
                );
        }

        [NotNull]
        private readonly TInstance? instance;
        private readonly TIndexer index;
        private readonly TValue oldValue;
        private readonly TValue newValue;
    }
}
