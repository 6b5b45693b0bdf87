/*
 * Keeps three persisted font lists in step with the fonts DirectWrite reports on this machine:
 * system fonts, fonts the user added, and fonts that are referenced but absent. Initialize repairs
 * null lists, calls ReloadSystemFonts, and then moves every system entry still marked as not
 * existing into the missing list. ReloadSystemFonts first tries to bring the Windows FontCache
 * service up. It then enumerates the system font set and merges each result into the current lists
 * by FontName, carrying group, favourite, enabled flag and Exo name over from a stale entry.
 * Property reads go through small Try helpers that turn absent properties and DirectWrite errors
 * into a false result.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Globalization;
using Newtonsoft.Json;
using SharpGen.Runtime;
using System.ServiceProcess;
using Vortice.DirectWrite;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using FontStretch = Vortice.DirectWrite.FontStretch;
using FontStyle = Vortice.DirectWrite.FontStyle;
using FontWeight = Vortice.DirectWrite.FontWeight;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// フォントに関する設定を保持するクラス
    /// </summary>
    public class FontSettings : SettingsBase<FontSettings>
    {
        /// <summary>
        /// システムフォント一覧
        /// </summary>
        private ImmutableList<Font> systemFonts = ImmutableList.Create<Font>();
        public ImmutableList<Font> SystemFonts
        {
            get => systemFonts;
            set => Set(ref systemFonts, value);
        }

        /// <summary>
        /// ユーザー独自に追加したフォント一覧
        /// </summary>
        private ObservableCollection<Font> customFonts = [];
        public ObservableCollection<Font> CustomFonts
        {
            get => customFonts;
            set => Set(ref customFonts, value);
        }

        /// <summary>
        /// プロジェクトで使用されているが、存在ないフォント一覧
        /// </summary>
        private ImmutableList<Font> missingFonts = ImmutableList.Create<Font>();
        public ImmutableList<Font> MissingFonts
        {
            get => missingFonts;
            set => Set(ref missingFonts, value);
        }

        /// <summary>
        /// WindowsのFontCacheサービスが無効化されていて、システムフォント一覧を取得できない場合はtrueになる。
        /// </summary>
        [JsonIgnore]
        public bool IsFontCacheServiceDisabled { get; private set; } = false;

        /// <summary>
        /// The null guards cover lists that a deserialized file left null. The move step afterwards
        /// relies on ReloadSystemFonts having already replaced every stale entry that matches an
        /// installed font.
        /// </summary>
        public override void Initialize()
        {
            SystemFonts ??= ImmutableList.Create<Font>();
            CustomFonts ??= [];
            MissingFonts ??= ImmutableList.Create<Font>();

            ReloadSystemFonts();

            //　システムフォントだった物がリストから消えた場合（アンインストールされたフォント）、存在しないフォントに移動させる。
            //　これを行わないとユーザーが見られないバグに見えて不安なので。
            var removedUserFonts = SystemFonts.Where(x => !x.IsExist).ToList();
            // Freshly enumerated fonts are created with IsExist true, so a system entry that is
            // still false matched no installed font. Using builders lets every move happen first,
            // and each list is then published once.
            var systemFontsBuilder = SystemFonts.ToBuilder();
            var missingFontsBuilder = MissingFonts.ToBuilder();
            foreach (var f in removedUserFonts)
            {
                systemFontsBuilder.Remove(f);
                missingFontsBuilder.Add(f);
            }
            SystemFonts = systemFontsBuilder.ToImmutable();
            MissingFonts = missingFontsBuilder.ToImmutable();
        }

        /// <summary>
        /// WindowsのFontCacheサービスを起動する
        /// </summary>
        private void LaunchWindowsFontCacheService()
        {
            // WindowsのFontCacheサービスを起動する
            // FontCacheサービスが停止していて、システムフォント一覧が取得できない場合があるとのこと。
            try
            {
                // A disabled service cannot be started, so this branch only raises the flag. The
                // flag is set to true here and nowhere in this class is it set back to false.
                using var controller = new ServiceController("FontCache");

                if (controller.StartType == ServiceStartMode.Disabled)
                {
                    IsFontCacheServiceDisabled = true;
                    return;
                }

                bool isRunning;
                // StartPending and ContinuePending only need waiting. Every other state falls
                // through to the checks below, and Running, StopPending and PausePending lead to
                // no action.
                switch (controller.Status)
                {
                    case ServiceControllerStatus.StartPending:
                    case ServiceControllerStatus.ContinuePending:
                        isRunning = true;
                        break;
                    default:
                        isRunning = false;
                        break;
                }

                if (isRunning)
                {
                    // Every wait is capped at 10 seconds. WaitForStatus throws on timeout, and the
                    // catch below logs that like any other failure.
                    controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
                else if (controller.Status == ServiceControllerStatus.Paused && controller.CanPauseAndContinue)
                {
                    // Continue is attempted only when the service reports that it supports pause
                    // and continue. A paused service without that ability is left paused.
                    controller.Continue();
                    controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
                else if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    // If starting the service is refused, for example for lack of rights, the
                    // exception is logged and enumeration still goes ahead with the service
                    // stopped.
                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
            }
            catch (Exception e)
            {
                Log.Default.Write("FontCacheServiceの起動に失敗しました。", e);
            }
        }

        /// <summary>
        /// システムフォント一覧を再読み込みする
        /// </summary>
        public void ReloadSystemFonts()
        {
            // Runs on every reload. A failure in it is only logged, so enumeration always follows.
            LaunchWindowsFontCacheService();

            var systemFontsFromFontSet = GetDirectWriteFontsFromFontSet();
            var newSystemFonts = systemFonts.ToBuilder();
            var newMissingFonts = missingFonts.ToBuilder();

            //　存在要確認フォント、既存フォント、欠損フォントから、既存フォントにないものを探して、存在するものを追加し、存在しなければ欠損フォントに分類する。
            foreach (var font in systemFontsFromFontSet)
            {
                // Looks the font up by FontName, in the system list first and then in the missing
                // list. Several faces can share one FontName, for example regular and bold faces
                // that report the same Win32 family name. The first face is added with IsExist
                // true, and each later face finds that entry and is skipped, so each name yields a
                // single entry.
                var existringFont =
                    newSystemFonts.FirstOrDefault(f => f.FontName == font.FontName) ??
                    newMissingFonts.FirstOrDefault(f => f.FontName == font.FontName);

                // An entry that already exists is kept with its metadata. Only a new name, or a
                // stale entry with IsExist false, is replaced by the fresh font.
                if (existringFont is null || !existringFont.IsExist)
                {
                    if (existringFont is not null)
                    {
                        font.GroupName = existringFont.GroupName;
                        font.IsFavorite = existringFont.IsFavorite;
                        font.IsEnabled = existringFont.IsEnabled;
                        //ExoFontNameが空の変な値になっていることがあるので、Nullではなく空文字の場合はFontNameにしておく。
                        if (!string.IsNullOrWhiteSpace(existringFont.ExoFontName))
                        {
                            font.ExoFontName = existringFont.ExoFontName;
                        }

                        // Remove on a builder that does not hold the entry just returns false, so
                        // removing from both builders is harmless. The refreshed font is then
                        // appended to the system list.
                        newSystemFonts.Remove(existringFont);
                        newMissingFonts.Remove(existringFont);
                        newSystemFonts.Add(font);
                    }
                    else
                    {
                        newSystemFonts.Add(font);
                    }
                }
            }

            // Saved entries that no enumerated font matched stay where they were; Initialize later
            // moves the ones left in the system list.
            SystemFonts = newSystemFonts.ToImmutable();
            MissingFonts = newMissingFonts.ToImmutable();
        }

        /// <summary>
        /// DirectWriteのFontSetからシステムフォント一覧を取得する
        /// </summary>
        /// <returns></returns>
        internal static List<Font> GetDirectWriteFontsFromFontSet()
        {
            // Each face is read on its own. A face missing any of the five required properties is
            // skipped, and an exception for one face is swallowed so that the remaining faces are
            // still read.
            List<Font> fonts = [];
            using var factory = DWrite.DWriteCreateFactory<IDWriteFactory6>();
            // Passing false leaves downloadable fonts out of the set.
            using var fontSet = factory.GetSystemFontSet(false);
            var fontCount = fontSet.FontCount;
            for (int fontIndex = 0; fontIndex < fontCount; fontIndex++)
            {
                try
                {
                    if (!TryGetPropertyString(fontSet, fontIndex, FontPropertyId.FamilyName, out var familyName)) continue;
                    if (!TryGetPropertyString(fontSet, fontIndex, FontPropertyId.FaceName, out var faceName)) continue;
                    if (!TryGetPropertyInt(fontSet, fontIndex, FontPropertyId.Weight, out var weight)) continue;
                    if (!TryGetPropertyInt(fontSet, fontIndex, FontPropertyId.Stretch, out var stretch)) continue;
                    if (!TryGetPropertyInt(fontSet, fontIndex, FontPropertyId.Style, out var style)) continue;
                    // Exo側のFamilyをCanonical名から導いているため、ここでのフォールバックは「Win32FamilyNameもなかった場合、FamilyNameとFaceName結合した値を入れる」で後で解釈を行います。
                    // Windows 10でCorporate Logo ITC StdがCopperplateのFamilyであると誤情報が返ってくることがあるので、FamilyNameを優先しない。
                    if (!TryGetPropertyString(fontSet, fontIndex, FontPropertyId.Win32FamilyName, out var exoFontName))
                    {
                        // For family "Foo" and face "Bold" with no Win32 family name, the fallback
                        // is "Foo Bold".
                        exoFontName = familyName + " " + faceName;
                    }

                    // FontName is set to the Exo name, so ReloadSystemFonts keys fonts by the
                    // Win32 family name or its fallback, not by the canonical family. Weight,
                    // stretch and style are cast directly from the parsed integers.
                    fonts.Add(new()
                    {
                        CanonicalFontName = familyName ?? "",
                        CanonicalFontStretch = (FontStretch)stretch,
                        CanonicalFontStyle = (FontStyle)style,
                        CanonicalFontWeight = (FontWeight)weight,
                        ExoFontName = exoFontName ?? "",
                        FontName = exoFontName ?? "",
                        IsExist = true,
                    });
                }
                catch
                {
                }
            }
            return fonts;
        }

        /// <summary>
        /// DirectWriteのFontSetから指定したプロパティの文字列を取得する。
        /// </summary>
        /// <param name="fontSet"></param>
        /// <param name="index"></param>
        /// <param name="propertyId"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool TryGetPropertyString(IDWriteFontSet fontSet, int index, FontPropertyId propertyId, out string? value)
        {
            // The strings object is disposed when the method returns, after its text has been
            // copied into a .NET string.
            fontSet.GetPropertyValues(index, propertyId, out var hasProperty, out var propertyValue);
            using var v = propertyValue;
            if (!hasProperty || v is null)
            {
                value = null;
                return false;
            }
            return TryGetDWriteLocalizedString(v, out value);
        }

        /// <summary>
        /// DirectWriteのFontSetから指定したプロパティの整数を取得する。
        /// </summary>
        /// <param name="fontSet"></param>
        /// <param name="index"></param>
        /// <param name="propertyId"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool TryGetPropertyInt(IDWriteFontSet fontSet, int index, FontPropertyId propertyId, out int value)
        {
            // The out value is set first because the string read can fail and short-circuit the
            // TryParse call. The property text is parsed with the invariant culture, so "700"
            // becomes 700.
            value = 0;
            return TryGetPropertyString(fontSet, index, propertyId, out var s) && int.TryParse(s, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// DirectWriteのLocalizedStringsから現在の言語、それが無い場合は英語(アメリカ)、それも無い場合は最初の文字列を取得する。
        /// </summary>
        /// <param name="localizedStrings"></param>
        /// <param name="localizedText"></param>
        private static bool TryGetDWriteLocalizedString(IDWriteLocalizedStrings localizedStrings, out string? localizedText)
        {
            // 現在使われているカルチャを取得
            try
            {
                // Each tier has its own try block, so an exception in one tier falls through to
                // the next instead of failing the whole lookup.
                if (Texts.CurrentCulture is not null && localizedStrings.FindLocaleName(Texts.CurrentCulture, out var index))
                {
                    localizedText = localizedStrings.GetString(index);
                    return true;
                }
            }
            catch
            {
            }
            try
            {
                if (localizedStrings.FindLocaleName("en-us", out var index))
                {
                    localizedText = localizedStrings.GetString(index);
                    return true;
                }
            }
            catch
            {
            }
            try
            {
                // The last resort takes the first string, whatever its locale. Only if that read
                // also throws does the method return false with a null value.
                localizedText = localizedStrings.GetString(0);
                return true;
            }
            catch
            {
                localizedText = null;
                return false;
            }
        }

        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.FontSettingsName;

        public override bool HasSettingView => true;
        /// <summary>
        /// A new view instance is created each time SettingView is read.
        /// </summary>
        public override object SettingView => new FontSettingView();
    }
}
