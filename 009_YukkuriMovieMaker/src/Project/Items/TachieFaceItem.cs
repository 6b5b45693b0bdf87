using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// Sets the face of a character's tachie for its span. It draws nothing by itself; the tachie
    /// item of the same character reads it.
    /// </summary>
    [Item(nameof(Texts.TachieFaceItemName), "pack://application:,,,/Resources/Icons.xaml", "TachieFace")]
    public class TachieFaceItem : BaseItem, IFaceItem
    {
        private Character character = null!;
        private string characterName = string.Empty;
        private ITachieFaceParameter tachieFaceParameter = null!;
        private ImmutableList<IVideoEffect> tachieFaceEffects = [];
        private Character? editingCharacter;

        [Display(Name = nameof(Texts.TachieFaceItemCharacterName), Description = nameof(Texts.TachieFaceItemCharacterDesc), Order = 0, ResourceType = typeof(Texts))]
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
            var item = (TachieFaceItem)base.GetClone();
            item.character = character;
            return item;
        }

        /// <summary>
        /// The project file keeps the character by name; the project binds Character from it on load.
        /// </summary>
        public string CharacterName { get => characterName; set => Set(ref characterName, value); }

        [Display(GroupName = nameof(Texts.TachieFaceGroupName), Order = 1, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public ITachieFaceParameter TachieFaceParameter { get => tachieFaceParameter; set => Set(ref tachieFaceParameter, value); }

        [Display(GroupName = nameof(Texts.TachieFaceGroupName), Name = nameof(Texts.CharacterTachieDefaultFaceEffectsName), Description = nameof(Texts.CharacterTachieDefaultFaceEffectsDesc), Order = 2, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        public ImmutableList<IVideoEffect> TachieFaceEffects { get => tachieFaceEffects; set => Set(ref tachieFaceEffects, value); }

        [Display(GroupName = "EtcGroupName", Order = 10000, ResourceType = typeof(Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        public override Color ItemColor { get => Character?.Color ?? Colors.Gray; set { } }
        public override string Label => (Character?.Name ?? Texts.TachieFaceItemName) + base.Label;
        public override string Description => Texts.TachieFaceItemName + " / " + Character?.Name + base.Description;
        public override TimeSpan ContentLength => TimeSpan.Zero;
        public override TimeSpan OriginalContentLength => TimeSpan.Zero;

        [Obsolete("JsonSerializer用")]
        public TachieFaceItem()
        {
        }

        /// <summary>
        /// Takes the character's default face and the voice-group length.
        /// </summary>
        public TachieFaceItem(Character character)
        {
            this.character = character;
            characterName = character.Name;
            Length = character.VoiceItemLength;
            KeyFrames.CopyFrom(character.VoiceItemKeyFrames);
            ResetFaceParameter();
        }

        /// <summary>
        /// Takes the place, length, character and face of a voice item.
        /// </summary>
        public TachieFaceItem(VoiceItem item)
        {
            character = item.Character;
            characterName = item.CharacterName;
            Frame = item.Frame;
            Layer = item.Layer;
            Length = item.Length;
            KeyFrames.CopyFrom(item.KeyFrames);
            TachieFaceParameter = item.TachieFaceParameter is null ? null! : Json.Json.GetClone(item.TachieFaceParameter);
            TachieFaceEffects = [.. item.TachieFaceEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// Replaces the face and its effects with clones of the character's defaults.
        /// </summary>
        public void ResetFaceParameter()
        {
            TachieFaceParameter = Character?.TachieDefaultFaceParameter is { } parameter ? Json.Json.GetClone(parameter) : null!;
            TachieFaceEffects = Character is null ? [] : [.. Character.TachieDefaultFaceEffects.Select(x => Json.Json.GetClone(x))];
        }

        public override void BeginEdit()
        {
            editingCharacter = Character;
            base.BeginEdit();
        }

        /// <summary>
        /// Another character whose tachie takes another face parameter type gets its default face.
        /// </summary>
        public override async ValueTask EndEditAsync()
        {
            if (Character != editingCharacter && TachieFaceParameter?.GetType() != Character?.TachieDefaultFaceParameter?.GetType())
                ResetFaceParameter();
            await base.EndEditAsync();
        }

        /// <summary>
        /// Faces are written together with their tachie item (ExoTimeline).
        /// </summary>
        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            await Task.CompletedTask;
            yield break;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            IEnumerable<IAnimatable> animatables = TachieFaceEffects;
            return TachieFaceParameter is null ? animatables : animatables.Prepend(TachieFaceParameter);
        }

        public override IEnumerable<string> GetFiles()
        {
            return (TachieFaceParameter?.GetFiles() ?? []).Concat(TachieFaceEffects.OfType<IFileItem>().SelectMany(x => x.GetFiles()));
        }

        public override void ReplaceFile(string from, string to)
        {
            TachieFaceParameter?.ReplaceFile(from, to);
            foreach (var effect in TachieFaceEffects.OfType<IFileItem>())
                effect.ReplaceFile(from, to);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            return base.GetResources()
                .Concat(TachieFaceParameter is IResourceItem r ? r.GetResources() : [])
                .Concat(TachieFaceEffects.OfType<IResourceItem>().SelectMany(x => x.GetResources()));
        }
    }
}
