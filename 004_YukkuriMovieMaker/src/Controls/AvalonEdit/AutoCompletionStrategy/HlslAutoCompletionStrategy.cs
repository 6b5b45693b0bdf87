using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.Controls.AvalonEdit.AutoCompletionStrategy;

/// <summary>
/// Completion for HLSL pixel shader code: when a letter or '_' starts a new word, offers the HLSL
/// keywords, types and intrinsic functions and the identifiers already in the document that begin
/// with it. Nothing is offered inside a word, a comment or after a digit.
/// </summary>
public partial class HlslAutoCompletionStrategy : IAutoCompletionStrategy
{
    static readonly string[] Keywords =
    [
        "bool", "break", "cbuffer", "const", "continue", "discard", "do", "double", "else", "false",
        "float", "float2", "float3", "float4", "float2x2", "float3x3", "float4x4", "for", "half",
        "half2", "half3", "half4", "if", "in", "inout", "int", "int2", "int3", "int4", "out",
        "register", "return", "sampler", "SamplerState", "static", "struct", "Texture2D", "true",
        "uint", "uint2", "uint3", "uint4", "uniform", "void", "while",
        "SV_POSITION", "SV_TARGET", "TEXCOORD0", "TEXCOORD1",
        "abs", "acos", "all", "any", "asin", "atan", "atan2", "ceil", "clamp", "cos", "cosh",
        "cross", "ddx", "ddy", "degrees", "distance", "dot", "exp", "exp2", "floor", "fmod", "frac",
        "length", "lerp", "log", "log2", "max", "min", "mul", "normalize", "pow", "radians",
        "reflect", "refract", "round", "rsqrt", "saturate", "sign", "sin", "sinh", "smoothstep",
        "sqrt", "step", "tan", "tanh", "trunc", "Sample", "SampleLevel", "Load",
    ];

    public IEnumerable<string> GetCompletionItems(string enteredText, string textToCaret, string text)
    {
        if (enteredText.Length != 1 || !IsWordStart(enteredText[0]))
            return [];
        // The entered character is the last of textToCaret; the one before it must not be part of
        // a word, or the user is typing inside a word already.
        var before = textToCaret.Length >= 2 ? textToCaret[^2] : ' ';
        if (IsWordStart(before) || char.IsDigit(before) || textToCaret.Contains("//"))
            return [];

        var identifiers = IdentifierRegex().Matches(text).Select(m => m.Value);
        return Keywords
            .Concat(identifiers)
            .Where(w => w.Length > 1 && w.StartsWith(enteredText, System.StringComparison.Ordinal))
            .Distinct()
            .Order(System.StringComparer.Ordinal)
            .ToList();
    }

    static bool IsWordStart(char c) => c == '_' || char.IsAsciiLetter(c);

    [GeneratedRegex(@"\b[A-Za-z_][A-Za-z0-9_]*\b")]
    private static partial Regex IdentifierRegex();
}
