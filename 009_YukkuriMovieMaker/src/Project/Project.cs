/*
 * Holds the saved form of a project: the timelines, the selected index, the characters used by
 * items, collapsed group names, a layout string and the path it was saved to. After loading,
 * LoadOldTimeline makes sure at least one timeline exists. HasDifferentSettingCharacter and
 * Migrate reconcile the stored characters with CharacterSettings.Default. ReplaceFilePath rebases
 * file references when the project file has moved.
 */
using System.IO;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project
{
    public class Project
    {
        public string FilePath { get; set; } = null!;
        public List<Timeline> Timelines { get; } = new List<Timeline>();
        public int SelectedTimelineIndex { get; set; }
        public List<Character> Characters { get; set; } = new List<Character>();
        public List<string> CollapsedGroups { get; } = new List<string>();
        public string LayoutXml { get; set; } = string.Empty;

        [Obsolete("Json用")]
        public Project() { }

        /// <summary>
        /// The selected index is stored as given, with no range check against the timelines.
        /// </summary>
        public Project(int selectedSceneIndex, Scenes scenes, string filePath, string layoutXml)
        {
            SelectedTimelineIndex = selectedSceneIndex;
            Timelines = scenes.Timelines.ToList();
            FilePath = filePath;
            LayoutXml = layoutXml;

            // Only characters referenced by ICharacterItem items are kept, with nulls dropped.
            // Distinct relies on the Character type's own equality.
            Characters = scenes.Timelines.SelectMany(x => x.Items).OfType<ICharacterItem>().Select(x => x.Character).Where(x => x is not null).Distinct().ToList();
            // Copies the collapsed group names from the current global character settings.
            CollapsedGroups.AddRange(CharacterSettings.Default.CollapsedGroups);
        }

        [Obsolete("旧API")]
        public Timeline? Timeline { private get; set; }

        public void LoadOldTimeline()
        {
            // When Timelines is null, the comparison is false, so both branches are skipped. An
            // empty list takes the single timeline from the older format if one was read.
            if (this.Timelines?.Count == 0 && Timeline is not null)
            {
                this.Timelines!.Add(Timeline);
            }
            // If the list is still empty, a main timeline is built from the YMMSettings defaults,
            // so callers can always index the first timeline.
            if (this.Timelines?.Count == 0)
            {
                var timeline = new Timeline(Texts.MainTimelineName, YMMSettings.Default.DefaultVideoWidth, YMMSettings.Default.DefaultVideoHeight, YMMSettings.Default.DefaultVideoFPS, YMMSettings.Default.DefaultVideoHz, YMMSettings.Default.DefaultTimelineVerticalLine.GetClone());
                this.Timelines!.Add(timeline);
            }
        }

        public bool HasDifferentSettingCharacter()
        {
            foreach (var character in Characters)
            {
                // True only when a name has similar entries in the settings but none equals this
                // character apart from its name. Names with no similar entry at all do not count.
                if (CharacterSettings.Default.GetSimilarCharacters(character.Name).Any() && !CharacterSettings.Default.GetSimilarCharacters(character.Name).Where(x => x.DeepEqualsWithoutCharacterName(character)).Any())
                {
                    return true;
                }
            }
            return false;
        }

        public void Migrate(CharacterLoadMode mode)
        {
            foreach (var oldCharacter in Characters)
            {
                // Skips null entries, which a list assigned through the setter may contain.
                if (oldCharacter is not { } c) continue;
                var name = c.Name;
                var newCharacter = CharacterSettings.Default.ImportCharacter(oldCharacter, mode);
                var items = Timelines.SelectMany(x => x.Items);
                // Items are matched by CharacterName, not by reference, so every item with that
                // name is re-pointed.
                foreach (var item in items.OfType<VoiceItem>().Where(x => x.CharacterName == name))
                {
                    item.Character = newCharacter;
                    // Character is assigned first because the parameter is migrated by the new
                    // character's speaker.
                    item.VoiceParameter = item.Character.Voice.Speaker.MigrateParameter(item.VoiceParameter);
                }
                foreach (var item in items.OfType<TachieItem>().Where(x => x.CharacterName == name))
                {
                    item.Character = newCharacter;
                }
                foreach (var item in items.OfType<TachieFaceItem>().Where(x => x.CharacterName == name))
                {
                    item.Character = newCharacter;
                }
            }
        }

        public void ReplaceFilePath(string currentProjectFilePath)
        {
            // Without a recorded path there is no old root directory to rebase from.
            if (string.IsNullOrEmpty(FilePath))
            {
                return;
            }
            // For example, "D:\old\p.ymmp" moved to "E:\new\p.ymmp" passes D:\old and E:\new to
            // UpdateFilePath for each item and character.
            var oldRootPath = Path.GetDirectoryName(FilePath)!;
            var newRootPath = Path.GetDirectoryName(currentProjectFilePath)!;

            foreach (var item in Timelines.SelectMany(x => x.Items))
            {
                IFileItemEx.UpdateFilePath(item, oldRootPath, newRootPath);
            }

            foreach (var character in Characters)
            {
                IFileItemEx.UpdateFilePath(character, oldRootPath, newRootPath);
            }
        }
    }
}
