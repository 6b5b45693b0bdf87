/*
 * An empty resource dictionary whose constructor does nothing.
 */
using System.Windows;

namespace YukkuriMovieMaker
{
    //優先リソース（デバッグ用）
    class AppResourcesDebug : ResourceDictionary
    {
        public AppResourcesDebug()
        {
        }
    }

}
