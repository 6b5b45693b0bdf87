/*
 * Supplies the license terms and the speech parameters for the AIVOICE voice. AIVOICEVoiceLicense
 * reads and writes the agreement flag in AIVOICESettings, records the time when agreement is
 * given, and reports the license as valid without any check. AIVOICEVoiceParameter holds preset,
 * speed, pitch, pitch range and pause values, storing each through Set. It relays its nested
 * style's property changes as "Style." changes, so listeners on the parameter see them.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using System;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Resources.Localization;
using System.ComponentModel;
using YukkuriMovieMaker.Settings;
using System.Threading.Tasks;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Agreement state lives in the settings rather than in this object, so every instance reads
    /// and writes the same flag.
    /// </summary>
    class AIVOICEVoiceLicense : IVoiceLicense
    {
        public VoiceLicenseDisplayLocation SummaryLocation => VoiceLicenseDisplayLocation.Both;

        public string? Summary => null;

        public bool IsTermsAgreed
        {
            get => SettingsBase<AIVOICESettings>.Default.IsTermsAgreed;
            set
            {
                SettingsBase<AIVOICESettings>.Default.IsTermsAgreed = value;
                // Only agreeing records the time, taken from the local clock; clearing the flag
                // leaves the last agreement time in place.
                if(value)
                    SettingsBase<AIVOICESettings>.Default.TermsAgreedDate = DateTime.Now;
            }
        }
        /// <summary>
        /// The whole terms text is one literal with CRLF line breaks, returned unchanged every
        /// time.
        /// </summary>
        public string Terms => "第１条（目的）\r\n本A.I.VOICE Editor API利用規約（以下「本規約」といいます）は、株式会社エーアイ（以下「当社」といいます）が提供する「A.I.VOICE」シリーズ製品（以下「A.I.VOICE製品」といいます）の拡張機能として提供されるA.I.VOICE Editor API機能（以下「本API」といいます）をお客様が使用する条件を定めるものです。\r\n第２条（契約の成立）\r\n１．お客様は、あらかじめA.I.VOICE製品の正当なライセンスを有した上で、A.I.VOICE製品のエンドユーザー使用許諾契約書（以下「A.I.VOICE製品EULA」といいます）に加えて本規約の内容に同意した上で、本APIを利用するものとします。\r\n２．本APIの利用を開始した時点で、お客様が本規約に同意したものとみなされ、お客様と当社との間で本規約を内容とする利用契約が成立します。\r\n３．本APIを法人が利用する場合には、ご利用条件等について個別にご確認の上、別途契約が必要となりますので、別途お問合せください。\r\n４．本APIを個人が商用に利用する場合には、別途お問合せください。\r\n第３条（禁止事項）\r\nお客様は、次に掲げる行為をしてはならないものとします。\r\n（１）本APIを、本規約又はA.I.VOICE製品EULAに違反する利用形態で利用し、又は第三者に利用をさせること（利用方法の公開を含む）\r\n（２）複数人が同時に使用又は共有可能なコンピュータ上で本APIを使用すること、及び、本APIをサーバー利用（複数人が同時に接続し利用することが可能な状態）すること(Discord サーバー上のテキストチャンネルの投稿を Discord Bot を介して ボイスチャンネルで読み上げる用途を除く)\r\n（３）その他、当社が不適切であると合理的に判断する行為\r\n第４条（本規約の変更）\r\n当社は、法令等を遵守するために必要なとき、お客様の一般の利益に適合するとき、当社が合理的に必要と考えるときには、本規約を変更する旨及び変更後の内容並びにその変更の効力発生時期を、お客様への通知、インターネットの利用その他の適切な方法により周知することによって、本規約の内容を変更することができるものとします。\r\n2022年2月22日　規約制定\r\n2023年3月15日　改訂";

        public string TermsURL => "https://aivoice.jp/manual/editor/api.html#termsandconditions";

        public ValueTask<bool> ValidateLicenseAsync()
        {
            // Completes synchronously with true; no license is checked.
            return ValueTask.FromResult(true);
        }
    }
    /// <summary>
    /// Each property stores through Set, whose bool result the Style setter relies on to know
    /// whether the value changed.
    /// </summary>
    class AIVOICEVoiceParameter : UndoRedoable, IVoiceParameter
    {
        /// <summary>
        /// Field defaults match each property's DefaultValue: speed, pitch and pitch range are
        /// percentages starting at 100, and the pauses are milliseconds.
        /// </summary>
        string preset = string.Empty;
        double speed = 100.0;
        double pitch = 100.0;
        double pitchRange = 100.0;
        int middlePause = 150;
        int longPause = 370;
        int sentencePause = 800;

        [Display(Name = nameof(Texts.AIVOICEVoiceParameterPresetName), Description = nameof(Texts.AIVOICEVoiceParameterPresetDesc), Order = 1, ResourceType = typeof(Texts))]
        [AIVOICEPresetComboBox]
        public string Preset
        {
            get => preset;
            set => Set(ref preset, value);
        }

        /// <summary>
        /// Range and the slider share the same bounds, 50 to 400, and F0 shows the value with no
        /// decimals.
        /// </summary>
        [Display(Name = nameof(Texts.AIVOICEVoiceParameterSpeedName), Description = nameof(Texts.AIVOICEVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(50, 400)]
        [DefaultValue(100.0)]
        [TextBoxSlider("F0", "%", 50, 400, Delay = -1)]
        public double Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        [Display(Name = nameof(Texts.AIVOICEVoiceParameterPitchName), Description = nameof(Texts.AIVOICEVoiceParameterPitchDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(50, 200)]
        [DefaultValue(100.0)]
        [TextBoxSlider("F0", "%", 50, 200, Delay = -1)]
        public double Pitch
        {
            get => pitch;
            set => Set(ref pitch, value);
        }
        /// <summary>
        /// Pitch range is the only percentage that may go down to 0.
        /// </summary>
        [Display(Name = nameof(Texts.AIVOICEVoiceParameterPitchRangeName), Description = nameof(Texts.AIVOICEVoiceParameterPitchRangeDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 200)]
        [DefaultValue(100.0)]
        [TextBoxSlider("F0", "%", 0, 200, Delay = -1)]
        public double PitchRange
        {
            get => pitchRange;
            set => Set(ref pitchRange, value);
        }

        /// <summary>
        /// Pauses are whole milliseconds, and each keeps the same bounds in Range and in its
        /// slider.
        /// </summary>
        [Display(Name = nameof(Texts.AIVOICEVoiceParameterMiddlePauseName), Description = nameof(Texts.AIVOICEVoiceParameterMiddlePauseDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(80, 500)]
        [DefaultValue(150.0)]
        [TextBoxSlider("F0", "MilliSecUnit", 80, 500, Delay = -1, ResourceType = typeof(Texts))]
        public int MiddlePause
        {
            get => middlePause;
            set => Set(ref middlePause, value);
        }
        [Display(Name = nameof(Texts.AIVOICEVoiceParameterLongPauseName), Description = nameof(Texts.AIVOICEVoiceParameterLongPauseDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(80, 2000)]
        [DefaultValue(370.0)]
        [TextBoxSlider("F0", "MilliSecUnit", 80, 2000, Delay = -1, ResourceType = typeof(Texts))]
        public int LongPause
        {
            get => longPause;
            set => Set(ref longPause, value);
        }

        /// <summary>
        /// The sentence pause alone may be 0, up to 10000.
        /// </summary>
        [Display(Name = nameof(Texts.AIVOICEVoiceParameterSentencePauseName), Description = nameof(Texts.AIVOICEVoiceParameterSentencePauseDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 10000)]
        [DefaultValue(800.0)]
        [TextBoxSlider("F0", "MilliSecUnit", 0, 10000, Delay = -1, ResourceType = typeof(Texts))]
        public int SentencePause
        {
            get => sentencePause;
            set => Set(ref sentencePause, value);
        }

        IAIVOICEVoiceStyleParameter? style = null;
        [Display(AutoGenerateField = true, Order = 1, ResourceType = typeof(Texts))]
        public IAIVOICEVoiceStyleParameter? Style
        {
            get => style;
            set
            {
                // The old instance is captured before Set replaces the field, so its handler can
                // be removed afterwards.
                var oldStyle = style;
                // Handlers move only when Set reports a change, so assigning the same style again
                // adds no second subscription; either the old or the new style may be null.
                if (Set(ref style, value))
                {
                    if (oldStyle is not null)
                    {
                        oldStyle.PropertyChanged -= Style_PropertyChanged;
                    }
                    if (style is not null)
                    {
                        style.PropertyChanged += Style_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Rebroadcasts a nested change with a prefix: a change to style property X is raised here
        /// as "Style.X".
        /// </summary>
        private void Style_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Style." + e.PropertyName);
        }

        /// <summary>
        /// Announces Style as changed without replacing it, for when the style's content changed as
        /// a whole.
        /// </summary>
        public void RaiseStyleChangedEvent()
        {
            OnPropertyChanged(nameof(Style));
        }
    }

}
