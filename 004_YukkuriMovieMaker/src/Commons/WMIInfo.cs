/*
 * Runs a WMI query for the named properties and yields one dictionary per result object, keyed by
 * the requested names.
 */
using System.Management;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    public class WMIInfo
    {
        public static IEnumerable<Dictionary<string, object>> GetInfo(string source, params string[] names)
        {
            // The query is built by plain concatenation, e.g. names "Name","Speed" and source
            // "Win32_Foo" give "Select Name,Speed From Win32_Foo". Because this is an iterator, it
            // runs only on enumeration, and the searcher and collection are disposed when
            // enumeration ends.
            using var searcher = new ManagementObjectSearcher("Select " + string.Join(",", names) + " From " + source);
            using var result = searcher.Get();
            foreach (ManagementBaseObject mo in result)
            {
                try
                {
                    var dic = new Dictionary<string, object>();
                    for (int i = 0; i < names.Length; i++)
                    {
                        string name = names[i];
                        // A repeated name overwrites the same key, so the dictionary can hold
                        // fewer entries than names.
                        dic[name] = mo[name];
                    }
                    yield return dic;
                }
                finally
                {
                    // The object is disposed once the caller advances past its dictionary or stops
                    // enumerating.
                    mo.Dispose();
                }
            }
        }
    }
}
