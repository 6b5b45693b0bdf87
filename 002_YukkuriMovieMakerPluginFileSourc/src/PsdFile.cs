/*
 * Builds a tree of folders and layers from a parsed PSD file and tracks which items are enabled.
 * Parse walks the layer records with a stack of open folders, creating a PsdFolder for each folder
 * record and a PsdLayer for the rest. Every item derives its name and string ID from its record.
 * The enabled flags can be read or written by ID, either for all items or for layers only, where
 * each folder's flag follows its layers. Image and mask buffers are built lazily on first access
 * and cached until ClearCache.
 */
using PsdParser;
using PsdParser.AdditionalLayerInformations;

namespace YukkuriMovieMaker.Plugin.FileSource.Psd;
/// <summary>
/// フォルダ
/// </summary>
public class PsdFolder : PsdItem
{
    /// <summary>
    /// サブフォルダやレイヤー
    /// </summary>
    public List<PsdItem> Items { get; } = [];

    public PsdFolder(LayerRecordAndImage layerRecordAndImage, int id) : base(layerRecordAndImage, id)
    {
    }

    /// <summary>
    /// Builds the parentless root, named "root", enabled, with ID "i-1" and no layer record.
    /// </summary>
    public PsdFolder() : base("root", -1, true)
    {

    }

    /// <summary>
    /// PSDファイルをパースする
    /// </summary>
    /// <param name="psd"></param>
    /// <returns></returns>
    public static PsdFolder Parse(PsdFile psd)
    {
        var root = new PsdFolder();

        // The last entry is the folder that currently receives items, and the root is always the
        // first entry.
        var stack = new List<PsdFolder>
        {
            root
        };
        // Each record is paired with its index in the record list and then visited in reverse, so
        // a folder record is seen before the divider that closes it. For example, records
        // [divider, A, F] are visited as F(2), A(1), divider(0), which yields root → F → A.
        foreach (var (id, lri) in Enumerable.Range(0, int.MaxValue).Zip(psd.LayerAndMaskInformationSection.LayerInfo.Items).Reverse())
        {
            var type = lri.Record.AdditionalLayerInformations
                .OfType<SectionDividerSetting>()
                .Select(x => x.Type)
                .DefaultIfEmpty()
                .FirstOrDefault();

            if (type is SectionDividerSetting.LsctType.OpenFolder
             or SectionDividerSetting.LsctType.ClosedFolder)
            {
                var node = new PsdFolder(lri, id);
                stack.Last().Items.Add(node);
                stack.Add(node);
            }
            else if (type is SectionDividerSetting.LsctType.BoundingSectionDivider)
            {
                // A divider with no matching open folder is ignored, so the root is never popped.
                if (stack.Count > 1)
                {
                    stack.Remove(stack.Last());
                }
            }
            else
            {
                stack.Last().Items.Add(new PsdLayer(lri, id));
            }
        }

        return root;
    }

    /// <summary>
    /// 有効なアイテムIDを取得する
    /// </summary>
    /// <returns></returns>
    public IEnumerable<string> GetEnableItems()
    {
        return GetEnableItems(this);

        // Yields enabled IDs at every depth, including those inside disabled folders, but never
        // the root's ID.
        static IEnumerable<string> GetEnableItems(PsdFolder folder)
        {
            foreach (var i in folder.Items)
            {
                if (i.IsEnabled)
                    yield return i.Id;

                if (i is PsdFolder f)
                {
                    foreach (var l in GetEnableItems(f))
                    {
                        yield return l;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 有効なアイテムを設定する
    /// </summary>
    /// <param name="ids"></param>
    public void SetEnableItems(IEnumerable<string> ids)
    {
        SetEnableItems(this, ids);

        static void SetEnableItems(PsdFolder folder, IEnumerable<string> ids)
        {
            foreach (var i in folder.Items)
            {
                // The ID sequence is searched once per item, so an item whose ID is absent becomes
                // disabled.
                i.IsEnabled = ids.Contains(i.Id);

                if (i is PsdFolder f)
                {
                    SetEnableItems(f, ids);
                }
            }
        }
    }

    /// <summary>
    /// 有効なレイヤーIDを取得する
    /// </summary>
    /// <returns></returns>
    public IEnumerable<string> GetActiveLayers()
    {
        return GetActiveLayers(this);

        static IEnumerable<string> GetActiveLayers(PsdFolder folder)
        {
            foreach (PsdItem i in folder.Items)
            {
                // A disabled folder hides all of its descendants, and folders themselves are never
                // yielded.
                if (i is PsdFolder { IsEnabled: true } f)
                {
                    foreach (var l in GetActiveLayers(f))
                    {
                        yield return l;
                    }
                }
                else if (i is PsdLayer { IsEnabled: true } l)
                {
                    yield return l.Id;
                }
            }
        }
    }

    /// <summary>
    /// 有効なレイヤーを設定する
    /// </summary>
    /// <param name="activeLayers"></param>
    public void SetActiveLayers(IEnumerable<string> activeLayers)
    {
        SetActiveFolder(this, activeLayers);

        // A folder is enabled exactly when at least one layer below it is listed. An empty folder
        // is therefore disabled. For example, listing only a layer in F/G enables G, F and the
        // root.
        static bool SetActiveFolder(PsdFolder folder, IEnumerable<string> activeLayers)
        {
            bool any = false;
            foreach (var i in folder.Items)
            {
                if (i is PsdFolder f)
                {
                    any |= SetActiveFolder(f, activeLayers);
                }
                else if (i is PsdLayer l)
                {
                    l.IsEnabled = activeLayers.Contains(l.Id);
                    any |= l.IsEnabled;
                }
            }
            folder.IsEnabled = any;
            return folder.IsEnabled;
        }
    }

    /// <summary>
    /// 記録されたパス（ルートからの名前を "/" でつないだもの）でアイテムを探し、見つからなければIDで探す
    /// </summary>
    public PsdItem? ResolveItem(string id, string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            PsdItem? current = this;
            // Each step takes the first child whose name matches. A missing name, or a step past a
            // layer, sets current to null and falls back to the ID.
            foreach (var name in path.Split('/'))
            {
                current = (current as PsdFolder)?.Items.FirstOrDefault(x => x.Name == name);
                if (current is null)
                    break;
            }
            if (current is not null && current != this)
                return current;
        }
        return GetItemFrom(id);
    }

    /// <summary>
    /// 指定したIDのフォルダのアイテムを取得する
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PsdItem? GetItemFrom(string id)
    {
        return GetItemFrom(this, id);

        static PsdItem? GetItemFrom(PsdFolder folder, string id)
        {
            // The folder's own ID is checked first, so "i-1" returns the root.
            if (folder.Id == id)
            {
                return folder;
            }
            // The search is depth-first in item order and returns the first match.
            foreach (var i in folder.Items)
            {
                if (i is PsdFolder f)
                {
                    var result = GetItemFrom(f, id);
                    if (result is not null)
                        return result;
                }
                else if (i.Id == id)
                {
                    return i;
                }
            }
            
            return null;
        }
    }
}

/// <summary>
/// フォルダ・レイヤーの共通処理
/// </summary>
public abstract class PsdItem
{
    /// <summary>
    /// Both buffers are caches that are filled on first access and dropped by ClearCache.
    /// </summary>
    private LayerImageBuffer? imageBuffer;
    private LayerMaskBuffer? maskBuffer;

    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// ID
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// 有効か
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// レイヤーイメージで使用するレイヤー情報
    /// </summary>
    public LayerRecordAndImage? LayerRecordAndImage { get; }

    /// <summary>
    /// レイヤーイメージ
    /// </summary>
    public LayerImageBuffer? LayerImageBuffer => imageBuffer ??= LayerRecordAndImage is null ? null : new(LayerRecordAndImage);

    /// <summary>
    /// レイヤーマスク
    /// </summary>
    public LayerMaskBuffer? LayerMaskBuffer
    {
        get
        {
            // If TryCreate fails, the field stays null and creation is retried on the next access.
            if (maskBuffer is null && LayerRecordAndImage is not null)
                LayerMaskBuffer.TryCreate(LayerRecordAndImage, out maskBuffer);

            return maskBuffer;
        }
    }

    /// <summary>
    /// キャッシュをクリアする
    /// </summary>
    public void ClearCache()
    {
        imageBuffer = null;
        maskBuffer = null;
    }

    public PsdItem(LayerRecordAndImage layerRecordAndImage, int id)
    {
        // Prefers the Unicode name entry and falls back to the record's own layer name.
        Name = layerRecordAndImage.Record.AdditionalLayerInformations
            .OfType<UnicodeLayerName>()
            .Select(x => x.Name)
            .DefaultIfEmpty(layerRecordAndImage.Record.LayerName)
            .First();

        // "i" plus the layer ID when the record has one, otherwise "n" plus the record index from
        // Parse. This keeps the two ID kinds apart.
        Id = layerRecordAndImage.Record.AdditionalLayerInformations
            .OfType<LayerID>()
            .Select(x => $"i{x.Id}")
            .DefaultIfEmpty($"n{id}")
            .First();

        // The item starts enabled only when the record's Visible flag is not set.
        IsEnabled = !layerRecordAndImage.Record.LayerFlags.HasFlag(LayerFlags.Visible);
        LayerRecordAndImage = layerRecordAndImage;
    }
    public PsdItem(string name, int id, bool isEnabled)
    {
        Name = name;
        Id = $"i{id}";
        IsEnabled = isEnabled;
        LayerRecordAndImage = null;
    }
}

/// <summary>
/// レイヤー
/// </summary>
public class PsdLayer : PsdItem
{
    /// <summary>
    /// Takes its name, ID and enabled state from the record, like a folder.
    /// </summary>
    public PsdLayer(LayerRecordAndImage layerRecordAndImage, int id) : base(layerRecordAndImage, id)
    {
    }
}
