/*
 * Holds the settings for one voice service: a list of speakers, an access key and a secret key,
 * and whether and when the user agreed to the terms. The class plugs into the shared settings
 * system by overriding its category, display name and view members, and each setter goes through
 * the base class's Set. Initialize fills the speaker list with a fixed set of built-in speakers.
 * It adds each one only when no speaker with that ID is already in the list, so entries already
 * present are left untouched.
 */
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings.Sharing.CoeFont;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    public class CoeFontSettings : SettingsBase<CoeFontSettings>
    {
        /// <summary>
        /// Has only a getter, so the list is filled in place by Initialize rather than replaced,
        /// and bindings to it see added speakers through collection change events.
        /// </summary>
        public ObservableCollection<CoeFontSpeaker> Speakers { get; } = new();

        string accessKey = "";
        public string AccessKey { get => accessKey; set => Set(ref accessKey, value); }
        string secretKey = "";
        public string SecretKey { get => secretKey; set => Set(ref secretKey, value); }

        bool isTermsAgreed = false;
        public bool IsTermsAgreed { get => isTermsAgreed; set => Set(ref isTermsAgreed, value); }
        /// <summary>
        /// Stays at DateTime.MinValue until a value is assigned, which is how the settings show
        /// that no agreement date has been recorded.
        /// </summary>
        DateTime termsAgreeDate = DateTime.MinValue;
        public DateTime TermsAgreeDate { get => termsAgreeDate; set => Set(ref termsAgreeDate, value); }
        public override SettingsCategory Category => SettingsCategory.Voice;

        public override string Name => Texts.CoeFontSettingsName;

        public override bool HasSettingView => true;

        /// <summary>
        /// Builds a new view on every read, so two reads return two separate instances.
        /// </summary>
        public override object SettingView => new CoeFontSettingsView();

        /// <summary>
        /// Each block checks by ID and appends any missing speaker to the end of the list, in the
        /// order written here, so built-in speakers come after any already in the list.
        /// </summary>
        public override void Initialize()
        {
            if(!Speakers.Any(x=>x.ID=="46a81787-af54-4a91-8c5b-3b597066294e"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name=Texts.AllialName,
                    Style=Texts.CoeFontNormalStyle,
                    IdOrUrl="46a81787-af54-4a91-8c5b-3b597066294e"
                });
            }
            // Both entries share the same name, so the second normal style is told apart by the
            // normal style text with "2" appended.
            if (!Speakers.Any(x => x.ID == "cbe4e152-40a5-4c0d-91cd-2fc27d60e6bd"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.AllialName,
                    Style = Texts.CoeFontNormalStyle+"2",
                    IdOrUrl = "cbe4e152-40a5-4c0d-91cd-2fc27d60e6bd"
                });
            }
            if (!Speakers.Any(x => x.ID == "432f4a8f-f95e-4536-ae36-70417af539c3"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.AllialName,
                    Style = Texts.CoeFontHappyStyle,
                    IdOrUrl = "432f4a8f-f95e-4536-ae36-70417af539c3"
                });
            }
            if (!Speakers.Any(x => x.ID == "76c0536c-4ace-428b-a148-0a2ded355e34"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.AllialName,
                    Style = Texts.CoeFontAngryStyle,
                    IdOrUrl = "76c0536c-4ace-428b-a148-0a2ded355e34"
                });
            }
            if (!Speakers.Any(x => x.ID == "9c32c6b9-f169-435e-8f62-3b1fa89f1ce0"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.AllialName,
                    Style = Texts.CoeFontSadStyle,
                    IdOrUrl = "9c32c6b9-f169-435e-8f62-3b1fa89f1ce0"
                });
            }
            if (!Speakers.Any(x => x.ID == "15eae1c8-d421-43ee-816f-7ba00b0499ef"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.AllialName,
                    Style = Texts.CoeFontJoyStyle,
                    IdOrUrl = "15eae1c8-d421-43ee-816f-7ba00b0499ef"
                });
            }
            // From here the entries use a second speaker name, repeating the normal style and its
            // "2" variant.
            if (!Speakers.Any(x => x.ID == "c28adf78-d67d-4588-a9a5-970a76ca6b07"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.MillialName,
                    Style = Texts.CoeFontNormalStyle,
                    IdOrUrl = "c28adf78-d67d-4588-a9a5-970a76ca6b07"
                });
            }
            if (!Speakers.Any(x => x.ID == "6603f050-495d-4045-8b5b-21a94dccff32"))
            {
                Speakers.Add(new CoeFontSpeaker()
                {
                    Name = Texts.MillialName,
                    Style = Texts.CoeFontNormalStyle+"2",
                    IdOrUrl = "6603f050-495d-4045-8b5b-21a94dccff32"
                });
            }
        }
    }
}
