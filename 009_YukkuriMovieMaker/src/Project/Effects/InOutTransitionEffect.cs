/*
 * Applies an image-driven wipe to an item on entry, exit or both, and records the image file so
 * the project can list, rename and report it as a resource. Unlike the other in/out effects, it
 * derives from VideoEffectBase and keeps its own direction switches, reverse flags, duration and
 * easing settings. Preview rendering is done by the player-side InOutTransitionEffect processor,
 * which is handed this object. Exo export copies the image into the AviUtl transition folder under
 * a hashed name. It then emits three filters in order: a pre-processing animation effect, the wipe
 * itself and a post-processing animation effect. GetFiles, ReplaceFile and GetResources add File
 * to what the base class reports.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.InOutTransitionEffectName), [VideoEffectCategories.Transition], ["シーンチェンジ", "トランジション", "ワイプ", "scene change", "transition", "wipe"], true, true, ResourceType = typeof(Texts))]
    internal class InOutTransitionEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        public override string Label => Texts.InOutTransitionEffectName;

        /// <summary>
        /// There is no initializer, so File is null until a file is chosen. File.Exists(null)
        /// returns false, so export then skips the copy.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutTransitionEffectName), Name = nameof(Texts.InOutTransitionEffectFileName), Description = nameof(Texts.InOutTransitionEffectFileDesc), Order = 0, ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Transition, ShowThumbnail = true)]
        public string File
        {
            get;
            set => Set(ref field, value);
        }

        [Display(GroupName = nameof(Texts.InOutTransitionEffectName), Name = nameof(Texts.InOutTransitionEffectKeepAspectName), Description = nameof(Texts.InOutTransitionEffectKeepAspectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool KeepAspect
        {
            get;
            set => Set(ref field, value, nameof(KeepAspect), nameof(Label));
        } = true;

        [Display(GroupName = nameof(Texts.InOutTransitionEffectName), Name = nameof(Texts.InOutTransitionIsFixedCoveringScaleName), Description = nameof(Texts.InOutTransitionIsFixedCoveringScaleDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsFixedCoveringScale
        {
            get;
            set => Set(ref field, value);
        } = false;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutTransitionEffectIsInEffectName), Description = nameof(Texts.InOutTransitionEffectIsInEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInEffect
        {
            get;
            set => Set(ref field, value, nameof(IsInEffect), nameof(Label));
        } = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutTransitionEffectIsReversedInEffectName), Description = nameof(Texts.InOutTransitionEffectIsReversedInEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsReversedInEffect
        {
            get;
            set => Set(ref field, value, nameof(IsReversedInEffect), nameof(Label));
        } = false;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutTransitionEffectIsOutEffectName), Description = nameof(Texts.InOutTransitionEffectIsOutEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutEffect
        {
            get;
            set => Set(ref field, value, nameof(IsOutEffect), nameof(Label));
        } = true;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutTransitionEffectIsReversedOutEffectName), Description = nameof(Texts.InOutTransitionEffectIsReversedOutEffectDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsReversedOutEffect
        {
            get;
            set => Set(ref field, value, nameof(IsReversedOutEffect), nameof(Label));
        } = false;

        /// <summary>
        /// Export uses this one duration for both directions and writes 0 for any direction that is
        /// switched off.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutTransitionEffectEffectTimeSecondsName), Description = nameof(Texts.InOutTransitionEffectEffectTimeSecondsDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0, 100000)]
        [DefaultValue(1.0)]
        public double EffectTimeSeconds
        {
            get;
            set => Set(ref field, value);
        } = 1;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEasingTypeName), Description = nameof(Texts.InOutEffectBaseEasingTypeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        [YMM4Only]
        public EasingType EasingType
        {
            get;
            set => Set(ref field, value);
        } = EasingType.Linear;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutEffectBaseEasingModeName), Description = nameof(Texts.InOutEffectBaseEasingModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        [YMM4Only]
        public EasingMode EasingMode
        {
            get;
            set => Set(ref field, value);
        } = EasingMode.InOut;

        /// <summary>
        /// Exported as the wipe's blur value, formatted with F0 for the requested key frame with
        /// the project frame rate passed along.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutTransitionEffectName), Name = nameof(Texts.InOutTransitionEffectToleranceName), Description = nameof(Texts.InOutTransitionEffectToleranceDesc), Order = 0, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", -50, 50)]
        public Animation Tolerance { get; } = new Animation(3, -50, 450);

        [Display(GroupName = nameof(Texts.InOutTransitionEffectName), Name = nameof(Texts.InOutTransitionEffectAngleName), Description = nameof(Texts.InOutTransitionEffectAngleName), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, Exo.ExoOutputDescription exoOutputDescription)
        {
            // Stays empty when File is missing or does not exist, so the filters then carry an
            // empty path and an empty wipe name.
            string dst = string.Empty;
            if (System.IO.File.Exists(File))
            {
                // The hash covers the full path, so two images with the same file name in
                // different folders get different output names in the shared transition folder,
                // and re-exporting the same path reproduces the same name. Its 8 bytes encode to
                // 12 Base64 characters ending in one '='. Each '/' becomes '-' and the '=' is
                // dropped, leaving 11 characters; any '+' is kept.
                var hash64 = Convert.ToBase64String(ComputeFNV1aHash(Encoding.UTF8.GetBytes(File))).Replace('/', '-').Replace("=", "");
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(File);
                var ext = Path.GetExtension(File);
                // For example, C:\img\circle.png becomes circle-<11 characters>.png.
                var outputFileName = fileNameWithoutExtension + "-" + hash64 + ext;
                // Path.Combine with a single argument returns that path as is.
                var src = Path.Combine(File);
                dst = Path.Combine(exoOutputDescription.AviUtl.Transition, outputFileName);

                try
                {
                    // Overwriting is allowed, so a repeated export replaces the previous copy.
                    System.IO.File.Copy(src, dst, true);
                }
                catch (Exception e)
                {
                    // A failed copy is only logged; dst keeps its value and the filters below
                    // still point at it.
                    Log.Default.Write($"{Texts.CopyTransitionFileFailedMessage}\r\nsrc:{src}\r\ndst:{dst}", e);
                }
            }

            var fps = exoOutputDescription.VideoInfo.FPS;
            // The path is wrapped in quotes with each backslash doubled, so C:\a\b.png is written
            // as "C:\\a\\b.png". check0 carries KeepAspect as 1 or 0.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"check0={(KeepAspect ? 1 : 0)}\r\n" +
                $"name=場面切り替え（前処理）@YMM4\r\n" +
                $"param=" +
                  $"file=\"{dst?.Replace("\\", "\\\\")}\"" +
                $"\r\n";
            // For example, with IsInEffect on, IsOutEffect off and 1.234 seconds, this writes
            // イン=1.23 and アウト=0.00. name is the copied file's name without extension, matching
            // outputFileName above. Angle, EasingType, EasingMode and IsFixedCoveringScale do not
            // appear in any of the three filters.
            yield return
                $"_name=ワイプ\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"イン={(IsInEffect ? EffectTimeSeconds : 0):F2}\r\n" +
                $"アウト={(IsOutEffect ? EffectTimeSeconds : 0):F2}\r\n" +
                $"ぼかし={Tolerance.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"反転(イン)={(IsReversedInEffect ? 1 : 0)}\r\n" +
                $"反転(アウト)={(IsReversedOutEffect ? 1 : 0)}\r\n" +
                $"type=0\r\n" +
                $"name={Path.GetFileNameWithoutExtension(dst)}\r\n";
            // Written last, after the wipe, with an empty param.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"name=場面切り替え（後処理）@YMM4\r\n" +
                $"param=" +
                $"\r\n";
        }

        /// <summary>
        /// 64-bit FNV-1a: for each byte, XOR it into the hash and then multiply by the FNV prime,
        /// with overflow wrapping because the arithmetic is unchecked by default. An empty array
        /// returns the offset basis unchanged. BitConverter emits the 8 bytes in the machine's byte
        /// order, so the output name depends on that order.
        /// </summary>
        private static byte[] ComputeFNV1aHash(byte[] bytes)
        {
            ulong hash = 0xCBF29CE484222325UL;
            for (int i = 0; i < bytes.Length; i++)
            {
                hash ^= bytes[i];
                hash *= 0x00000100000001B3UL;
            }
            return BitConverter.GetBytes(hash);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutTransitionEffect(devices, this);
        }

        /// <summary>
        /// Only Tolerance and Angle are animatable; the other settings are plain values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Tolerance, Angle];

        /// <summary>
        /// File is yielded even when it is null or empty.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
                yield return item;
            yield return File;
        }

        /// <summary>
        /// The match is an exact, case-sensitive string comparison, so a path that differs only in
        /// case or separators is left as is.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            if (this.File == from)
            {
                this.File = to;
            }
        }

        /// <summary>
        /// File is added only when TryParseFromPath succeeds for it.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            if (TimelineResource.TryParseFromPath(File, TimelineResourceType.Other, out var resource))
            {
                yield return resource;
            }
        }
    }
}
