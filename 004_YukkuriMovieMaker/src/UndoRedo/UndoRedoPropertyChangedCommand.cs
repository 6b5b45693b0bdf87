/*
 * Records a single property change on one object as an undoable command. Undo writes the old value
 * back and Redo writes the new one, looking the property up by name through reflection on each
 * call. Consecutive changes to the same property can be merged: CanConnect checks the chain and
 * Connect builds the combined command.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.UndoRedo
{
    public class UndoRedoPropertyChangedCommand<TInstance, TValue>([DisallowNull] TInstance instance, string propertyName, TValue oldValue, TValue newValue) : IUndoRedoCommand where TInstance : class
    {
        [NotNull]
        private readonly TInstance instance = instance is null ? throw new ArgumentNullException(nameof(instance)) : instance;
        private readonly string propertyName = propertyName;
        private readonly TValue? oldValue = oldValue;
        private readonly TValue? newValue = newValue;

        public bool IsAction => false;

        /// <summary>
        /// A change whose old and new values are equal by Equals counts as empty, for example
        /// setting 5 to 5.
        /// </summary>
        public bool IsEmpty => Equals(oldValue, newValue);

        public bool CanConnect(IUndoRedoCommandBase command)
        {
            // Merging requires the same generic types, the same instance, the same property name,
            // and that the other command starts where this one ends.
            return command is UndoRedoPropertyChangedCommand<TInstance, TValue> item &&
                Equals(instance, item.instance) &&
                propertyName == item.propertyName &&
                Equals(newValue, item.oldValue);
        }


        public IUndoRedoCommandBase Connect(IUndoRedoCommandBase command)
        {
            // The cast depends on CanConnect having returned true. The result keeps this old value
            // and the later new value, so 1→2 then 2→3 becomes 1→3.
            var item = (UndoRedoPropertyChangedCommand<TInstance, TValue>)command;
            return new UndoRedoPropertyChangedCommand<TInstance, TValue>(instance, propertyName, oldValue!, item.newValue!);
        }

        public void Redo()
        {
            PropertyInfo? propertyInfo = GetPropertyInfo();
            if (propertyInfo is null)
            {
                throw new Exception("値の設定に失敗しました。type: " + instance?.GetType() + ", property: " + propertyName);
            }
            propertyInfo.SetValue(instance, newValue);
        }

        public void Undo()
        {
            PropertyInfo? propertyInfo = GetPropertyInfo();
            if (propertyInfo is null)
            {
                throw new Exception("値の設定に失敗しました。type: " + instance?.GetType() + ", property: " + propertyName);
            }
            propertyInfo.SetValue(instance, oldValue);
        }

        private PropertyInfo GetPropertyInfo()
        {
            Type type = instance.GetType();
            // Public and non-public instance properties are both found. A missing property throws
            // InvalidOperationException naming the type and property.
            return type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? throw new InvalidOperationException(string.Format(Texts.PropertyNotFoundExceptionMessage, type.FullName, propertyName));
        }
    }
}
