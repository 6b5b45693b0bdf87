/*
 * A named docking layout stored as an XML string. Both the name and the layout can be changed
 * after construction through Bindable's Set.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    public class DockingLayoutPreset : Bindable
    {
        private string name;
        private string layoutXml;

        public DockingLayoutPreset(string name, string layoutXml)
        {
            this.name = name;
            this.layoutXml = layoutXml;
        }

        public string Name { get => name; set => Set(ref name, value); }
        public string LayoutXml { get => layoutXml; set => Set(ref layoutXml, value); }
    }
}
