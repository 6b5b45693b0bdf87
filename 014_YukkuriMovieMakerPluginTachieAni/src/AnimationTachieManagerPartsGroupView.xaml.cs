/*
 * Code-behind and view model for one parts group of an animation tachie. The view model exposes
 * the group's Children and renames the group from the edited PartsName. It reorders parts files by
 * swapping them on disk before moving them in the collection, so disk order and list order stay
 * matched. Blend, Opacity and PlaceOn read and write a LayerConfig tied to the group's path and
 * save it when set. File-in-use errors, and access errors on rename, are shown in a message box.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using Path = System.IO.Path;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// AnimationTachieManagerPartsGroupView.xaml の相互作用ロジック
    /// </summary>
    public partial class AnimationTachieManagerPartsGroupView : System.Windows.Controls.UserControl
    {
        public AnimationTachieManagerPartsGroupView()
        {
            InitializeComponent();
        }
    }
    internal class AnimationTachieManagerPartsGroupViewModel : INotifyPropertyChanged
    {
        private readonly AnimationTachiePartsGroup group;
        private AnimationTachiePartsFile? selectedAnimationPartsFile;
        private string partsName;
        private readonly LayerConfig config;
        /// <summary>
        /// This is the group's own collection, so the moves made by the commands below are what the
        /// bound list shows.
        /// </summary>
        public ObservableCollection<AnimationTachiePartsFile> AnimationPartsFiles => group.Children;
        public AnimationTachiePartsFile? SelectedAnimationPartsFile
        {
            get => selectedAnimationPartsFile;
            set
            {
                if (selectedAnimationPartsFile != value)
                {
                    selectedAnimationPartsFile = value;
                    OnPropertyChanged(nameof(SelectedAnimationPartsFile));
                }
            }
        }
        public ICommand ChangePartsNameCommand { get; }
        public ICommand MoveUpSelectedAnimationPartsFile { get; }
        public ICommand MoveDownSelectedAnimationPartsFile { get; }
        public ICommand IncreaseAnimationCommand { get; }
        public ICommand DecreaseAnimationCommand { get; }
        public string PartsName
        {
            get => partsName;
            set
            {
                if (partsName == value) return;
                partsName = value;
                OnPropertyChanged(nameof(PartsName));
            }
        }
        /// <summary>
        /// Writes straight into config and saves only on an actual change, so a binding that echoes
        /// the current value causes no save.
        /// </summary>
        public int Blend
        {
            get => config.blend;
            set
            {
                if (config.blend == value) return;
                config.blend = value;
                config.Save();
                OnPropertyChanged(nameof(Blend));
            }
        }
        public double Opacity
        {
            get => config.opacity;
            set
            {
                if (config.opacity == value) return;
                config.opacity = value;
                config.Save();
                OnPropertyChanged(nameof(Opacity));
            }
        }

        /// <summary>
        /// Opacity editing is enabled only when the parent directory name equals this exact
        /// literal, and PlaceOnIsEnabled applies the same test with another literal.
        /// </summary>
        public bool OpacityIsEnabled => group.Parent.DirectoryName is "髪";

        /// <summary>
        /// A null or blank stored value reads as "body", and the setter stores null for "body", so
        /// body is the default and is never written. Unlike Blend and Opacity, this setter saves
        /// even when the value is unchanged.
        /// </summary>
        public string PlaceOn
        {
            get => string.IsNullOrWhiteSpace(config.placeon) ? "body" : config.placeon;
            set
            {
                config.placeon = value == "body" ? null : value;
                config.Save();
                OnPropertyChanged(nameof(PlaceOn));
            }
        }
        public bool PlaceOnIsEnabled => group.Parent.DirectoryName is "顔色";

        /// <summary>
        /// Choices for the PlaceOn selector, whose Value strings match what the PlaceOn getter and
        /// setter expect.
        /// </summary>
        public IEnumerable<PlaceOnViewModel> PlaceOnViewModels { get; } = [
            new PlaceOnViewModel(Texts.AnimationTachieManagerPlaceOnHair, "hair"),
            new PlaceOnViewModel(Texts.AnimationTachieManagerPlaceOnFace, "face"),
            new PlaceOnViewModel(Texts.AnimationTachieManagerPlaceOnBody, "body"),
            ];

        public AnimationTachieManagerPartsGroupViewModel(AnimationTachiePartsGroup group)
        {
            this.group = group;

            PartsName = Path.GetFileNameWithoutExtension(group.Path);
            ChangePartsNameCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    try
                    {
                        // The rename runs only when CanRename accepts the name, and otherwise
                        // nothing changes on disk. Exceptions other than the two caught below
                        // leave the command and skip the reset.
                        if (group.CanRename(PartsName))
                        {
                            group.Rename(PartsName);
                        }
                    }
                    catch (IOException ex) when (ex.HResult == -2147024864)// ファイルが別のプロセスで使用されている。
                    {
                        Log.Default.Write(Texts.AnimationTachieManagerUsedByAnotherProcess, ex);
                        System.Windows.MessageBox.Show(Texts.AnimationTachieManagerUsedByAnotherProcess + "\r\n" + Texts.DetailsMessage + ex.Message);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Log.Default.Write(Texts.AnimationTachieManagerAccessBlockedMessage, ex);
                        System.Windows.MessageBox.Show(Texts.AnimationTachieManagerAccessBlockedMessage + "\r\n" + Texts.DetailsMessage + ex.Message);
                    }

                    // Reloading from group.Path after every handled outcome makes the text show
                    // the real name: the new one after a rename, and the old one after a refused
                    // or failed rename.
                    PartsName = Path.GetFileNameWithoutExtension(group.Path);
                });
            MoveUpSelectedAnimationPartsFile = new ActionCommand(
                _ => true,
                _ =>
                {
                    if (SelectedAnimationPartsFile == null) return;
                    int selected = group.Children.IndexOf(SelectedAnimationPartsFile);
                    // IndexOf gives -1 for a selection outside this group and 0 for the first
                    // item, so both return. With selected 2, entries 2 and 1 are swapped.
                    if (selected <= 0) return;
                    AnimationTachiePartsFile TopPartsFile = group.Children[selected - 1];
                    AnimationTachiePartsFile BottomPartsFile = group.Children[selected];
                    try
                    {
                        // The disk swap comes first, so if it throws, the collection and paths
                        // stay as they were. After the Move, the two objects also trade Path
                        // values, because each file's content now sits at the other's old path.
                        SwapFile(TopPartsFile.Path, BottomPartsFile.Path);
                        group.Children.Move(selected, selected - 1);
                        (TopPartsFile.Path, BottomPartsFile.Path) = (BottomPartsFile.Path, TopPartsFile.Path);
                    }
                    catch (IOException ex) when (ex.HResult == -2147024864 /* ファイルが別のプロセスで使用されている。 */)
                    {
                        System.Windows.MessageBox.Show(Texts.AnimationTachieManagerDisplayOrUsedByAnotherProcessMessage);
                    }
                });
            MoveDownSelectedAnimationPartsFile = new ActionCommand(
                _ => true,
                _ =>
                {
                    if (SelectedAnimationPartsFile == null) return;
                    int selected = group.Children.IndexOf(SelectedAnimationPartsFile);
                    // Stops when the selection is absent or already last. With 4 items and
                    // selected 3, nothing moves.
                    if (selected == -1 || group.Children.Count - 1 == selected) return;
                    AnimationTachiePartsFile TopPartsFile = group.Children[selected];
                    AnimationTachiePartsFile BottomPartsFile = group.Children[selected + 1];
                    try
                    {
                        SwapFile(TopPartsFile.Path, BottomPartsFile.Path);
                        group.Children.Move(selected, selected + 1);
                        (TopPartsFile.Path, BottomPartsFile.Path) = (BottomPartsFile.Path, TopPartsFile.Path);
                    }
                    catch (IOException ex) when (ex.HResult == -2147024864 /* ファイルが別のプロセスで使用されている。 */)
                    {
                        System.Windows.MessageBox.Show(Texts.AnimationTachieManagerDisplayOrUsedByAnotherProcessMessage);
                    }
                });
            IncreaseAnimationCommand = new ActionCommand(_ => true, _ => group.AddFrame());
            DecreaseAnimationCommand = new ActionCommand(_ => true, _ => group.RemoveFrame());
            // This LayerConfig backs Blend, Opacity and PlaceOn, so those properties depend on
            // this assignment and on the path set next.
            config = new LayerConfig();
            config.SetPartsPath(group.Path);
        }

        /// <summary>
        /// Swaps the files at two paths through temporary names ending in ".tmp". A missing path is
        /// skipped, so when only a exists, its file simply ends up at b.
        /// </summary>
        private static void SwapFile(string a, string b)
        {
            string aTmp = a + ".tmp";
            string bTmp = b + ".tmp";

            try
            {
                if (File.Exists(a)) File.Move(a, aTmp);
                if (File.Exists(b)) File.Move(b, bTmp);

                if (File.Exists(aTmp)) File.Move(aTmp, b);
                if (File.Exists(bTmp)) File.Move(bTmp, a);
            }
            catch
            {
                // When any step fails, a file still under a temporary name is moved back to its
                // own path, and the exception is rethrown to the command's handler.
                if (File.Exists(aTmp)) File.Move(aTmp, a);
                if (File.Exists(bTmp)) File.Move(bTmp, b);
                throw;
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName fills name when it is omitted, but every caller here passes nameof
        /// explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new(name));
        }

        /// <summary>
        /// Pairs the text shown in the selector with the value stored through PlaceOn.
        /// </summary>
        public record PlaceOnViewModel(string Display, string Value);
    }
}
