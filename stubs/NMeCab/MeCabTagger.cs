// Stand-in for NMeCab: MeCabTagger, MeCabNode and MeCabNodeStat as the project calls them
// (MeCabTagger.Create(dicDir), Parse(text) -> MeCabNode[], node Surface/Feature/Stat/Prev/Next).
// The analysis is done by the system's MeCab through its C API (libmecab.so.2: mecab_new,
// mecab_sparse_tonode, the mecab_node_t fields); the nodes are copied out at once, so they stay
// valid after the next parse. Written from the project's callers.
using System.Runtime.InteropServices;
using System.Text;

namespace NMeCab
{
    public enum MeCabNodeStat
    {
        Nor = 0,
        Unk = 1,
        Bos = 2,
        Eos = 3,
        EoN = 4,
    }

    /// <summary>
    /// Only Surface, Feature, Stat, Prev and Next are carried here, whereas NMeCab's node also has
    /// further members, such as its cost and position fields, which this stub leaves out.
    /// </summary>
    public class MeCabNode
    {
        public MeCabNode? Prev { get; internal set; }
        public MeCabNode? Next { get; internal set; }
        public string Surface { get; internal set; } = string.Empty;
        public string? Feature { get; internal set; }
        public MeCabNodeStat Stat { get; internal set; }
    }

    public sealed class MeCabTagger : IDisposable
    {
        IntPtr mecab;

        MeCabTagger(IntPtr mecab) => this.mecab = mecab;

        /// <summary>Opens the dictionary in <paramref name="dicDir"/> (a compiled MeCab dictionary: sys.dic, matrix.bin, char.bin, unk.dic, dicrc).</summary>
        public static MeCabTagger Create(string? dicDir = null)
        {
            var args = new List<string> { "mecab" };
            if (!string.IsNullOrEmpty(dicDir))
            {
                if (!Directory.Exists(dicDir))
                    throw new DirectoryNotFoundException($"MeCab dictionary directory not found: {dicDir}");
                foreach (var name in new[] { "sys.dic", "matrix.bin", "char.bin", "unk.dic" })
                {
                    var file = Path.Combine(dicDir, name);
                    if (!File.Exists(file))
                        throw new FileNotFoundException($"MeCab dictionary file not found: {file}", file);
                }
                // The dictionary's own dicrc carries its settings; an empty rc file keeps MeCab
                // from requiring /etc/mecabrc.
                var rc = File.Exists("/etc/mecabrc") ? "/etc/mecabrc" : "/dev/null";
                args.AddRange(["-r", rc, "-d", dicDir]);
            }
            IntPtr m;
            try
            {
                var argv = args.Select(Marshal.StringToCoTaskMemUTF8).ToArray();
                try
                {
                    m = Native.mecab_new(argv.Length, argv);
                }
                finally
                {
                    foreach (var a in argv)
                        Marshal.FreeCoTaskMem(a);
                }
            }
            catch (DllNotFoundException ex)
            {
                // NMeCab is a managed port that needs no native library, whereas this stub fails
                // here with a FileNotFoundException when libmecab.so.2 cannot be loaded.
                throw new FileNotFoundException("MeCab (libmecab.so.2) is not installed.", "libmecab.so.2", ex);
            }
            if (m == IntPtr.Zero)
                throw new InvalidOperationException("MeCab: " + Marshal.PtrToStringUTF8(Native.mecab_strerror(IntPtr.Zero)));
            return new MeCabTagger(m);
        }

        /// <summary>Returns the morphemes of <paramref name="text"/>; the first one's Prev is the BOS node and the last one's Next the EOS node.</summary>
        public MeCabNode[] Parse(string text)
        {
            ObjectDisposedException.ThrowIf(mecab == IntPtr.Zero, this);
            var bytes = Encoding.UTF8.GetBytes(text + "\0");
            var nodes = new List<MeCabNode>();
            lock (this)
            {
                unsafe
                {
                    fixed (byte* p = bytes)
                    {
                        var ptr = Native.mecab_sparse_tonode(mecab, (IntPtr)p);
                        if (ptr == IntPtr.Zero)
                            throw new InvalidOperationException("MeCab: " + Marshal.PtrToStringUTF8(Native.mecab_strerror(mecab)));
                        MeCabNode? prev = null;
                        for (var n = (Native.mecab_node_t*)ptr; n is not null; n = n->next)
                        {
                            var node = new MeCabNode
                            {
                                Surface = n->surface == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUTF8(n->surface, n->length),
                                Feature = Marshal.PtrToStringUTF8(n->feature),
                                Stat = (MeCabNodeStat)n->stat,
                                Prev = prev,
                            };
                            if (prev is not null)
                                prev.Next = node;
                            prev = node;
                            nodes.Add(node);
                        }
                    }
                }
            }
            return nodes.Where(n => n.Stat is not (MeCabNodeStat.Bos or MeCabNodeStat.Eos)).ToArray();
        }

        public void Dispose()
        {
            if (mecab != IntPtr.Zero)
            {
                Native.mecab_destroy(mecab);
                mecab = IntPtr.Zero;
            }
        }

        static class Native
        {
            const string Lib = "libmecab.so.2";

            [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr mecab_new(int argc, IntPtr[] argv);

            [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr mecab_sparse_tonode(IntPtr mecab, IntPtr str);

            [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr mecab_strerror(IntPtr mecab);

            [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
            public static extern void mecab_destroy(IntPtr mecab);

            // struct mecab_node_t of mecab.h
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct mecab_node_t
            {
                public mecab_node_t* prev;
                public mecab_node_t* next;
                public IntPtr enext;
                public IntPtr bnext;
                public IntPtr rpath;
                public IntPtr lpath;
                public IntPtr surface;
                public IntPtr feature;
                public uint id;
                public ushort length;
                public ushort rlength;
                public ushort rcAttr;
                public ushort lcAttr;
                public ushort posid;
                public byte char_type;
                public byte stat;
                public byte isbest;
                public float alpha;
                public float beta;
                public float prob;
                public short wcost;
                public nint cost;
            }
        }
    }
}
