/*
 * Holds, for one PSD mouth, the ids of the parts shown for each vowel and for silence, along with
 * a recorded node path for each id. GetMouthLayer picks one id by mouth shape. ResolveAgainst maps
 * every id through its path against a PSD folder tree and returns a new instance, leaving this one
 * unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd;

public class PsdVowelMouthAnimation
{
    public string Key { get; set; }
    public string A { get; set; }
    public string I { get; set; }
    public string U { get; set; }
    public string E { get; set; }
    public string O { get; set; }
    public string Silence { get; set; }

    // Node paths of the picked parts; empty string means no path is known.
    public string KeyPath { get; set; } = "";
    public string APath { get; set; } = "";
    public string IPath { get; set; } = "";
    public string UPath { get; set; } = "";
    public string EPath { get; set; } = "";
    public string OPath { get; set; } = "";
    public string SilencePath { get; set; } = "";

    /// <summary>
    /// Every id starts as an empty string, and the paths keep their empty defaults too.
    /// </summary>
    public PsdVowelMouthAnimation()
    {
        Key = "";
        A = "";
        I = "";
        U = "";
        E = "";
        O = "";
        Silence = "";
    }

    /// <summary>
    /// This constructor sets only the ids, so every path keeps its empty-string default.
    /// </summary>
    public PsdVowelMouthAnimation(string key, string a, string i, string u, string e, string o, string silence)
    {
        Key = key;
        A = a;
        I = i;
        U = u;
        E = e;
        O = o;
        Silence = silence;
    }

    /// <summary>
    /// Chains to the id-only constructor first, then overwrites the empty path defaults with the
    /// given paths.
    /// </summary>
    public PsdVowelMouthAnimation(string key, string a, string i, string u, string e, string o, string silence,
	    string keyPath, string aPath, string iPath, string uPath, string ePath, string oPath, string silencePath)
	    : this(key, a, i, u, e, o, silence)
    {
	    KeyPath = keyPath;
	    APath = aPath;
	    IPath = iPath;
	    UPath = uPath;
	    EPath = ePath;
	    OPath = oPath;
	    SilencePath = silencePath;
    }

    /// <summary>
    /// Any shape other than the five vowels, including values outside the enum, falls back to the
    /// Silence id.
    /// </summary>
    internal string GetMouthLayer(YukkuriMovieMaker.Plugin.Voice.MouthShape mouthShape)
    {
        return mouthShape switch
        {
            Voice.MouthShape.A => A,
            Voice.MouthShape.I => I,
            Voice.MouthShape.U => U,
            Voice.MouthShape.E => E,
            Voice.MouthShape.O => O,
            _ => Silence
        };
    }

    /// <summary>
    /// Resolves this animation's stored ids to the ids of the nodes found under the given root
    /// via their recorded paths. When a node can't be resolved, the stored id is kept unchanged.
    /// </summary>
    public PsdVowelMouthAnimation ResolveAgainst(PsdFolder root)
    {
	    // Uses the id of the node that ResolveItem finds, or keeps the stored id when it returns
	    // null.
	    string R(string id, string path) => root.ResolveItem(id, path)?.Id ?? id;
	    // Built with the seven-argument constructor, so the result carries the resolved ids but
	    // empty paths.
	    return new PsdVowelMouthAnimation(
		    R(Key, KeyPath), R(A, APath), R(I, IPath), R(U, UPath), R(E, EPath), R(O, OPath), R(Silence, SilencePath));
    }
}
