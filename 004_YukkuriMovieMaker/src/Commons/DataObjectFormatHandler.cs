using System.Collections.Specialized;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Reads and writes the clipboard and drag-and-drop data the editor exchanges: files, text and
    /// the editor's own objects as JSON under a per-kind format name.
    /// </summary>
    public class DataObjectFormatHandler
    {
        public enum YMM4JsonKeys
        {
            JsonData,
            ItemArray,
            VideoEffects,
            AudioEffects,
            BezierAnimation,
        }

        public enum DataType
        {
            YMM4Json,
            File,
            Text,
        }

        const string FormatPrefix = "YMM4Json.";

        readonly IDataObject? dataObject;

        protected bool IsClipboard { get; }

        protected DataObjectFormatHandler(IDataObject dataObject, bool isClipboard)
        {
            this.dataObject = dataObject;
            IsClipboard = isClipboard;
        }

        protected static IDataObject GetDataObjectFromClipboard() => SafeClipboard.GetDataObject();

        public static DataObjectFormatHandler FromClipboard() => new(GetDataObjectFromClipboard(), true);

        public static DataObjectFormatHandler FromDataObject(IDataObject dataObject) => new(dataObject, false);

        static string GetFormat(YMM4JsonKeys key) => FormatPrefix + key;

        public static void CopyObjectToClipboardAsYMM4Json<T>(YMM4JsonKeys key, T obj)
        {
            var data = new DataObject();
            data.SetData(GetFormat(key), Json.Json.GetJsonText(obj));
            Clipboard.SetDataObject(data, true);
        }

        public static void CopyBezierAnimation(BezierAnimation animation) => CopyObjectToClipboardAsYMM4Json(YMM4JsonKeys.BezierAnimation, animation);

        public bool HasYMM4Json(YMM4JsonKeys key) => dataObject?.GetDataPresent(GetFormat(key)) ?? false;

        public bool HasAnyYMM4Json() => Enum.GetValues<YMM4JsonKeys>().Any(HasYMM4Json);

        /// <summary>
        /// The flag tells that the data was held as the editor's JSON under this key; the value is
        /// then what that JSON holds.
        /// </summary>
        public (bool, T?) ReadYMM4Json<T>(YMM4JsonKeys key)
        {
            if (!HasYMM4Json(key) || dataObject?.GetData(GetFormat(key)) is not string json)
                return (false, default);
            return (true, Json.Json.LoadFromText<T>(json));
        }

        public bool HasBezierAnimation() => HasYMM4Json(YMM4JsonKeys.BezierAnimation);
        public BezierAnimation? GetBezierAnimation() => ReadYMM4Json<BezierAnimation>(YMM4JsonKeys.BezierAnimation).Item2;

        public bool HasVideoEffects() => HasYMM4Json(YMM4JsonKeys.VideoEffects);
        public IVideoEffect[] GetVideoEffects() => ReadYMM4Json<IVideoEffect[]>(YMM4JsonKeys.VideoEffects).Item2 ?? [];

        public bool HasAudioEffects() => HasYMM4Json(YMM4JsonKeys.AudioEffects);
        public IAudioEffect[] GetAudioEffects() => ReadYMM4Json<IAudioEffect[]>(YMM4JsonKeys.AudioEffects).Item2 ?? [];

        public bool HasFiles() => dataObject?.GetDataPresent(DataFormats.FileDrop) ?? false;

        public IEnumerable<string> GetFiles() => dataObject?.GetData(DataFormats.FileDrop) as string[] ?? [];

        public bool HasText() => dataObject?.GetDataPresent(DataFormats.UnicodeText) ?? false;

        public string? GetText() => dataObject?.GetData(DataFormats.UnicodeText) as string;

        /// <summary>The kinds the data holds, the editor's own JSON first, then files, then text.</summary>
        public IEnumerable<DataType> GetPriorityOrderedContainsFormats()
        {
            if (HasAnyYMM4Json()) yield return DataType.YMM4Json;
            if (HasFiles()) yield return DataType.File;
            if (HasText()) yield return DataType.Text;
        }
    }
}
