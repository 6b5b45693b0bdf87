/*
 * A brush setting that pairs a brush plugin type with that plugin's parameter object; by default
 * both come from the primary brush plugin. CreateBrush wraps the brush for rendering. File queries
 * and resource queries are delegated to the parameter when it supports them, and the plugin itself
 * is added as a resource. BeginEdit records the type so that EndEditAsync can replace the
 * parameter with a fresh one if the type changed during the edit.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Brush
{
    public class Brush : Animatable, IFileItem, IResourceItem
    {
        private System.Type type = PluginLoader.GetPrimaryPluginType<IBrushPlugin>();
        [Display(Name = nameof(Texts.BrushTypeName), Description = nameof(Texts.BrushTypeDesc), ResourceType = typeof(Texts))]
        [Controls.BrushTypeComboBox]
        public System.Type Type
        {
            get => type;
            set => Set(ref type, value);
        }

        private IBrushParameter parameter = BrushFactory.CreateBrushParameter(PluginLoader.GetPrimaryPluginType<IBrushPlugin>());
        [Display(AutoGenerateField = true)]
        public IBrushParameter Parameter
        {
            get => parameter;
            set => Set(ref parameter, value);
        }
        public Brush()
        {

        }
        /// <summary>
        /// Sets the type first and then builds a parameter from it, so the two always belong to the
        /// same plugin.
        /// </summary>
        public Brush(System.Type defaultBrushType)
        {
            Type = defaultBrushType;
            Parameter = BrushFactory.CreateBrushParameter(Type);
        }
        public static Brush Create<T>() where T : IBrushPlugin
        {
            var brush = new Brush() { Type = typeof(T) };
            brush.Parameter = BrushFactory.CreateBrushParameter(brush.Type);
            return brush;
        }

        public IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new BrushWrapperSource(devices, this);
        }
        /// <summary>
        /// Only the parameter is exposed as an animatable child; the type itself is not animated.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Parameter];

        public IEnumerable<string> GetFiles()
        {
            return (Parameter as IFileItem)?.GetFiles() ?? [];
        }
        public void ReplaceFile(string from, string to)
        {
            (Parameter as IFileItem)?.ReplaceFile(from, to);
        }
        private System.Type? oldBrushType;
        public IEnumerable<TimelineResource> GetResources()
        {
            if (Parameter is IResourceItem resourseItem)
            {
                foreach (var item in resourseItem.GetResources())
                {
                    yield return item;
                }
            }

            if (TimelineResource.TryCreateFromPlugin(Type, out var pluginResource))
            {
                yield return pluginResource;
            }
        }

        public override void BeginEdit()
        {
            oldBrushType = Type;
            base.BeginEdit();
        }

        public override async ValueTask EndEditAsync()
        {
            await base.EndEditAsync();

            if (oldBrushType != Type)
            {
                // The old parameter is discarded rather than converted, so values set under the
                // previous type are lost. First throws if no loaded plugin has exactly this
                // runtime type.
                Parameter = BrushFactory.Plugins.Where(x => x.GetType() == Type).First().CreateBrushParameter();
            }
        }

        public void CopyFrom(Brush brush)
        {
            Type = brush.Type;
            // The parameter is cloned through the JSON helper so the two brushes do not share one
            // object. A null clone throws.
            Parameter = Json.Json.GetClone(brush.Parameter) ?? throw new System.Exception("failed to clone");
        }
        public bool IsSolidColorBrushParameter()
        {
            return BrushFactory.IsSolidColorBrushParameter(Parameter);
        }
        public Color GetSolidColorBrushColor()
        {
            // Brushes that are not solid-color report transparent instead of reading a color.
            if (!BrushFactory.IsSolidColorBrushParameter(Parameter))
                return Colors.Transparent;

            // SolidColorBrushParameter には public Color Color がある前提
            return BrushFactory.GetSolidColorBrushColor(Parameter);
        }
    }
}
