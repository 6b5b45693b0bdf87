using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// <see cref="INotifyPropertyChanged"/>を実装する基底クラス
    /// </summary>
    public abstract class Bindable : INotifyPropertyChanged
    {
        /// <inheritdoc/>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// 値が異なるなら値を更新して、<see cref="PropertyChanged"/>イベントを発生させる
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="storage">プロパティのバックフィールドへの参照</param>
        /// <param name="value">設定しようとする値</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="etcChangedPropertyNames">追加で通知するプロパティ名</param>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected virtual bool Set<T>(ref T storage, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            RaisePropertyChanged(name, etcChangedPropertyNames);
            return true;
        }

        /// <summary>
        /// 値が異なるなら<paramref name="propertySelector"/>が指すプロパティまたはフィールドを更新して、<see cref="PropertyChanged"/>イベントを発生させる
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="propertySelector">更新するプロパティまたはフィールドを指す式（例: <c>() => Settings.X</c>）</param>
        /// <param name="value">設定しようとする値</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="etcChangedPropertyNames">追加で通知するプロパティ名</param>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected virtual bool Set<T>(Expression<Func<T>> propertySelector, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            if (propertySelector.Body is not MemberExpression member)
                throw new ArgumentException("The selector must be a property or field access.", nameof(propertySelector));

            var target = member.Expression is null ? null : Evaluate(member.Expression);
            var oldValue = (T)GetMemberValue(member.Member, target)!;
            if (EqualityComparer<T>.Default.Equals(oldValue, value))
                return false;

            switch (member.Member)
            {
                case PropertyInfo property:
                    property.SetValue(target, value);
                    break;
                case FieldInfo field:
                    field.SetValue(target, value);
                    break;
                default:
                    throw new ArgumentException("The selector must be a property or field access.", nameof(propertySelector));
            }
            RaisePropertyChanged(name, etcChangedPropertyNames);
            return true;
        }

        /// <summary>
        /// <see cref="PropertyChanged"/>イベントを発生させる
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void RaisePropertyChanged(string name, string[] etcChangedPropertyNames)
        {
            OnPropertyChanged(name);
            foreach (var etc in etcChangedPropertyNames)
                OnPropertyChanged(etc);
        }

        /// <summary>
        /// Reads the current value of the member that <paramref name="propertySelector"/> points to.
        /// </summary>
        private protected static T ReadSelector<T>(Expression<Func<T>> propertySelector) => (T)Evaluate(propertySelector.Body)!;

        /// <summary>
        /// Closure captures and member chains are read through reflection so that a setter call
        /// does not compile the expression; anything else falls back to Compile.
        /// </summary>
        static object? Evaluate(Expression expression) => expression switch
        {
            ConstantExpression constant => constant.Value,
            MemberExpression member => GetMemberValue(member.Member, member.Expression is null ? null : Evaluate(member.Expression)),
            _ => Expression.Lambda<Func<object?>>(Expression.Convert(expression, typeof(object))).Compile()(),
        };

        static object? GetMemberValue(MemberInfo member, object? target) => member switch
        {
            PropertyInfo property => property.GetValue(target),
            FieldInfo field => field.GetValue(target),
            _ => throw new ArgumentException("Only property or field access is supported.", nameof(member)),
        };
    }
}
