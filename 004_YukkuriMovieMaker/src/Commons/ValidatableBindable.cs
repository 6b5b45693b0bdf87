using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// <see cref="Bindable"/>に<see cref="INotifyPropertyChanging"/>と<see cref="INotifyDataErrorInfo"/>を加えた基底クラス<br/>
    /// プロパティの更新時に、そのプロパティに付いた<see cref="ValidationAttribute"/>（<see cref="RangeAttribute"/>など）で値を検証する
    /// </summary>
    public abstract class ValidatableBindable : Bindable, INotifyPropertyChanging, INotifyDataErrorInfo
    {
        /// <summary>
        /// Validation attributes of each public property, looked up once per type and name. An
        /// empty array means the property is not validated, including names that are not
        /// properties at all.
        /// </summary>
        static readonly ConcurrentDictionary<(Type, string), ValidationAttribute[]> validationAttributes = new();

        readonly Dictionary<string, string[]> errors = [];

        /// <inheritdoc/>
        public event PropertyChangingEventHandler? PropertyChanging;

        /// <inheritdoc/>
        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        public bool HasErrors
        {
            get
            {
                lock (errors)
                    return errors.Count > 0;
            }
        }

        /// <inheritdoc/>
        public IEnumerable GetErrors(string? propertyName)
        {
            lock (errors)
            {
                if (string.IsNullOrEmpty(propertyName))
                    return errors.Values.SelectMany(x => x).ToArray();
                return errors.TryGetValue(propertyName, out var messages) ? messages : [];
            }
        }

        /// <summary>
        /// 値が異なるなら、<see cref="PropertyChanging"/>イベントを発生させてから値を更新し、値を検証する
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="storage">プロパティのバックフィールドへの参照</param>
        /// <param name="value">設定しようとする値</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="etcChangedPropertyNames">追加で通知するプロパティ名</param>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected override bool Set<T>(ref T storage, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            RaisePropertyChanging(name, etcChangedPropertyNames);
            var isChanged = base.Set(ref storage, value, name, etcChangedPropertyNames);
            ValidateProperty(name, value);
            return isChanged;
        }

        /// <summary>
        /// 値が異なるなら、<see cref="PropertyChanging"/>イベントを発生させてから<paramref name="propertySelector"/>が指す値を更新し、値を検証する
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="propertySelector">更新するプロパティまたはフィールドを指す式</param>
        /// <param name="value">設定しようとする値</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="etcChangedPropertyNames">追加で通知するプロパティ名</param>
        /// <returns>値が更新されたならtrue、それ以外はfalse</returns>
        protected override bool Set<T>(Expression<Func<T>> propertySelector, T value, [CallerMemberName] string name = "", params string[] etcChangedPropertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(ReadSelector(propertySelector), value))
                return false;

            RaisePropertyChanging(name, etcChangedPropertyNames);
            var isChanged = base.Set(propertySelector, value, name, etcChangedPropertyNames);
            ValidateProperty(name, value);
            return isChanged;
        }

        /// <summary>
        /// <see cref="PropertyChanging"/>イベントを発生させる
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void OnPropertyChanging([CallerMemberName] string propertyName = "")
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        void RaisePropertyChanging(string name, string[] etcChangedPropertyNames)
        {
            OnPropertyChanging(name);
            foreach (var etc in etcChangedPropertyNames)
                OnPropertyChanging(etc);
        }

        /// <summary>
        /// Checks the value against the property's validation attributes and replaces the stored
        /// errors of that property.
        /// </summary>
        void ValidateProperty(string propertyName, object? value)
        {
            var attributes = validationAttributes.GetOrAdd((GetType(), propertyName), static key =>
                key.Item1.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == key.Item2)?.GetCustomAttributes<ValidationAttribute>(true).ToArray() ?? []);
            if (attributes.Length == 0)
                return;

            var results = new List<ValidationResult>();
            Validator.TryValidateValue(value!, new ValidationContext(this) { MemberName = propertyName }, results, attributes);
            SetErrors(propertyName, results.Select(x => x.ErrorMessage ?? string.Empty).ToArray());
        }

        /// <summary>
        /// Replaces the stored errors of the property (none when no message is given).
        /// ErrorsChanged is raised only when the property had or now has errors.
        /// </summary>
        protected void SetErrors(string propertyName, params string[] messages)
        {
            bool isErrorsChanged;
            lock (errors)
            {
                isErrorsChanged = errors.Remove(propertyName) || messages.Length > 0;
                if (messages.Length > 0)
                    errors[propertyName] = messages;
            }
            if (isErrorsChanged)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
                OnPropertyChanged(nameof(HasErrors));
            }
        }
    }
}
