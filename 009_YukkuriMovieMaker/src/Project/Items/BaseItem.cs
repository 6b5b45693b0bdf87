/*
 * Abstract timeline item that keeps its place (frame, length, layer, group), playback rate,
 * content offset, remark and lock and hide flags, raising change notifications through Set. The
 * constructor hooks the KeyFrames collection into undo/redo and the animation base. Length changes
 * and SetFPS both go to SetAnimationParameters, so animations always know the item's span and
 * frame rate. GetClone deep-copies through JSON and re-applies the frame rate. Split builds two
 * trimmed clones from that copy and shifts the second one's start and content offset. Subclasses
 * supply color, content lengths, exo output, file listing and file replacement.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Project.Items
{
    public abstract class BaseItem : Commons.Animatable, IItem
    {
        public BaseItem()
        {
            // Registering KeyFrames as an undo/redo child makes keyframe edits recorded with the
            // item. SetKeyFrames then hands the same collection to the animatable base.
            SubscribeChildUndoRedoable(KeyFrames);
            SetKeyFrames(KeyFrames);
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemColorName), Description = nameof(Resources.Localization.Texts.BaseItemColorDesc), Order = 3, ResourceType = typeof(Resources.Localization.Texts))]
        [ColorPicker]
        [JsonIgnore]
        public abstract Color ItemColor
        {
            get; set;
        }
        [JsonIgnore]
        public abstract TimeSpan OriginalContentLength { get; }
        [JsonIgnore]
        public abstract TimeSpan ContentLength { get; }
        /// <summary>
        /// Get-only, so the one collection wired up in the constructor stays for the item's
        /// lifetime.
        /// </summary>
        public Commons.KeyFrames KeyFrames { get; } = new Commons.KeyFrames();

        int group = 0;
        int frame = 0;
        /// <summary>
        /// Starts at 1, matching the Range minimum on Length.
        /// </summary>
        int length = 1;
        int layer = 0;

        /// <summary>
        /// A percentage: Split and ContentSeparations divide it by 100, so 100 is normal speed.
        /// </summary>
        double playbackRate = 100;

        TimeSpan contentOffset = TimeSpan.Zero;
        string remark = string.Empty;
        bool isLocked;
        bool isHidden;

        public abstract IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription);

        /// <summary>
        /// ディープコピーを返す
        /// </summary>
        public virtual IItem GetClone()
        {
            // The clone is rebuilt from its JSON form, so the frame rate is set on it again,
            // together with its own Length.
            var item = Json.Json.GetClone(this);
            item.SetFPS(videoFPS);
            return item;
        }

        /// <summary>
        /// The frame is relative to the item's start. With Frame 100, Length 60, split at 20, rate
        /// 200 and 30 fps, item1 gets Length 20. Item2 gets Frame 120, Length 40 and ContentOffset
        /// plus (20/30 s)·2 ≈ 1.333 s, so it resumes where item1's media stopped.
        /// </summary>
        public (IItem item1, IItem item2) Split(int frame)
        {
            var item1 = GetClone();
            var item2 = GetClone();

            // Each half keeps only the keyframes on its own side of the cut.
            item1.KeyFrames.RemovesRight(frame);
            item2.KeyFrames.RemovesLeft(frame);

            // Going through the Length setter also refreshes the clone's animation parameters.
            item1.Length = frame;

            item2.Frame += frame;
            item2.Length -= frame;
            // Math.Abs makes the offset grow even for a negative playback rate.
            item2.ContentOffset += TimeSpan.FromSeconds(Commons.FrameTime.FrameToTime(frame, videoFPS).TotalSeconds * Math.Abs(PlaybackRate) / 100);

            return (item1, item2);
        }

        public abstract IEnumerable<string> GetFiles();
        public virtual IEnumerable<TimelineResource> GetResources()
        {
            // Remark is read as a list of content ids, with one resource per id. When parsing
            // fails, nothing is yielded.
            if (ContentId.TryParses(Remark, out var contentIds))
            {
                foreach (var contentId in contentIds)
                {
                    yield return TimelineResource.CreateFromContentId(contentId);
                }
            }
        }
        public abstract void ReplaceFile(string from, string to);

        public override ValueTask EndEditAsync()
        {
            // Stretches Length to cover the last keyframe: a last keyframe at 50 with Length 30
            // gives 51. With no keyframes the floor is 1.
            Length = Math.Max(KeyFrames.Frames.LastOrDefault(0) + 1, Length);
            return base.EndEditAsync();
        }

        public void SetFPS(int fps)
        {
            SetAnimationParameters(Length, fps);
        }

        public int Group
        {
            get => group; set => Set(ref group, value);
        }
        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemFrameName), Description = nameof(Resources.Localization.Texts.BaseItemFrameDesc), Order = 0, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(0, int.MaxValue)]
        [global::System.ComponentModel.DefaultValue(0)]
        [FrameNumberEditor(IsMultiEditing = false)]
        public int Frame
        {
            get => frame; set => Set(ref frame, value);
        }
        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemLengthName), Description = nameof(Resources.Localization.Texts.BaseItemLengthDesc), Order = 2, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(1, int.MaxValue)]
        [global::System.ComponentModel.DefaultValue(1)]
        [FrameNumberEditor(DefaultMin = 1, IsMultiEditing = false)]
        public int Length
        {
            get => length; set
            {
                // Only a real change resets the animation parameters, and it uses the new length
                // with the stored frame rate.
                if (Set(ref length, value))
                {
                    SetAnimationParameters(length, videoFPS);
                }
            }
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemLayerName), Description = nameof(Resources.Localization.Texts.BaseItemLayerDesc), Order = 1, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(0, 999)]
        [global::System.ComponentModel.DefaultValue(0d)]
        [TextBoxSlider("F0", "", 0d, 10, IsMultiEditing = false)]
        public int Layer
        {
            get => layer; set => Set(ref layer, value);
        }

        public virtual double PlaybackRate
        {
            get => playbackRate; set => Set(ref playbackRate, value);
        }

        public virtual TimeSpan ContentOffset
        {
            // ContentSeparations is derived from the offset, so it is notified too.
            get => contentOffset; set => Set(ref contentOffset, value, nameof(ContentSeparations));
        }

        [JsonIgnore]
        public virtual IEnumerable<TimeSpan> ContentSeparations
        {
            // Gives the timeline span that the remaining content covers. Content 10 s, offset 2 s
            // and rate 200 give 8 / 2 = 4 s. A rate of 0 yields an empty list, so there is no
            // division by zero.
            get => PlaybackRate == 0 ? [] : [(ContentLength - ContentOffset) / (PlaybackRate / 100)];
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemRemarkName), Description = nameof(Resources.Localization.Texts.BaseItemRemarkDesc), Order = 3, ResourceType = typeof(Resources.Localization.Texts))]
        [TextEditor(AcceptsReturn = true)]
        public string Remark
        {
            // Label and Description are built from Remark, so both are re-notified.
            get => remark; set => Set(ref remark, value, nameof(Label), nameof(Description));
        }

        [JsonIgnore]
        public virtual string Label
        {
            get
            {
                if (!string.IsNullOrEmpty(Remark))
                {
                    // Line breaks are stripped so the label stays on one line. Description keeps
                    // them.
                    return " / " + Remark.Replace("\r", "").Replace("\n", "");
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [JsonIgnore]
        public virtual string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(Remark))
                {
                    return " / " + Remark;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemIsLockedName), Description = nameof(Resources.Localization.Texts.BaseItemIsLockedDesc), Order = 4, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider()]
        public bool IsLocked
        {
            get => isLocked; set => Set(ref isLocked, value);
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.GeneralGroupName), Name = nameof(Resources.Localization.Texts.BaseItemIsHiddenName), Description = nameof(Resources.Localization.Texts.BaseItemIsHiddenDesc), Order = 5, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider()]
        public bool IsHidden
        {
            get => isHidden; set => Set(ref isHidden, value);
        }
    }
}
