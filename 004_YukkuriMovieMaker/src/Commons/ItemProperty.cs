/*
 * Ties one property of an owner object to the item it belongs to and reads or writes that
 * property's value. Access goes through a PropertiesCache when one was supplied, and through plain
 * reflection otherwise.
 */
using System.Reflection;

namespace YukkuriMovieMaker.Commons
{
    public class ItemProperty
    {
        /// <summary>
        /// When null, every access falls back to reflection on PropertyInfo against PropertyOwner.
        /// </summary>
        private readonly PropertiesCache? cache;
        public ItemProperty(object item, object propertyOwner, PropertyInfo propertyInfo, PropertiesCache? propertiesCache = null)
        {
            cache = propertiesCache;
            Item = item;
            PropertyOwner = propertyOwner;
            PropertyInfo = propertyInfo;
        }


        public object Item { get; }
        public object PropertyOwner { get; }
        public PropertyInfo PropertyInfo { get; }



        /// <summary>
        /// プロパティの値を設定する
        /// </summary>
        /// <param name="value">設定する値</param>
        public void SetValue(object? value)
        {
            if (cache is null)
            {
                PropertyInfo.SetValue(PropertyOwner, value);
            }
            else
            {
                cache.SetValue(PropertyInfo, PropertyOwner, value);
            }
        }
        /// <summary>
        /// プロパティの値を取得する
        /// </summary>
        public T? GetValue<T>()
        {
            if (cache is null)
            {
                // The cast throws if the stored value is not a T.
                return (T?)PropertyInfo.GetValue(PropertyOwner);
            }
            else
            {
                return (T?)cache.GetValue(PropertyInfo, PropertyOwner);
            }
        }
    }

}
