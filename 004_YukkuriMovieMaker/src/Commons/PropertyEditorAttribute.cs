/*
 * Base for attributes that describe how a property is edited: a derived attribute makes the editor
 * control, binds it to one property of an item and later unbinds it. Its size and minimum height
 * tell listeners about changes through PropertyChanged. Both setters go through Set, which stores
 * the value and notifies only when the value really changes.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// プロパティエディターの基底クラス<br/>
    /// 派生クラスはエディターのコントロールを作成し、編集対象のプロパティとのバインディングを設定・解除します。
    /// </summary>
    public abstract class PropertyEditorAttribute : Attribute, INotifyPropertyChanged
    {
        /// <summary>
        /// Editors are Normal size unless a derived attribute or the attribute usage sets another
        /// size.
        /// </summary>
        PropertyEditorSize propertyEditorSize = PropertyEditorSize.Normal;
        double minHeight;

        /// <inheritdoc/>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// エディターの大きさ
        /// </summary>
        public virtual PropertyEditorSize PropertyEditorSize
        {
            get => propertyEditorSize;
            // CallerMemberName makes the notified name "PropertyEditorSize". An override can
            // replace both accessors.
            set => Set(ref propertyEditorSize, value);
        }

        /// <summary>
        /// エディターの最小の高さ
        /// </summary>
        public double MinHeight
        {
            get => minHeight;
            // Setting the same value twice raises PropertyChanged only the first time.
            set => Set(ref minHeight, value);
        }

        /// <summary>
        /// エディターのコントロールを作成します
        /// </summary>
        public abstract FrameworkElement Create();

        /// <summary>
        /// コントロールに対するプロパティエディターの設定をセットします
        /// </summary>
        /// <param name="control"><see cref="Create"/>で作成したコントロール</param>
        /// <param name="item">編集対象のアイテム</param>
        /// <param name="propertyOwner">プロパティを持つオブジェクト</param>
        /// <param name="propertyInfo">編集対象のプロパティ</param>
        public abstract void SetBindings(FrameworkElement control, object item, object propertyOwner, PropertyInfo propertyInfo);

        /// <summary>
        /// <see cref="SetBindings(FrameworkElement, object, object, PropertyInfo)"/>で設定したバインディングを解除します
        /// </summary>
        /// <param name="control"><see cref="Create"/>で作成したコントロール</param>
        public abstract void ClearBindings(FrameworkElement control);

        /// <summary>
        /// 値が異なるなら値を更新して、<see cref="PropertyChanged"/>イベントを発生させる
        /// </summary>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected bool Set<T>(ref T storage, T value, [CallerMemberName] string name = "")
        {
            // EqualityComparer<T>.Default compares through Equals, so two nulls or two equal
            // values leave storage untouched and raise nothing.
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            // Storage is written before the event, so handlers that read the property see the new
            // value.
            storage = value;
            OnPropertyChanged(name);
            return true;
        }

        /// <summary>
        /// <see cref="PropertyChanged"/>イベントを発生させる
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers, the null-conditional call does nothing. The event args carry
            // whatever name was passed, including an empty one.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
