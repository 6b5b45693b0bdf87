/*
 * Lets a property editor attribute bind one control to several selected items at once. It routes
 * the single-item SetBindings overload into an array-based one that derived classes implement.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// 複数選択中の編集に対応するプロパティエディターの基底クラス。<br/>
    /// 派生クラスは ItemProperty の配列を受け取る SetBindings を実装してください。
    /// </summary>
    public abstract class PropertyEditorAttribute2 : PropertyEditorAttribute
    {
        /// <summary>
        /// Starts as true until a caller sets it.
        /// </summary>
        bool isMultiEditing = true;

        /// <summary>
        /// 複数が選択されているかどうか
        /// </summary>
        public bool IsMultiEditing
        {
            get => isMultiEditing;
            set => Set(ref isMultiEditing, value);
        }

        /// <summary>
        /// Sealed, so the single-item path always becomes a one-element array and derived editors
        /// implement only the array overload.
        /// </summary>
        public sealed override void SetBindings(FrameworkElement control, object item, object propertyOwner, PropertyInfo propertyInfo) => SetBindings(control, [new ItemProperty(item, propertyOwner, propertyInfo)]);


        /// <summary>
        /// コントローラに対するプロパティエディターの設定をセットします
        /// </summary>
        /// <param name="control"></param>
        /// <param name="itemProperties"></param>
        public abstract void SetBindings(FrameworkElement control, ItemProperty[] itemProperties);
    }
}
