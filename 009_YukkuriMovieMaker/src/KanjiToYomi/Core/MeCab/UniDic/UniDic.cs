/*
 * Runs MeCab with the UniDic dictionary and turns the resulting node chain into accent-marked
 * reading text. The dictionary directory comes from settings; GetDictionaryPath records it so
 * IsTaggerChanged reports when the setting has moved since. Before parsing, the input loses
 * characters that need surrogate pairs. ParseNode then packs nodes greedily into Accent phrases,
 * joins them with "/", repairs line breaks and converts the result to hiragana.
 */
using NMeCab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab.UniDic
{
	class UniDic : MeCabBase
	{
		string? directory;

		protected override bool IsTaggerChanged()
		{
			return directory != KanjiToYomiCoreSettings.Default.MeCabUniDicDirectory;
		}

		protected override string GetDictionaryPath()
		{
			directory = KanjiToYomiCoreSettings.Default.MeCabUniDicDirectory;
			return directory;
		}

		protected override string NormalizeBeforeParse(string text)
		{
			return RemoveSurrogatePair(text);
		}

		private static string RemoveSurrogatePair(string text)
		{
			string resText = "";
			// Keeps only runes that fit in one UTF-16 char, dropping emoji and other
			// supplementary-plane characters.
			foreach (var rune in text.EnumerateRunes())
			{
				string c = rune.ToString();
				if (c.Length == 1 || c == "\r\n")
				{
					resText += c;
				}
			}
			return resText;
		}

		protected override string ParseNode(MeCabNode? node)
		{
			try
			{
				if (node is null)
				{
					return null!;
				}

				List<Accent> accents = new();
				// Each node joins the current phrase when CanConnect allows and otherwise opens a
				// new one; the end-of-sentence node is never added.
				while (node != null && node.Stat != MeCabNodeStat.Eos)
				{
					if (accents.Count == 0 || !accents.Last()!.CanConnect(node))
					{
						accents.Add(new Accent(node));
					}
					else
					{
						accents.Last()!.Connect(node);
					}
					node = node.Next;
				}

				var text = "";
				for (int i = 0; i < accents.Count; i++)
				{
					var res = accents[i].CreateAccentText();
					if (i == 0)
					{
						text += res;
					}
					else
					{
						text += "/" + res;
					}
				}

				text = Regex.Replace(text, "\r\n?", "\r\n");
				// After line breaks are unified to CRLF, separators move in front of the break so
				// no line starts with "/" or "+": "A\r\n/B" becomes "A/\r\nB".
				text = text.Replace("\r\n/", "/\r\n");
				text = text.Replace("\r\n+", "+\r\n");

				text = Normalize(text);

				return text;
			}
			catch (Exception)
			{
				throw;
			}
		}

		private static string Normalize(string text)
		{
			// Shifts ァ through ヶ (0x30A1–0x30F6) down by 0x60 into hiragana; ー lies outside that
			// range and stays.
			text = new string(text.Select(c => c is >= (char)0x30A1 and <= (char)0x30F6 ? (char)(c - 0x60) : c).ToArray());
			text = text.Replace("・", "、");
			// Drops the node separator after small tsu, with or without an accent mark.
			text = text.Replace("っ+", "っ");
			text = text.Replace("っ'+", "っ'");

			foreach (var tail in new[] { "、", "。", "、" })
			{
				// Removes phrase breaks on either side of commas and full stops.
				text = text.Replace("/" + tail, tail).Replace(tail + "/", tail);
			}

			return text;
		}
	}
}
