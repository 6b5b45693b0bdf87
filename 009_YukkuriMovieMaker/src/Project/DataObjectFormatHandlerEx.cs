/*
 * Wraps a clipboard or drag-and-drop data object and reads the timeline items stored under the
 * YMM4 item-array JSON key. When the read flag is set, GetItemsAsync returns clones of the items.
 * When it is not, it rebinds voice, tachie and face items to characters from the settings by name,
 * regenerating each voice file, and then returns the items.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project
{
    internal class DataObjectFormatHandlerEx : DataObjectFormatHandler
    {
        protected DataObjectFormatHandlerEx(IDataObject dataObject, bool isClipboard) : base(dataObject, isClipboard)
        {
        }

        public static DataObjectFormatHandlerEx FromClipboard() => new(GetDataObjectFromClipboard(), true);

        public static DataObjectFormatHandlerEx FromDataObject(IDataObject dataObject) => new(dataObject, false);

        public bool HasItems() => HasYMM4Json(YMM4JsonKeys.ItemArray);

        public async Task<IItem[]> GetItemsAsync()
        {
            var (b, items) = ReadYMM4Json<IItem[]?>(YMM4JsonKeys.ItemArray);
            // A missing or null array yields an empty result instead of null.
            items ??= [];
            if (b)
            {
                return items.Select(x => x.GetClone()).ToArray();
            }

            foreach (var item in items.OfType<VoiceItem>())
            {
                // Falls back to the first configured character when no name matches; the voice
                // parameter is then migrated for that character's speaker before the voice file is
                // recreated.
                item.Character = SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault(x => x.Name == item.CharacterName) ?? SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault()!;
                item.VoiceParameter = item.Character.Voice.Speaker.MigrateParameter(item.VoiceParameter);
                await item.CreateVoiceFileAsync();
            }

            foreach (var item in items.OfType<TachieItem>())
            {
                item.Character = SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault(x => x.Name == item.CharacterName) ?? SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault()!;
            }

            foreach (var item in items.OfType<TachieFaceItem>())
            {
                item.Character = SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault(x => x.Name == item.CharacterName) ?? SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault()!;
            }

            return items;
        }
    }
}
