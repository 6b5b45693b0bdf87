/*
 * Caches reflection results per type and per property, and turns property reads and writes into
 * compiled delegates. Each public lookup checks its dictionary first; on a miss it builds the
 * value, stores it and returns it, so only the first call for a key pays the cost. Writes go
 * through an expression tree that converts the boxed value to the property's exact type before
 * calling the setter, so a boxed int can be assigned to a double or enum property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;

namespace YukkuriMovieMaker.Commons
{
    public class PropertiesCache
    {
        /// <summary>
        /// Values come from type.GetProperties(), so only public instance and static properties are
        /// cached.
        /// </summary>
        readonly Dictionary<Type, PropertyInfo[]> propertyCache = [];
        /// <summary>
        /// Attributes are stored unfiltered, so one entry serves every T requested by
        /// GetCustomAttributes and GetCustomAttribute.
        /// </summary>
        readonly Dictionary<PropertyInfo, Attribute[]> attributeCache = [];
        readonly Dictionary<PropertyInfo, Func<object,object?>> getterCache = [];
        readonly Dictionary<PropertyInfo, Action<object, object?>> setterrCache = [];
        public PropertyInfo[] GetProperties(Type type)
        {
            if (propertyCache.TryGetValue(type, out var _properties))
            {
                return _properties;
            }

            // Later calls return this same array instance, so a caller that writes into it changes
            // what every other caller sees.
            propertyCache[type] = type.GetProperties();
            return propertyCache[type];
        }

        public PropertyInfo[] GetProperties(object obj)
        {
            // A null object yields an empty array instead of an exception, and nothing is cached
            // for it.
            if (obj == null)
            {
                return Array.Empty<PropertyInfo>();
            }
            return GetProperties(obj.GetType());
        }

        public T[] GetCustomAttributes<T>(PropertyInfo property) where T : Attribute
        {
            if (attributeCache.TryGetValue(property, out var cache))
            {
                return cache.OfType<T>().ToArray();
            }

            attributeCache[property] = property.GetCustomAttributes().ToArray();
            return attributeCache[property].OfType<T>().ToArray();
        }

        public T? GetCustomAttribute<T>(PropertyInfo property) where T : Attribute
        {
            if (attributeCache.TryGetValue(property, out var cache))
            {
                // Returns the first attribute of type T in the stored order, or null when the
                // property has none.
                return cache.OfType<T>().FirstOrDefault();
            }

            attributeCache[property] = property.GetCustomAttributes().ToArray();
            return attributeCache[property].OfType<T>().FirstOrDefault();
        }

        public object GetValue(PropertyInfo property, object target)
        {
            if (getterCache.TryGetValue(property, out var cacheAccessor))
            {
                return cacheAccessor(target);
            }
            // Compiling an expression tree costs far more than one reflection call, so it pays off
            // only on repeated reads. A property with no getter still gets a delegate cached here,
            // and that delegate throws on this read and on every later one.
            getterCache[property] = BuildGetter(property);
            return getterCache[property](target);
        }

        public void SetValue(PropertyInfo property, object target, object? value)
        {
            if (setterrCache.TryGetValue(property, out var cacheSetter))
            {
                cacheSetter(target, value);
                return;
            }
            // BuildSetter throws when the property has no public setter, so nothing is cached and
            // each later call rebuilds and throws again.
            setterrCache[property] = BuildSetter(property);
            setterrCache[property](target, value);
        }

        private static Func<object, object?> BuildGetter(
                PropertyInfo pi,
                bool includeNonPublic = false)
        {
            var getter = pi.GetGetMethod(includeNonPublic);
            if (getter is null)
                return _ => throw new InvalidOperationException($"getterがありません: {pi.DeclaringType?.FullName}.{pi.Name}");

            // object(object instance)
            var instanceParam = System.Linq.Expressions.Expression.Parameter(typeof(object), "instance");
            // For a static getter the instance expression is null, which Expression.Property
            // accepts, and the instance argument is ignored.
            System.Linq.Expressions.Expression? instanceCast = getter.IsStatic
                ? null
                : System.Linq.Expressions.Expression.Convert(instanceParam, getter.DeclaringType!);

            // ((T)instance).Prop  （静的なら pi.PropertyType のまま）
            var readExpr = System.Linq.Expressions.Expression.Convert(
                System.Linq.Expressions.Expression.Property(instanceCast, pi),
                typeof(object));

            // (object instance) => (object)((T)instance).Prop
            var lambda = System.Linq.Expressions.Expression.Lambda<Func<object, object?>>(readExpr, instanceParam);
            return lambda.Compile();
        }

        private static Action<object, object?> BuildSetter(
             PropertyInfo pi,
             bool includeNonPublic = false)
        {
            var setter = pi.GetSetMethod(includeNonPublic);
            if (setter is null)
                throw new InvalidOperationException($"setterがありません: {pi.DeclaringType?.FullName}.{pi.Name}");

            // void(object instance, object? value)
            var instanceParam = System.Linq.Expressions.Expression.Parameter(typeof(object), "instance");
            var valueParam = System.Linq.Expressions.Expression.Parameter(typeof(object), "value");

            // インスタンスのキャスト（インスタンス・プロパティの場合のみ）
            System.Linq.Expressions.Expression? instanceCast = setter.IsStatic
                ? null
                : System.Linq.Expressions.Expression.Convert(instanceParam, setter.DeclaringType!);

            // ===== 値の整形（アンボックス＋型変換）=====
            var converted = ConvertObjectToType(valueParam, pi.PropertyType);

            // ((T)instance).Prop = (pi.PropertyType)valueParam;
            var body = System.Linq.Expressions.Expression.Call(instanceCast, setter, converted);

            var lambda = System.Linq.Expressions.Expression.Lambda<Action<object, object?>>(body, instanceParam, valueParam);
            return lambda.Compile();
        }

        /// <summary>
        /// Reference and Nullable targets use a plain cast, so null passes through and a boxed
        /// value of another type throws. A non-nullable value type first goes through
        /// EnsureNotNull. After that, enums and numeric types get a cross-type conversion, while
        /// other structs such as bool need the boxed value to be exactly that type.
        /// </summary>
        private static System.Linq.Expressions.Expression ConvertObjectToType(System.Linq.Expressions.ParameterExpression valueParam, Type targetType)
        {
            // Nullable 判定
            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;

            // 参照型や Nullable はそのままキャスト
            if (!underlying.IsValueType || Nullable.GetUnderlyingType(targetType) is not null)
                return System.Linq.Expressions.Expression.Convert(valueParam, targetType); // (Nullable)(object) でOK

            // ここから値型だけの特殊処理
            // value == null → InvalidCastException
            var notNull = System.Linq.Expressions.Expression.Call(
                typeof(PropertiesCache).GetMethod(nameof(EnsureNotNull), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!,
                valueParam, System.Linq.Expressions.Expression.Constant(targetType));

            // 列挙型: object を underlying にしてから (EnumType) にキャスト
            if (underlying.IsEnum)
            {
                // Example: for an enum backed by int, a boxed long 2 is unboxed as long, converted
                // to int 2, then cast to the enum.
                var enumUnderlying = Enum.GetUnderlyingType(underlying);
                var unboxed = ConvertObjectToNumericLikeCast(notNull, enumUnderlying); // number-like
                return System.Linq.Expressions.Expression.Convert(unboxed, underlying); // (EnumType)
            }

            // 数値/char
            if (IsNumericLike(underlying))
            {
                return ConvertObjectToNumericLikeCast(notNull, underlying);
            }

            // それ以外の値型は直接キャスト
            return System.Linq.Expressions.Expression.Convert(notNull, targetType);
        }

        /// <summary>
        /// IsEnum returns true here, but ConvertObjectToType handles enums before it calls this
        /// method.
        /// </summary>
        static bool IsNumericLike(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsEnum) return true;
            return t == typeof(sbyte) || t == typeof(byte) ||
                   t == typeof(short) || t == typeof(ushort) ||
                   t == typeof(int) || t == typeof(uint) ||
                   t == typeof(long) || t == typeof(ulong) ||
                   t == typeof(float) || t == typeof(double) ||
                   t == typeof(decimal) || t == typeof(char);
        }

        /// <summary>
        /// Each candidate wraps the expression built so far, so char is tested first and the plain
        /// unbox last. A boxed primitive matches one candidate at most, so the order does not
        /// change the result. Example: a boxed int 5 with target double matches int, is unboxed as
        /// int and widened to 5.0, where a direct unbox to double would throw. Integer conversions
        /// are unchecked, so a boxed long 300 with target byte gives 44.
        /// </summary>
        static System.Linq.Expressions.Expression ConvertObjectToNumericLikeCast(System.Linq.Expressions.Expression boxed, Type targetNumericType)
        {
            // 実際の型でアンボックスしてから targetNumeric に変換する
            // 候補を順次試す条件分岐で対応。

            var candidates = new[]
            {
                typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
                typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal), typeof(char)
            };


            // Step0 デフォルトの (targetNumericType)(object) をベースに、いくつかの型チェックを条件付きで挿入
            System.Linq.Expressions.Expression cur = System.Linq.Expressions.Expression.Convert(boxed, targetNumericType); // default

            foreach (var cand in candidates)
            {
                var not = System.Linq.Expressions.Expression.TypeIs(boxed, cand);
                var unboxed = System.Linq.Expressions.Expression.Convert(
                    System.Linq.Expressions.Expression.Convert(boxed, cand), targetNumericType);
                cur = System.Linq.Expressions.Expression.Condition(not, unboxed, cur);
            }

            return cur;
        }

        /// <summary>
        /// This runs inside the compiled setter, so every assignment to a non-nullable value-type
        /// property is checked and the message names the target type.
        /// </summary>
        static object EnsureNotNull(object? value, Type targetType)
        {
            if (value is null) throw new InvalidCastException("null を " + targetType.FullName + " に代入できません。");
            return value;
        }
    }
}
