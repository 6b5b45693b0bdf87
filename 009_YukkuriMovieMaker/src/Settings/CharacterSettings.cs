/*
 * Keeps the application's character list (voice, colors, style, group, shortcut) and the selected
 * character, and reports every change to the list or to a character as an undo/redo command
 * through one event. Initialize prepares the list after loading: it seeds defaults when empty,
 * migrates legacy command-line parameters, re-resolves voices, re-selects the stored current
 * character by name, prunes collapsed group names and regroups the list so each group's members
 * sit together. The editing methods add, copy, delete and move the current character, and the
 * navigation methods walk only the characters of expanded groups, expanding the current
 * character's group first. ImportCharacter merges a project's character by load mode, while the
 * naming helpers keep names unique with a " (n)" suffix.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Windows.Input;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Commons;
using Style = YukkuriMovieMaker.Project.Items.Style;

namespace YukkuriMovieMaker.Settings
{
    partial class CharacterSettings : SettingsBase<CharacterSettings>, IUndoRedoable
    {
        public override SettingsCategory Category => SettingsCategory.Runtime;

        public override string Name => Texts.CharacterSettingsName;

        public override bool HasSettingView => false;
        public override object? SettingView => null;

        /// <summary>
        /// Group names whose characters are left out of the navigation order. The constructor
        /// subscribes to the collection created here, so a collection assigned later through the
        /// binding setter does not get that handler.
        /// </summary>
        private ObservableCollection<string> _collapsedGroups = new();
        public ObservableCollection<string> CollapsedGroups
        {
            get => _collapsedGroups;
            [Obsolete("Binding用")]
            set => _collapsedGroups = value;
        }

        public ObservableCollection<Project.Character> Characters { get; } = [];

        Project.Character currentCharacter;
        /// <summary>
        /// Assigning null does not clear the selection; it only raises PropertyChanged so bound
        /// views read the unchanged value again.
        /// </summary>
        public Project.Character CurrentCharacter
        {
            get => currentCharacter;
            set
            {
                if (value is null)
                {
                    OnPropertyChanged(nameof(CurrentCharacter));
                    return;
                }
                else
                {
                    Set(ref currentCharacter, value);
                }
            }
        }

        CharacterLoadMode characterLoadMode;
        public CharacterLoadMode CharacterLoadMode
        {
            get => characterLoadMode;
            set => Set(ref characterLoadMode, value);
        }

        public CharacterSettings()
        {
            // Characters entering the list get their own undo commands relayed through this
            // object, and characters leaving stop being relayed. The list change itself is then
            // recorded as one add/remove command built from the event arguments, so every Add,
            // Insert, Move, Remove or indexer replacement below becomes an undo step.
            Characters.CollectionChanged += (s, a) =>
            {
                if (a.OldItems is not null) //古いアイテムは登録を解除する
                {
                    foreach (Project.Character item in a.OldItems)
                    {
                        item.UndoRedoCommandCreated -= Character_UndoRedoCommandCreated;
                    }
                }
                if (a.NewItems is not null) //新しいアイテムは登録する
                {
                    foreach (Project.Character item in a.NewItems)
                    {
                        item.UndoRedoCommandCreated += Character_UndoRedoCommandCreated;
                    }
                }
                UndoRedoCommandCreated?.Invoke(s, new UndoRedoEventArgs(new UndoRedoAddRemoveListItemsCommand<Project.Character>(Characters, a)));
            };
            // Raising a property change for content edits lets listeners of this object's
            // PropertyChanged notice additions and removals, not only a replacement of the
            // collection.
            CollapsedGroups.CollectionChanged += (s, a) =>
            {
                OnPropertyChanged(nameof(CollapsedGroups));
            };
        }

        /// <summary>
        /// Passes the character's command on with the original sender, so the undo stack receives
        /// the same command object the character created.
        /// </summary>
        private void Character_UndoRedoCommandCreated(object? sender, UndoRedoEventArgs e)
        {
            UndoRedoCommandCreated?.Invoke(sender, e);
        }

        public override void Initialize()
        {
            // Lets WPF bindings observe Characters from other threads when writers lock on this
            // settings object.
            BindingOperations.EnableCollectionSynchronization(Characters, this);
            // Defaults are added only when nothing was loaded, so a user's list is never mixed
            // with them.
            if (!Characters.Any())
            {
                foreach (var character in GetDefaultCharacters())
                {
                    Characters.Add(character);
                }
            }
            // Legacy command-line characters get their registered command first, since the lookup
            // below knows only the registered commands' IDs.
            if (!CommandLineSettings.Default.IsLegacyCharacterParameterMigrated)
            {
                CommandLineSettings.Default.MigrateLegacyCharacterParameters(Characters);
                CommandLineSettings.Default.IsLegacyCharacterParameterMigrated = true;
            }
            // A loaded voice is replaced by the instance VoiceFactory finds for the same API and
            // Arg, and only afterwards is the parameter migrated, because migration uses the
            // speaker of the resolved voice.
            foreach (var character in Characters)
            {
                if (character.Voice is VoiceDescription voice)
                {
                    character.Voice = VoiceFactory.FindVoiceDescription(voice.API, voice.Arg);
                    character.VoiceParameter = character.Voice.Speaker.MigrateParameter(character.VoiceParameter);
                }
            }

            if (CurrentCharacter is not null)
            {
                // The stored current character is a separate object from the list entries, so it
                // is matched by Name. The field is written directly because the property setter
                // ignores null; with no match the field becomes null and the next line picks the
                // first character.
                currentCharacter = Characters.Where(x => x.Name == CurrentCharacter.Name).FirstOrDefault()!;
            }
            // This fills in a current character only when none was stored or none matched.
            CurrentCharacter ??= Characters.FirstOrDefault();

            // CollapsedGroupsのうち、Charactersに含まれるグループ名だけ残す
            var newCollapsedGroups = CollapsedGroups.Intersect(Characters.Select(x => x.GroupName)).Distinct().ToList();
            // Rebuilding the collection in place keeps the same instance the handler is attached
            // to. Example: collapsed {"A", "Old"} with groups A and B leaves {"A"}.
            CollapsedGroups.Clear();
            foreach (var group in newCollapsedGroups)
            {
                CollapsedGroups.Add(group);
            }

            // Charactersの順番をGroupNameでソートしてGroupNameごとにまとめる
            var sortedCharacters = Characters.GroupBy(x => x.GroupName).SelectMany(x => x).ToList();
            // GroupBy keeps groups in order of first appearance and members in list order, so A1,
            // B1, A2 becomes A1, A2, B1. The list is rebuilt only when that order differs, since
            // clearing and re-adding raises collection changes that are recorded as undo commands.
            if (!Characters.SequenceEqual(sortedCharacters))
            {
                Characters.Clear();
                foreach (var character in sortedCharacters)
                {
                    Characters.Add(character);
                }
            }
        }

        /// <summary>
        /// Reads CurrentCharacter.GroupName, so a current character must exist. The voice is the
        /// second entry of VoiceFactory.Voices, which therefore needs at least two registered
        /// voices.
        /// </summary>
        public void AddNewCharacter()
        {
            var newCharacter = new Project.Character
            {
                Name = GetUniqueCharacterName(Texts.NewCharacterName),
                GroupName = CurrentCharacter.GroupName,
                Color = System.Windows.Media.Colors.DarkRed,
                Voice = VoiceFactory.Voices.Skip(1).First(),
            };
            newCharacter.VoiceParameter = newCharacter.Voice.Speaker.CreateVoiceParameter();
            newCharacter.FontSize.Values.First().Value = 45;

            var scene = GlobalSceneInfo.Default.GetAllScenes().SelectMany(x => x.Timelines).FirstOrDefault();
            // Places the text 10 above the vertical middle of the first timeline found; with no
            // scene the height 720 gives 720 / 2 - 10 = 350, the same Y the default characters
            // use, and 1080 gives 530.
            newCharacter.Y.Values.First().Value = (scene?.VideoInfo.Height ?? 720) / 2 - 10;
            newCharacter.Style = Style.Border;
            newCharacter.StyleColor = System.Windows.Media.Colors.DarkRed;
            newCharacter.BasePoint = BasePoint.CenterBottom;
            // The new character goes directly below the current one; if the current one is not in
            // the list, it is appended.
            var index = Characters.IndexOf(CurrentCharacter);
            if (index >= 0)
            {
                Characters.Insert(index + 1, newCharacter);
            }
            else
            {
                Characters.Add(newCharacter);
            }
            CurrentCharacter = newCharacter;
        }
        /// <summary>
        /// The clone keeps its source's name until GetUniqueCharacterName numbers it: with "A" and
        /// "A (2)" present, copying "A (2)" yields "A (3)".
        /// </summary>
        public void CopyCurrentCharacter()
        {
            var copiedCharacter = CurrentCharacter.GetClone();
            copiedCharacter.Name = GetUniqueCharacterName(copiedCharacter.Name);
            var index = Characters.IndexOf(CurrentCharacter);
            if (index >= 0)
            {
                Characters.Insert(index + 1, copiedCharacter);
            }
            else
            {
                Characters.Add(copiedCharacter);
            }
            CurrentCharacter = copiedCharacter;
        }
        public void DeleteCurrentCharacter()
        {
            if (CurrentCharacter is null)
            {
                return;
            }
            // The last remaining character is kept, so the list never becomes empty through this
            // method and the neighbour lookup below always has a second entry.
            if (Characters.Count <= 1)
            {
                return;
            }

            var targetCharacter = CurrentCharacter;
            // Every voice, tachie and face item that refers to the character is deleted from all
            // timelines before the character is removed, so no item keeps a character that is no
            // longer in the list.
            foreach (var scene in GlobalSceneInfo.Default.GetAllScenes().SelectMany(x => x.Timelines))
            {
                var items = scene
                    .Items
                    .Where(item =>
                    {
                        if (item is VoiceItem voiceItem && voiceItem.Character == targetCharacter)
                        {
                            return true;
                        }
                        if (item is TachieItem tachieItem && tachieItem.Character == targetCharacter)
                        {
                            return true;
                        }
                        if (item is TachieFaceItem faceItem && faceItem.Character == targetCharacter)
                        {
                            return true;
                        }
                        return false;
                    })
                    .ToList();
                scene.DeleteItems(items);
            }
            var index = Characters.IndexOf(targetCharacter);
            // The next character is selected, or the previous one when the target is last; this
            // runs before Remove so the index still refers to the target.
            CurrentCharacter = index < Characters.Count - 1 ? Characters[index + 1] : Characters[index - 1];
            Characters.Remove(targetCharacter);
        }

        public void MoveUpCurrentCharacter()
        {
            if (CurrentCharacter is null)
            {
                return;
            }
            // The group is expanded first so the moved character stays visible in the navigation
            // order.
            OpenCharacterGroup(CurrentCharacter);
            //今アクティブになっているキャラクター
            var active = CurrentCharacter;
            // GetGroupedCharacters でGroupNameごとにグループ化した辞書で、カレントキャラクターのGroupNameを持つグループを取得する
            var groupedCharacters = GetGroupedCharacters();
            var group = groupedCharacters.FirstOrDefault(x => x.Key == CurrentCharacter.GroupName);
            if (group is null)
            {
                return;
            }
            var characterList = group.ToList();
            //グループ内でのカレントキャラクターのIndex
            var index = characterList.IndexOf(currentCharacter);
            //キャラクターグループの先頭でなければ
            if (0 < index)
            {
                //直上の要素を取得
                var prevCharacter = characterList[index - 1];
                //直上の要素と現在位置を入れ替える
                var currentIndex = Characters.IndexOf(currentCharacter);
                var prevIndex = Characters.IndexOf(prevCharacter);
                // Moving to the neighbour's index swaps the two, which relies on Initialize having
                // kept group members next to each other.
                Characters.Move(currentIndex, prevIndex);
            }
            //キャラクターグループの先頭なら
            else
            {
                //前のグループが存在しなければ終了
                var groupIndex = groupedCharacters.IndexOf(group);
                if (groupIndex == 0) return;
                //直上のグループを取得
                var prevGroup = groupedCharacters[groupIndex - 1];
                if (prevGroup is null) return;
                //直上のグループの先頭要素のIndexを取得する
                var prevLastCharacter = prevGroup.First();
                // Each member, taken from last to first, is moved to the same index where the
                // previous group starts, which keeps the group's internal order. Trace [A1, A2,
                // B1, B2] with B1 current: B2 moves to 0 giving [B2, A1, A2, B1], then B1 moves to
                // 0 giving [B1, B2, A1, A2].
                var prevLastCharacterIndex = Characters.IndexOf(prevLastCharacter);
                //グループ内を後ろから順番に直上のグループにMoveしていく
                foreach (var c in characterList.ToList().AsEnumerable().Reverse())
                {
                    var ci = Characters.IndexOf(c);
                    Characters.Move(ci, prevLastCharacterIndex);
                }
            }
            // The character captured before the moves is assigned again so the selection ends on
            // it.
            CurrentCharacter = active;
        }
        public void MoveDownCurrentCharacter()
        {
            if (CurrentCharacter is null)
            {
                return;
            }
            OpenCharacterGroup(CurrentCharacter);
            //今アクティブになっているキャラクター
            var active = CurrentCharacter;
            // GetGroupedCharacters でGroupNameごとにグループ化した辞書で、カレントキャラクターのGroupNameを持つグループを取得する
            var groupedCharacters = GetGroupedCharacters();
            var group = groupedCharacters.FirstOrDefault(x => x.Key == CurrentCharacter.GroupName);
            if (group is null)
            {
                return;
            }
            var characterList = group.ToList();
            //グループ内でのカレントキャラクターのIndex
            var index = characterList.IndexOf(currentCharacter);
            //キャラクターグループの末尾でなければ
            if (index < characterList.Count - 1)
            {
                //直下の要素を取得
                var nextCharacter = characterList[index + 1];
                //直下の要素と現在位置を入れ替える
                var currentIndex = Characters.IndexOf(currentCharacter);
                var nextIndex = Characters.IndexOf(nextCharacter);
                // Moving to the neighbour's index swaps the current character with the one
                // directly below it in the same group.
                Characters.Move(currentIndex, nextIndex);
            }
            //キャラクターグループの末尾なら
            else
            {
                //次のグループが存在しなければ終了
                var groupIndex = groupedCharacters.IndexOf(group);
                if (groupedCharacters.Count - 1 <= groupIndex) return;
                //直下のグループを取得
                var nextGroup = groupedCharacters[groupIndex + 1];
                if (nextGroup is null) return;
                //直下のグループの末尾要素を取得
                var nextFirstCharacter = nextGroup.Last();
                //グループ内を後ろから順番に直下のグループにMoveしていく
                foreach (var c in characterList.ToList().AsEnumerable().Reverse())
                {
                    var ci = Characters.IndexOf(c);
                    // Trace [A1, A2, B1, B2] with A2 current: A2 moves to B2's index 3 giving [A1,
                    // B1, B2, A2], then A1 moves to B2's new index 2 giving [B1, B2, A1, A2].
                    var nextFirstCharacterIndex = Characters.IndexOf(nextFirstCharacter);
                    Characters.Move(ci, nextFirstCharacterIndex);
                }
            }
            CurrentCharacter = active;
        }

        /// <summary>
        /// GroupNameごとにグループ化したキャラクターリストを取得する
        /// </summary>
        /// <returns></returns>
        private List<IGrouping<string, Project.Character>> GetGroupedCharacters()
        {
            // Groups come out in order of first appearance in Characters, and the list form allows
            // IndexOf and neighbour access by position.
            var result = Characters
                .GroupBy(x => x.GroupName)
                .ToList();
            return result;
        }
        private List<Project.Character> GetActiveGroupOrderedCharacters()
        {
            // The flattened order of all characters in expanded groups; this is the sequence the
            // navigation methods step through.
            var result = GetGroupedCharacters()
                .Where(x => !CollapsedGroups.Contains(x.Key))
                .SelectMany(x => x)
                .ToList();
            return result;
        }
        public void OpenCharacterGroup(Project.Character character)
        {
            if (character is null)
            {
                return;
            }
            if (CollapsedGroups.Contains(character.GroupName))
            {
                CollapsedGroups.Remove(character.GroupName);
            }
        }
        /// <summary>
        /// Steps forward through the visible order and wraps from the last to the first: with
        /// visible [A, B, C], C gives A. A null or unknown character yields the first visible one,
        /// or the first in the list when every group is collapsed.
        /// </summary>
        public Project.Character GetNextCharacterLoop(Project.Character current)
        {
            if (current is null || !Characters.Contains(current))
            {
                return GetActiveGroupOrderedCharacters()?.FirstOrDefault() ?? Characters.First();
            }
            OpenCharacterGroup(current);
            var characters = GetActiveGroupOrderedCharacters();
            var index = characters.IndexOf(current);
            int nextIndex = (index == characters.Count - 1) ? 0 : index + 1;
            return characters[nextIndex];
        }
        /// <summary>
        /// Like GetNextCharacterLoop but stops at the end: the last visible character returns
        /// itself.
        /// </summary>
        public Project.Character GetNextCharacter(Project.Character current)
        {
            if (current is null || !Characters.Contains(current))
            {
                return GetActiveGroupOrderedCharacters()?.FirstOrDefault() ?? Characters.First();
            }
            OpenCharacterGroup(current);
            var characters = GetActiveGroupOrderedCharacters();
            var index = characters.IndexOf(current);
            if (index == characters.Count - 1)
            {
                return current;
            }
            int nextIndex = index + 1;
            return characters[nextIndex];
        }
        /// <summary>
        /// Steps backward through the visible order; the first visible character returns itself.
        /// </summary>
        public Project.Character GetPrevCharacter(Project.Character current)
        {
            if (current is null || !Characters.Contains(current))
            {
                return GetActiveGroupOrderedCharacters()?.FirstOrDefault() ?? Characters.First();
            }
            OpenCharacterGroup(current);
            var characters = GetActiveGroupOrderedCharacters();
            var index = characters.IndexOf(current);
            if (index <= 0)
            {
                return current;
            }
            int prevIndex = index - 1;
            return characters[prevIndex];
        }

        public void ChangeCharacter()
        {
            CurrentCharacter = GetNextCharacterLoop(CurrentCharacter);
        }

        public void ChangeNextCharacter()
        {
            CurrentCharacter = GetNextCharacter(currentCharacter);
        }

        public void ChangePrevCharacter()
        {
            CurrentCharacter = GetPrevCharacter(currentCharacter);
        }

        public Project.Character ImportCharacter(Project.Character character, CharacterLoadMode mode)
        {
            // An existing character whose name differs at most by a " (n)" suffix and whose
            // settings are otherwise deep-equal is reused, so importing the same project twice
            // adds nothing.
            var item = GetSimilarCharacters(character.Name).Where(x => x.DeepEqualsWithoutCharacterName(character)).FirstOrDefault();

            if (item != null)
            {
                return item; //上書きを行わず、同じキャラクター設定をそのまま適用
            }

            // A name not yet in use, or AddCharacter mode, adds the import under a unique name
            // with its voice re-resolved and its parameter migrated, as Initialize does for loaded
            // characters.
            if (!Characters.Any(x => x.Name == character.Name) || mode == CharacterLoadMode.AddCharacter)
            {
                character.Name = GetUniqueCharacterName(character.Name);
                character.Voice = VoiceFactory.FindVoiceDescription(character.Voice?.API, character.Voice?.Arg);
                character.VoiceParameter = character.Voice.Speaker.MigrateParameter(character.VoiceParameter);
                Characters.Add(character);
                return character;
            }
            else if (mode == CharacterLoadMode.OverWriteAsAppSettings)
            {
                // The app's own character with that name wins and the imported settings are
                // discarded.
                return Characters.First(x => x.Name == character.Name);
            }
            else if (mode == CharacterLoadMode.OverWriteAsProjet)
            {
                //上書き
                character.Voice = VoiceFactory.FindVoiceDescription(character.Voice?.API, character.Voice?.Arg);
                character.VoiceParameter = character.Voice.Speaker.MigrateParameter(character.VoiceParameter);
                var index = Characters.IndexOf(Characters.First(x => x.Name == character.Name));
                // Replacing through the indexer keeps the list position and is recorded as one
                // undo command by the collection handler.
                Characters[index] = character;

                return character;
            }
            else
            {
                // Any other load mode value reaches this exception.
                throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Matches a space, digits in parentheses and the end of the string, e.g. the " (3)" in
        /// "Foo (3)".
        /// </summary>
        [GeneratedRegex(" \\([0-9]+\\)$")]
        private static partial Regex CharacterIndexRegex();
        /// <summary>
        /// Only one trailing suffix is removed: "Foo (2) (3)" becomes "Foo (2)".
        /// </summary>
        private static string RemoveCharacterNameNumbering(string characterName) => CharacterIndexRegex().Replace(characterName, "");

        public IEnumerable<Project.Character> GetSimilarCharacters(string name)
        {
            name = RemoveCharacterNameNumbering(name);
            name = Regex.Escape(name);
            // The escaped base name is anchored only at the end, so base "Foo" matches "Foo", "Foo
            // (2)" and also "BigFoo".
            return Characters.Where(c => Regex.IsMatch(c.Name, name + "( \\([0-9]+\\))?$"));
        }

        /// <summary>
        /// Returns the requested name when no other character holds it; targetCharacter is excluded
        /// only from this first check, which lets a character keep its own name. Otherwise the
        /// stripped base name is tried, then " (2)", " (3)" and so on: with "Foo" and "Foo (2)"
        /// taken, "Foo (2)" becomes "Foo (3)".
        /// </summary>
        public string GetUniqueCharacterName(string defaultName, Project.Character? targetCharacter = null)
        {
            var name = defaultName;
            if (!Characters.Where(x => x != targetCharacter).Where(x => x.Name == name).Any())
            {
                return name;
            }
            name = RemoveCharacterNameNumbering(name);
            if (!Characters.Where(x => x.Name == name).Any())
            {
                return name;
            }
            var i = 2;
            while (true)
            {
                var copiedName = $"{name} ({i})";
                if (!Characters.Where(x => x.Name == copiedName).Any())
                {
                    return copiedName;
                }
                i++;
            }
        }

        /// <summary>
        /// Yields the defaults lazily, each with a voice looked up by API and argument, a parameter
        /// created by that voice's speaker, font size 45 and Y 350. Ctrl+1 to Ctrl+4 go to the four
        /// fixed characters.
        /// </summary>
        private static IEnumerable<Project.Character> GetDefaultCharacters()
        {
            var reimu = new Project.Character
            {
                Name = Texts.YukkuriReimuName,
                GroupName = Texts.YukkuriGroupName,
                Color = System.Windows.Media.Colors.DarkRed,
                Voice = VoiceFactory.FindVoiceDescription("AquesTalk", "f1"),
                Style = Style.Border,
                StyleColor = System.Windows.Media.Colors.DarkRed,
                BasePoint = BasePoint.CenterBottom,
                KeyGesture = new KeyGesture(Key.D1, ModifierKeys.Control),
            };
            reimu.VoiceParameter = reimu.Voice.Speaker.CreateVoiceParameter();
            reimu.FontSize.Values.First().Value = 45;
            reimu.Y.Values.First().Value = 350;
            yield return reimu;

            var marisa = new Project.Character
            {
                Name = Texts.YukkuriMarisaName,
                GroupName = Texts.YukkuriGroupName,
                Color = System.Windows.Media.Colors.Yellow,
                Voice = VoiceFactory.FindVoiceDescription("AquesTalk", "f2"),
                Style = Style.Border,
                StyleColor = System.Windows.Media.Colors.Yellow,
                BasePoint = BasePoint.CenterBottom,
                KeyGesture = new KeyGesture(Key.D2, ModifierKeys.Control),
            };
            marisa.VoiceParameter = marisa.Voice.Speaker.CreateVoiceParameter();
            marisa.FontSize.Values.First().Value = 45;
            marisa.Y.Values.First().Value = 350;
            yield return marisa;

            var allial = new Project.Character
            {
                Name = Texts.AllialName,
                GroupName = "CoeFont",
                Color = System.Windows.Media.Colors.White,
                Voice = VoiceFactory.FindVoiceDescription("CoeFont", Texts.AllialName),
                Style = Style.Border,
                StyleColor = System.Windows.Media.Colors.DarkGray,
                BasePoint = BasePoint.CenterBottom,
                KeyGesture = new KeyGesture(Key.D3, ModifierKeys.Control),
            };
            allial.VoiceParameter = allial.Voice.Speaker.CreateVoiceParameter();
            allial.FontSize.Values.First().Value = 45;
            allial.Y.Values.First().Value = 350;
            yield return allial;

            var millial = new Project.Character
            {
                Name = Texts.MillialName,
                GroupName = "CoeFont",
                Color = System.Windows.Media.Color.FromRgb(0x4c, 0x4c, 0x4c),
                Voice = VoiceFactory.FindVoiceDescription("CoeFont", Texts.MillialName),
                Style = Style.Border,
                StyleColor = System.Windows.Media.Color.FromRgb(0x4c, 0x4c, 0x4c),
                BasePoint = BasePoint.CenterBottom,
                KeyGesture = new KeyGesture(Key.D4, ModifierKeys.Control),
            };
            millial.VoiceParameter = millial.Voice.Speaker.CreateVoiceParameter();
            millial.FontSize.Values.First().Value = 45;
            millial.Y.Values.First().Value = 350;
            yield return millial;

            // The sort key is 0 for default entries and a non-negative random number for the rest,
            // and OrderBy is stable, so default entries come first in listed order and the others
            // follow in random order. Only entries whose voice is registered under the matching
            // display text are kept, and at most four are taken.
            Random rand = new();
            var vDefaults = DefaultVOICEVOXCharacters //表示する数と等しいKeyGestureを割り当てる
                .OrderBy(x => rand.Next() * (x.IsDefault ? 0 : 1)) //デフォルトでチェックされているキャラクターを優先
                .Select(x => (
                    x.name,
                    x.color,
                    //プラグイン独自のキャラクターである可能性も吟味しつつnullチェック
                    voice: VoiceFactory.Voices.Where(v => v.API == "voicevox").FirstOrDefault(v => v.Display == "VOICEVOX / " + x.voiceName)
                ))
                .Where(x => x.voice != null)
                .Take(4);

            // Counts only yielded characters, so the shortcuts run Ctrl+5 upward without gaps, up
            // to Ctrl+8 for the fourth.
            int keyGestureIndex = 0;
            foreach (var (name, color, voice) in vDefaults)
            {
                var character = new Project.Character
                {
                    Name = name,
                    GroupName = "VOICEVOX",
                    Color = color,
                    Voice = voice,
                    Style = Style.Border,
                    StyleColor = color,
                    BasePoint = BasePoint.CenterBottom,
                    KeyGesture = new KeyGesture(Key.D5 + keyGestureIndex, ModifierKeys.Control),
                };
                character.VoiceParameter = character.Voice.Speaker.CreateVoiceParameter();
                character.FontSize.Values.First().Value = 45;
                character.Y.Values.First().Value = 350;
                ++keyGestureIndex;
                yield return character;
            }
        }

        /// <summary>
        /// Each access builds a new sequence. voiceName is matched against a voice's display text,
        /// name is the localized character name and IsDefault moves the entry ahead in the ordering
        /// above.
        /// </summary>
        private static IEnumerable<(string voiceName, string name, System.Windows.Media.Color color, bool IsDefault)> DefaultVOICEVOXCharacters =>
        [
            ("ずんだもん", Texts.Zundamon, System.Windows.Media.Color.FromRgb(0x33, 0xA6, 0x5E), true),
            ("四国めたん", Texts.ShikokuMetan, System.Windows.Media.Color.FromRgb(0xDF, 0x4C, 0x94), true),
            ("春日部つむぎ", Texts.KasukabeTsumugi, System.Windows.Media.Color.FromRgb(0xFF, 0x99, 0x14), false),
            ("雨晴はう", Texts.AmehareHau, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("波音リツ", Texts.NamineRitsu, System.Windows.Media.Color.FromRgb(0xFC, 0x4E, 0x32), false),
            ("玄野武宏", Texts.KuronoTakehiro, System.Windows.Media.Color.FromRgb(0x1A, 0xA1, 0x8E), false),
            ("白上虎太郎", Texts.ShirakamiKotaro, System.Windows.Media.Color.FromRgb(0x99, 0xD0, 0x2B), false),
            ("青山龍星", Texts.AoyamaRyusei, System.Windows.Media.Color.FromRgb(0x38, 0x6C, 0xB0), false),
            ("冥鳴ひまり", Texts.MeimeiHimari, System.Windows.Media.Color.FromRgb(0xA4, 0x5A, 0xAA), false),
            ("九州そら", Texts.KyushuSora, System.Windows.Media.Color.FromRgb(0x69, 0x64, 0xAD), false),
            ("もち子さん", Texts.MochikoSan, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("剣崎雌雄", Texts.KenzakiMesuo, System.Windows.Media.Color.FromRgb(0x33, 0xA6, 0x5E), false),
            ("WhiteCUL", Texts.WhiteCUL, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("後鬼", Texts.Goki, System.Windows.Media.Color.FromRgb(0x38, 0x6C, 0xB0), false),
            ("No.7", Texts.No7, System.Windows.Media.Color.FromRgb(0xA4, 0x5A, 0xAA), false),
            ("ちび式じい", Texts.ChibiShikiJii, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("櫻歌ミコ", Texts.OukaMiko, System.Windows.Media.Color.FromRgb(0xF9, 0x34, 0x4C), false),
            ("小夜/SAYO", Texts.Sayo, System.Windows.Media.Color.FromRgb(0xFF, 0x66, 0x87), false),
            ("ナースロボ＿タイプＴ", Texts.NurseroboTypeT, System.Windows.Media.Color.FromRgb(0xFF, 0x99, 0x14), false),
            ("†聖騎士紅桜†", Texts.HolyKnightBenizakura, System.Windows.Media.Color.FromRgb(0xF9, 0x34, 0x4C), false),
            ("雀松朱司", Texts.WakamatsuAkashi, System.Windows.Media.Color.FromRgb(0xFC, 0x4E, 0x32), false),
            ("麒ヶ島宗麟", Texts.KigashimaSourin, System.Windows.Media.Color.FromRgb(0xFF, 0x99, 0x14), false),
            ("春歌ナナ", Texts.HarukaNana, System.Windows.Media.Color.FromRgb(0xDF, 0x4C, 0x94), false),
            ("猫使アル", Texts.NekotsukaAru, System.Windows.Media.Color.FromRgb(0xF9, 0x34, 0x4C), false),
            ("猫使ビィ", Texts.NekotsukaBi, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("中国うさぎ", Texts.ChugokuUsagi, System.Windows.Media.Color.FromRgb(0xFC, 0x4E, 0x32), false),
            ("栗田まろん", Texts.KuritaMaron, System.Windows.Media.Color.FromRgb(0x1A, 0xA1, 0x8E), false),
            ("あいえるたん", Texts.Aierutan, System.Windows.Media.Color.FromRgb(0xFF, 0x99, 0x14), false),
            ("満別花丸", Texts.ManbetsuHanamaru, System.Windows.Media.Color.FromRgb(0x99, 0xD0, 0x2B), false),
            ("琴詠ニア", Texts.KotoyomiNia, System.Windows.Media.Color.FromRgb(0xFB, 0x80, 0x28), false),
            ("Voidoll", Texts.Voidoll, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("中部つるぎ", Texts.ChubuTsurugi, System.Windows.Media.Color.FromRgb(0x69, 0x64, 0xAD), false),
            ("ぞん子", Texts.Zonko, System.Windows.Media.Color.FromRgb(0xA4, 0x5A, 0xAA), false),
            ("離途", Texts.Rito, System.Windows.Media.Color.FromRgb(0x38, 0x6C, 0xB0), false),
            ("黒沢冴白", Texts.KurosawaKohaku, System.Windows.Media.Color.FromRgb(0xF9, 0x34, 0x4C), false),
            ("ユーレイちゃん", Texts.Yureichan, System.Windows.Media.Color.FromRgb(0x1D, 0x86, 0xAE), false),
            ("東北ずん子", Texts.TohokuZunko, System.Windows.Media.Color.FromRgb(0x33, 0xA6, 0x5E), false),
            ("東北きりたん", Texts.TohokuKiritan, System.Windows.Media.Color.FromRgb(0xFB, 0x80, 0x28), false),
            ("東北イタコ", Texts.TohokuItako, System.Windows.Media.Color.FromRgb(0xA4, 0x5A, 0xAA), false),
        ];

        /// <summary>
        /// Returns the first character in list order whose enabled custom voice folder is an
        /// absolute file URI that exists and whose file search contains the given path.
        /// </summary>
        public bool IsCustomVoice(string file, out Project.Character? character)
        {
            foreach (var currentCharacter in Characters)
            {
                if (currentCharacter.CustomVoiceIsEnabled
                    && Uri.TryCreate(currentCharacter.CustomVoiceDirectory, UriKind.Absolute, out Uri? uriResult)
                    && uriResult.IsFile
                    && Directory.Exists(currentCharacter.CustomVoiceDirectory))
                {
                    // A name with '*' is used as the search pattern as written; any other name
                    // becomes a substring pattern, so "abc" searches "*abc*".
                    var filter = currentCharacter.CustomVoiceFileName.Contains('*') ? currentCharacter.CustomVoiceFileName : $"*{currentCharacter.CustomVoiceFileName}*";

                    // A pattern holding an invalid file name character other than '*' skips this
                    // character.
                    if (!filter.Any(c => Path.GetInvalidFileNameChars().Where(x => x != '*').Contains(c)))
                    {
                        try
                        {
                            var searchOption = currentCharacter.CustomVoiceIncludeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                            // The path must equal, as a string, one of the paths GetFiles returns,
                            // which are built from the directory as written in the setting.
                            if (!Directory.GetFiles(currentCharacter.CustomVoiceDirectory, filter, searchOption).Contains(file))
                            {
                                continue;
                            }
                        }
                        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                        {
                            // A folder that cannot be read is logged and the search moves on to
                            // the next character.
                            Log.Default.Write(Texts.GetFilesFailedMessage, ex);
                            continue;
                        }
                        character = currentCharacter;
                        return true;
                    }
                }
            }
            character = null;
            return false;
        }

        /// <summary>
        /// Raised for each change to the character list and for each command a listed character
        /// reports.
        /// </summary>
        public event EventHandler<UndoRedoEventArgs>? UndoRedoCommandCreated;
    }
}
