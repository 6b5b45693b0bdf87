using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// A character's standing picture on the timeline. It starts from the character's default
    /// tachie settings; the voice and face items of the same character drive its face.
    /// </summary>
    [Item(nameof(Texts.TachieItemName), "pack://application:,,,/Resources/Icons.xaml", "Tachie")]
    public class TachieItem : VisualItem, ICharacterItem
    {
        private Character character = null!;
        private string characterName = string.Empty;
        private ITachieItemParameter? tachieItemParameter;
        private Character? editingCharacter;

        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.TachieItemCharacterName), Description = nameof(Texts.TachieItemCharacterDesc), Order = 0, ResourceType = typeof(Texts))]
        [CharacterComboBox]
        [JsonIgnore]
        public Character Character
        {
            get => character;
            set
            {
                if (Set(ref character, value, nameof(Character), nameof(Label), nameof(Description), nameof(ItemColor)))
                    CharacterName = value?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// The JSON clone (split, duplicate) does not carry the character, which the project file
        /// keeps by name only; the clone keeps the original's.
        /// </summary>
        public override IItem GetClone()
        {
            var item = (TachieItem)base.GetClone();
            item.character = character;
            return item;
        }

        /// <summary>
        /// The project file keeps the character by name; the project binds Character from it on load.
        /// </summary>
        public string CharacterName { get => characterName; set => Set(ref characterName, value); }

        // The parameter has no editor of its own; like Character.TachieDefaultItemParameter its
        // fields (with the tachie plug-in's editors) are listed, which AutoGenerateField asks for.
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Order = 1, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public ITachieItemParameter? TachieItemParameter { get => tachieItemParameter; set => Set(ref tachieItemParameter, value); }

        [Display(GroupName = "EtcGroupName", Order = 10000, ResourceType = typeof(Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        public override Color ItemColor { get => Character?.Color ?? Colors.Gray; set { } }
        public override string Label => (Character?.Name ?? Texts.TachieItemName) + base.Label;
        public override string Description => Texts.TachieItemName + " / " + Character?.Name + base.Description;
        public override TimeSpan ContentLength => TimeSpan.Zero;
        public override TimeSpan OriginalContentLength => TimeSpan.Zero;

        [Obsolete("JsonSerializer用")]
        public TachieItem()
        {
        }

        /// <summary>
        /// Takes the character's default tachie length, placement and effects.
        /// </summary>
        public TachieItem(Character character)
        {
            this.character = character;
            characterName = character.Name;
            Length = character.TachieItemLength;
            KeyFrames.CopyFrom(character.TachieItemKeyFrames);
            IsLocked = character.IsTachieLocked;
            X.CopyFrom(character.TachieX);
            Y.CopyFrom(character.TachieY);
            Z.CopyFrom(character.TachieZ);
            Opacity.CopyFrom(character.TachieOpacity);
            Zoom.CopyFrom(character.TachieZoom);
            Rotation.CopyFrom(character.TachieRotation);
            FadeIn = character.TachieFadeIn;
            FadeOut = character.TachieFadeOut;
            Blend = character.TachieBlend;
            IsInverted = character.TachieIsInverted;
            IsAlwaysOnTop = character.TachieIsAlwaysOnTop;
            IsZOrderEnabled = character.TachieIsZOrderEnabled;
            IsClippingWithObjectAbove = character.TachieIsClippingWithObjectAbove;
            VideoEffects = [.. character.TachieItemVideoEffects.Select(x => Json.Json.GetClone(x))];
            ResetTachieParameter();
        }

        /// <summary>
        /// Replaces the item parameter with a clone of the character's default, or with none when
        /// the character has no tachie.
        /// </summary>
        public void ResetTachieParameter()
        {
            TachieItemParameter = Character?.TachieDefaultItemParameter is { } parameter ? Json.Json.GetClone(parameter) : null;
        }

        public override void BeginEdit()
        {
            editingCharacter = Character;
            base.BeginEdit();
        }

        /// <summary>
        /// Another character whose tachie takes another parameter type gets its default parameter.
        /// </summary>
        public override async ValueTask EndEditAsync()
        {
            if (Character != editingCharacter && TachieItemParameter?.GetType() != Character?.TachieDefaultItemParameter?.GetType())
                ResetTachieParameter();
            await base.EndEditAsync();
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            return new TachieSource(devices, this, scene.Timeline.VideoInfo.FPS);
        }

        /// <summary>
        /// Tachie items are written by the tachie plug-in together with the faces and voices of the
        /// character (ExoTimeline), so the item itself writes none.
        /// </summary>
        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            await Task.CompletedTask;
            yield break;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return TachieItemParameter is null ? base.GetAnimatables() : base.GetAnimatables().Append(TachieItemParameter);
        }

        public override IEnumerable<string> GetFiles()
        {
            return base.GetFiles().Concat(TachieItemParameter is IFileItem f ? f.GetFiles() : []);
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            if (TachieItemParameter is IFileItem f)
                f.ReplaceFile(from, to);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            return base.GetResources().Concat(TachieItemParameter is IResourceItem r ? r.GetResources() : []);
        }
    }
}
