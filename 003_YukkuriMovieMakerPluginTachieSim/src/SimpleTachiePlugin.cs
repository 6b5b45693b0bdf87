/*
 * Registers the simple tachie as a plugin. It creates the three parameter kinds and the drawing
 * source, turns timeline items into exo items for script-based export, and writes the companion
 * animation script. Export clones each host-provided exo item onto a sublayer: 0 for group
 * control, 1 for faces, 2 for voices and 3 for drawing. It then appends filters that label the
 * character and call a named effect from the script. CreateScriptFile supplies that script, so the
 * effect names used here must match it.
 */
using System.Reflection;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.SimpleTachie
{
    public class SimpleTachiePlugin : ITachiePlugin
    {
        public string Name => Texts.SimpleTachiePluginName;

        public ITachieCharacterParameter CreateCharacterParameter() => new CharacterParameter();
        public ITachieFaceParameter CreateFaceParameter() => new FaceParameter();
        public ITachieItemParameter CreateItemParameter() => new ItemParameter();

        public ITachieSource CreateTachieSource(IGraphicsDevicesAndContext devices) => new SimpleTachieSource(devices);

        public IEnumerable<ExoItem> CreateExoItems(int FPS, IEnumerable<TachieItemExoDescription> tachieItemDescriptions, IEnumerable<TachieFaceItemExoDescription>? faceItemDescriptions, IEnumerable<TachieVoiceItemExoDescription> voiceDescriptions)
        {
            // Nothing is yielded unless all of these hold: there is a tachie item, its parameter
            // is an ItemParameter, and face descriptions are present and non-empty. The item
            // parameter and the character name come from the first tachie item only.
            if (tachieItemDescriptions.Any())
            {
                var ip = tachieItemDescriptions.First().ItemParameter as ItemParameter;
                if (ip is null || faceItemDescriptions is null) yield break;
                if (!faceItemDescriptions.Any()) yield break;

                var characterName = tachieItemDescriptions.First().CharacterName;
                foreach (var faceItemDesc in faceItemDescriptions)
                {
                    if (faceItemDesc.FaceFilters.Any())
                    {
                        // For each face that has filters, a group-control item is emitted on
                        // sublayer 0. It carries range=3 followed by that face's own filters.
                        var groupInformation = faceItemDesc.ExoItem.GetClone();
                        groupInformation.SubLayer = 0;
                        groupInformation.Filters.AddRange(new string[] { """
                            _name=グループ制御
                            上位グループ制御の影響を受ける=1
                            同じグループのオブジェクトを対象にする=0
                            range=3
                            """ + "\r\n"}.Concat(faceItemDesc.FaceFilters));
                        yield return groupInformation;
                    }

                    var faceFile = (faceItemDesc.FaceParameter as FaceParameter)?.Face;
                    // A missing or empty face falls back to the item's default face.
                    if (string.IsNullOrEmpty(faceFile))
                    {
                        faceFile = ip.DefaultFace;
                    }

                    var faceItem = faceItemDesc.ExoItem.GetClone();
                    faceItem.SubLayer = 1;
                    // Backslashes are doubled so Windows paths survive as quoted strings in the
                    // script's param value. For example, C:\a\b.png becomes C:\\a\\b.png.
                    faceItem.Filters.AddRange(new[] {
                        $$"""
                        _name=テキスト
                        text={{GetStringForExo(characterName + " / 表情")}}
                        """+"\r\n",
                        $$"""
                        _name=アニメーション効果
                        name=設定@シンプル立ち絵
                        param=file="{{faceFile?.Replace("\\","\\\\")}}"
                        """+"\r\n",
                        $$"""
                        _name=標準描画
                        X=0.0
                        Y=0.0
                        Z=0.0
                        拡大率=100.00
                        透明度=100.0
                        回転=0.00
                        blend=0
                        """+"\r\n",
                    });
                    yield return faceItem;
                }

                // Every voice item goes to sublayer 2. It passes its voice file path, escaped the
                // same way, to the lip-sync effect.
                foreach (var voiceItemDesc in voiceDescriptions)
                {
                    var voiceItem = voiceItemDesc.ExoItem.GetClone();
                    voiceItem.SubLayer = 2;
                    voiceItem.Filters.AddRange(new[] {
                        $$"""
                        _name=テキスト
                        text={{GetStringForExo(characterName + " / 口パク")}}
                        """+"\r\n",
                        """
                        _name=アニメーション効果
                        name=口パク@シンプル立ち絵
                        param=
                        """ + $@"file=""{voiceItemDesc?.VoiceFilePath?.Replace("\\", "\\\\")}"";" + "\r\n",
                        $$"""
                        _name=標準描画
                        X=0.0
                        Y=0.0
                        Z=0.0
                        拡大率=100.00
                        透明度=100.0
                        回転=0.00
                        blend=0
                        """+"\r\n",
                    });
                    yield return voiceItem;
                }

                // Every tachie item goes to sublayer 3. It gets its label, then the drawing effect
                // with the hide flag, then its own video filters, and finally its drawing filter,
                // in that order.
                foreach (var tachieItemDesc in tachieItemDescriptions)
                {
                    var tachieItem = tachieItemDesc.ExoItem.GetClone();
                    tachieItem.SubLayer = 3;
                    tachieItem.Filters.AddRange(new string[]{
                        $$"""
                        _name=テキスト
                        text={{GetStringForExo(characterName + " / 描画")}}
                        """+"\r\n",
                        """
                        _name=アニメーション効果
                        name=描画@シンプル立ち絵
                        param=
                        """
                         + $@"isHiddenWhenNoSpeech={(ip.IsHiddenWhenNoSpeech? 1:0 )}" + "\r\n",
                    }.Concat(tachieItemDesc.VideoFilters).Append(tachieItemDesc.DrawingFilter));
                    yield return tachieItem;
                }
            }
        }

        public bool HasScriptFile => true;
        public void CreateScriptFile(string scriptDirectoryPath)
        {
            // Shift_JIS is not built into .NET. Registering the code-pages provider makes
            // GetEncoding("shift_jis") work.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The embedded script is read and written in Shift_JIS, so its text is copied
            // unchanged. An existing file of the same name is overwritten.
            using var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("YukkuriMovieMaker.Plugin.Tachie.SimpleTachie.Resources.@シンプル立ち絵.anm")!;
            using var sr = new StreamReader(s, Encoding.GetEncoding("shift_jis"));
            using var sw = new StreamWriter(Path.Combine(scriptDirectoryPath, "@シンプル立ち絵.anm"), false, Encoding.GetEncoding("shift_jis"));
            var text = sr.ReadToEnd();
            sw.Write(text);
        }

        /// <summary>
        /// Encodes text as a fixed-width hex string. Each UTF-16 unit becomes its two bytes in the
        /// machine's byte order, and the result is padded with "0000" up to 1024 units. On a
        /// little-endian machine, "A" gives "4100" followed by 1023 "0000" blocks, 4096 characters
        /// in all. Text longer than 1024 characters gives a negative repeat count, which throws.
        /// </summary>
        private static string GetStringForExo(string text)
        {
            return string.Concat(text.Select(c =>
            {
                var b = BitConverter.GetBytes(c);
                return $"{b[0]:x2}{b[1]:x2}";
            }).Concat(Enumerable.Repeat("0000", 1024 - text.Length)));
        }
    }
}
