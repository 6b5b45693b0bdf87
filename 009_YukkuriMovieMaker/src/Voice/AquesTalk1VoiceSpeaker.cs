/*
 * Two voice speakers turn text into an audio file at filePath by sending a request over a client
 * stream from Win32Client and reading back one status string. Before sending, each checks that its
 * engine DLL exists under the user resource directory and sanitizes the text. AquesTalk1 keeps a
 * V1.7 DLL under AquesTalk\<id> and a V2.0 DLL under AquesTalk\aq1v2\<id>, and switches to
 * whichever is installed if the requested one is missing. It can also validate a license key
 * against the aq1v2\f1 DLL. The closing attribute binds a property's visibility to the item's
 * character speaker through a converter.
 */
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Windows.Data;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Win32;

namespace YukkuriMovieMaker.Voice
{
    internal partial class AquesTalk1VoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        public string SpeakerName { get; }
        /// <summary>
        /// Built per instance because its candidate DLL paths depend on the speaker ID.
        /// </summary>
        readonly AquesTalkResource resource;
        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }
        // The AquesTalk1 v2 developer key is not part of this source; an empty key leaves the engine in its unlicensed mode.
        static readonly string devKey = string.Empty;
        /// <summary>
        /// dllDir1 holds the V1.7 DLLs and dllDir2 the V2.0 DLLs, each in a subfolder named by
        /// speaker ID.
        /// </summary>
        static readonly string dllDir1 = Path.Combine(Commons.AppDirectories.UserResourceDirectory, "AquesTalk");
        static readonly string dllDir2 = Path.Combine(Commons.AppDirectories.UserResourceDirectory, "AquesTalk", "aq1v2");

        public AquesTalk1VoiceSpeaker(string name, string id)
        {
            // The version-fixed setting is passed as a lambda so the resource reads its current
            // value when it needs it. The first list holds ID-specific paths, with the aq1v2 path
            // first, and the second holds the f1 paths.
            resource = new AquesTalkResource("AquesTalk1",
                () => YukkuriMovieMaker.Plugin.SettingsBase<AqSettings>.Default.IsAquesTalk1VersionFixed,
                [
                    Path.Combine("aq1v2", id, "AquesTalk.dll"),
                    Path.Combine(id, "AquesTalk.dll")
                ],
                [
                    Path.Combine("aq1v2", "f1", "AquesTalk.dll"),
                    Path.Combine("f1", "AquesTalk.dll")
                ]);
            SpeakerName = name;
            ID = id;
        }

        private static IEnumerable<string> GetDllDirectories()
        {
            return [dllDir1, dllDir2];
        }

        #region IVoiceSpeaker 実装

        public string EngineName => "AquesTalk1";

        public string API => "AquesTalk";

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Yukkuri;

        public IVoiceLicense License => null;

        public IVoiceResource Resource => resource;

        public IVoiceParameter CreateVoiceParameter()
        {
            return new AquesTalk1VoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        /// <summary>
        /// A generic VoiceParameter becomes an AquesTalk1VoiceParameter, an existing
        /// AquesTalk1VoiceParameter is kept, and anything else, including null, falls through to
        /// defaults.
        /// </summary>
        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            return currentParameter switch
            {
                VoiceParameter voiceParameter => new AquesTalk1VoiceParameter(voiceParameter),
                AquesTalk1VoiceParameter aquesTalk1Parameter => aquesTalk1Parameter,
                _ => CreateVoiceParameter()
            };
        }

        public async Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            // A parameter of the wrong type yields null rather than an exception.
            if (parameter is not AquesTalk1VoiceParameter param)
            {
                return null;
            }

            // Null or foreign pronounce objects are replaced, and synthesis doesn't otherwise
            // change the returned pronounce.
            if (pronounce is not AquesTalkVoicePronounce)
            {
                pronounce = new AquesTalkVoicePronounce();
            }

            var engineVersion = param.EngineVersion;

            // Example: EngineVersion is V2_0 but only AquesTalk\<id>\AquesTalk.dll exists, so the
            // version becomes V1_7 and dllDir1 is used. If neither DLL exists, the requested
            // version stays and the existence check below throws.
            if (engineVersion == AquesTalk1EngineVersion.V1_7 && !IsV1_7Installed)
            {
                engineVersion = AquesTalk1EngineVersion.V2_0;
            }
            else if (engineVersion == AquesTalk1EngineVersion.V2_0 && !IsV2_0Installed)
            {
                engineVersion = AquesTalk1EngineVersion.V1_7;
            }

            // V1.7 は非 aq1v2、V2.0 は aq1v2 から AquesTalk.dll を解決する
            string dllDir = engineVersion == AquesTalk1EngineVersion.V1_7 ? dllDir1 : dllDir2;
            string dll = Path.Combine(dllDir, ID, "AquesTalk.dll");

            if (!File.Exists(dll))
            {
                throw new FileNotFoundException(Texts.AquesTalk1NotFoundMessage);
            }

            // V2 → V1 互換: V2 音素を含む場合は V1.7 で通じる等価表現へ変換
            if (engineVersion == AquesTalk1EngineVersion.V1_7)
            {
                // Only V1.7 needs the V2-to-V1 phoneme rewrite, while Sanitize runs for both
                // versions afterwards.
                text = AquesTalkHatsuonSanitizer.SanitizeV2ToV1Phoneme(text);
            }

            text = AquesTalkHatsuonSanitizer.Sanitize(text);

            // Task.Run keeps the blocking stream I/O off the caller's thread.
            await Task.Run(() =>
            {
                using var pipe = Win32Client.Client.CreateClientStream();
                // leaveOpen keeps the stream usable after the writer is disposed, and disposing it
                // before reading flushes the request. Each Write(string) sends a length prefix
                // plus UTF-16 bytes. The field order must match the reader: tag, DLL path, the dev
                // key and user license for V2.0 only (a null license becomes empty), output path,
                // text, speed.
                using (var bw = new BinaryWriter(pipe, Encoding.Unicode, true))
                {
                    bw.Write(engineVersion == AquesTalk1EngineVersion.V1_7 ? "at1" : "at1v2");
                    bw.Write(dll);
                    if (engineVersion == AquesTalk1EngineVersion.V2_0)
                    {
                        bw.Write(devKey);
                        bw.Write(YukkuriMovieMaker.Plugin.SettingsBase<AqSettings>.Default.Aq1UserLicense ?? string.Empty);
                    }
                    bw.Write(filePath);
                    bw.Write(text);
                    bw.Write(param.Speed);
                }
                using var br = new BinaryReader(pipe, Encoding.Unicode, true);
                // Any reply other than exactly "success" is taken as the error text and wrapped in
                // the failure message.
                var result = br.ReadString();
                if (result != "success")
                {
                    throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
                }
            });

            return pronounce;
        }

        #endregion

        /// <summary>
        /// Validation always uses the f1 DLL under aq1v2, whatever the speaker ID.
        /// </summary>
        private static string ValidationDllPath => Path.Combine(dllDir2, "f1", "AquesTalk.dll");

        /// <summary>
        /// 検証用ファイル(f1)が配置済みかどうか
        /// </summary>
        public static bool CanValidate => File.Exists(ValidationDllPath);

        /// <summary>
        /// ライセンスキーの妥当性を判定する
        /// </summary>
        public static bool ValidateLicenseKey(string? key)
        {
            string f1 = ValidationDllPath;

            if (string.IsNullOrEmpty(f1)) throw new FileNotFoundException(YukkuriMovieMaker.Resources.Localization.Texts.AquesTalk1NotFoundMessage);

            // No existence check happens here, so CanValidate is the way to know the f1 DLL is in
            // place. The request is the tag "at1v2chk", the DLL path and the key (null sent as
            // empty), and the method returns true only for a "success" reply.
            using var pipe = Win32Client.Client.CreateClientStream();
            using (var bw = new BinaryWriter(pipe, Encoding.Unicode, true))
            {
                bw.Write("at1v2chk");
                bw.Write(f1);
                bw.Write(key ?? string.Empty);
            }
            using var br = new BinaryReader(pipe, Encoding.Unicode, true);
            var result = br.ReadString();
            return result == "success";
        }

        /// <summary>
        /// バージョン切り替え（1.7 / 2.0）が可能かどうか
        /// </summary>
        public bool IsMultiVersionInstalled => GetDllDirectories()
            .Select(x => Path.Combine(x, ID, "AquesTalk.dll"))
            .Where(File.Exists)
            .Skip(1) // 2つ以上のディレクトリにDLLがあるか
            .Any();

        /// <summary>
        /// These two checks drive the version fallback in CreateVoiceAsync.
        /// </summary>
        public bool IsV1_7Installed => File.Exists(Path.Combine(dllDir1, ID, "AquesTalk.dll"));

        public bool IsV2_0Installed => File.Exists(Path.Combine(dllDir2, ID, "AquesTalk.dll"));
    }
    internal partial class AquesTalk2VoiceSpeaker : IVoiceSpeaker
    {
        /// <summary>
        /// The ID names a phont file and also serves as the speaker name.
        /// </summary>
        public string ID { get; }
        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// All AquesTalk2 speakers share one DLL in aq2, and the voice differs only by the phont
        /// file.
        /// </summary>
        static readonly string dllDir = Path.Combine(Commons.AppDirectories.UserResourceDirectory, "AquesTalk", "aq2");

        public AquesTalk2VoiceSpeaker(string id)
        {
            ID = id;
        }

        #region IVoiceSpeaker 実装

        public string EngineName => "AquesTalk2";

        public string SpeakerName => ID;

        public string API => "AquesTalk2";

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Yukkuri;

        public IVoiceLicense License => null;

        public IVoiceResource Resource => resource;

        public IVoiceParameter CreateVoiceParameter()
        {
            return new VoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // Only a plain VoiceParameter is kept, and null or any other type is replaced with
            // defaults.
            if (currentParameter is VoiceParameter)
            {
                return currentParameter;
            }
            else
            {
                return CreateVoiceParameter();
            }
        }

        /// <summary>
        /// Static and shared by every AquesTalk2 speaker, since its single DLL path doesn't depend
        /// on ID.
        /// </summary>
        private static readonly IVoiceResource resource = new AquesTalkResource("AquesTalk2",
            () => YukkuriMovieMaker.Plugin.SettingsBase<AqSettings>.Default.IsAquesTalk2VersionFixed,
            [Path.Combine("aq2", "AquesTalk2.dll")],
            null);
        public async Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not VoiceParameter param)
            {
                return null;
            }

            if (pronounce is not AquesTalkVoicePronounce)
            {
                pronounce = new AquesTalkVoicePronounce();
            }

            // Example: ID "f1" resolves to aq2\AquesTalk2.dll and aq2\phont\f1.phont. The DLL is
            // checked first, so a missing engine reports that message rather than the phont one.
            var dll = Path.Combine(dllDir, "AquesTalk2.dll");
            var phont = Path.Combine(dllDir, "phont", ID + ".phont");

            if (!File.Exists(dll))
            {
                throw new FileNotFoundException(Texts.AquesTalk2NotFoundMessage);
            }
            if (!File.Exists(phont))
            {
                throw new FileNotFoundException(string.Format(Texts.AquesTalk2PhontNotFound, ID));
            }

            // V2 → V1 互換: V2 音素を V1 で通じる等価表現へ変換してから送る
            text = AquesTalkHatsuonSanitizer.SanitizeV2ToV1Phoneme(text);
            // Unlike AquesTalk1, the V2-to-V1 rewrite runs unconditionally here, before the common
            // sanitizing.
            text = AquesTalkHatsuonSanitizer.Sanitize(text);

            await Task.Run(() =>
            {
                using var pipe = Win32Client.Client.CreateClientStream();
                using (var bw = new BinaryWriter(pipe, Encoding.Unicode, true))
                {
                    // Request order is "at2", DLL path, phont path, output path, text and speed,
                    // with no license fields.
                    bw.Write("at2");
                    bw.Write(dll);
                    bw.Write(phont);
                    bw.Write(filePath);
                    bw.Write(text);
                    bw.Write(param.Speed);
                }
                using var br = new BinaryReader(pipe, Encoding.Unicode, true);
                var result = br.ReadString();
                if (result != "success")
                {
                    throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
                }
            });

            return pronounce;
        }

        #endregion
    }
    /// <summary>
    /// DLL切り替えが可能なAquesTalk1ボイスアイテムでのみ
    /// エンジンバージョン行を表示する条件付き属性。
    /// アイテムの音声がAquesTalk1でない場合はバージョン行を非表示にする。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    internal class ShowAquesTalk1EngineVersionPropertyWhenDllSwitchableAttribute : Attribute, ICustomVisibilityAttribute2, ICustomVisibilityAttribute
    {
        /// <summary>
        /// With one argument, the owner is also treated as the item whose speaker is bound.
        /// </summary>
        public System.Windows.Data.Binding GetBinding(object propertyOwner) => GetBinding(propertyOwner, propertyOwner);
        /// <summary>
        /// A VoiceItem binds Character.Voice.Speaker and a Character binds Voice.Speaker. Any other
        /// item gets an empty path, which in WPF binds to the source object itself, so the
        /// converter receives the item.
        /// </summary>
        public System.Windows.Data.Binding GetBinding(object item, object propertyOwner)
        {
            // 親オブジェクト（アイテム）からバインディングを取得
            string path = item switch
            {
                VoiceItem => nameof(VoiceItem.Character) + "." + nameof(Character.Voice) + "." + nameof(Character.Voice.Speaker),
                Character => nameof(Character.Voice) + "." + nameof(Character.Voice.Speaker),
                _ => string.Empty
            };
            // The converter maps the bound value to visibility, so the binding's Source must be
            // the same item the path was chosen for.
            return new Binding(path)
            {
                Source = item,
                Converter = new AquesTalk1VoiceSpeakerToEngineVersionVisibilityConverter()
            };
        }
    }

}
