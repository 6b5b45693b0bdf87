/*
 * Extension methods that derive accent data from the UniDic feature fields of a MeCab node.
 * GetMoras splits the pronunciation into morae, GetFixedAccent reads the accent type and adjusts
 * it by the modification rule, and GetAConTypeOf picks the combination rule that applies after a
 * given part of speech. Accent uses all three to build phrase accents.
 */
using NMeCab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab.UniDic
{
	static partial class UniDicNodeEx
	{
		/// <summary>
		/// Takes the accent from the first comma value of the accent type, or 0 when it is absent
		/// or not a number, then applies the modification rule. M1 gives morae minus n; M2 keeps a
		/// nonzero accent, else morae minus n; M4 keeps 0 or 1, else subtracts n. For example, 4
		/// morae, type "0" and "M2@1" give 3.
		/// </summary>
		public static int GetFixedAccent(this MeCabNode node)
		{
			string aType = node.GetAType();
			if (aType == "*")
			{
				return 0;
			}
			if (!int.TryParse(aType.Replace("\"", "").Split(",")[0], out var accent))
			{
				return 0;
			}

			string aModType = node.GetAModType();
			if (aModType == "*")
			{
				return accent;
			}
			var splits = aModType.Split("@");
			string rule = splits[0];
			int length = node.GetMoras().Count();
			int aAcc = accent;
			int aMorC = splits.Length >= 2 ? int.Parse(splits[1]) : 0;

			if (rule == "M1")
			{
				return length - aMorC;
			}
			else if (rule == "M2")
			{
				return aAcc != 0 ? aAcc : length - aMorC;
			}
			else if (rule == "M4")
			{
				return aAcc is 0 or 1 ? aAcc : aAcc - aMorC;
			}
			return accent;
		}

		/// <summary>
		/// Without kana or pronunciation, the whole surface is one mora. Otherwise each
		/// pronunciation char starts a mora, except small vowels and small ya/yu/yo, which attach
		/// to the one before: "キョウ" gives キョ and ウ.
		/// </summary>
		public static IEnumerable<string> GetMoras(this MeCabNode node)
		{
			List<string> moras = new();
			if (node.GetKana() == "*" || node.GetPron() == "*")
			{
				moras.Add(node.Surface);
				return moras;
			}

			string pron = node.GetPron();
			for (int i = 0; i < pron.Length; i++)
			{
				var c = pron[i];
				if (moras.Count == 0)
				{
					moras.Add(c.ToString());
				}
				else
				{
					var last = moras.Count - 1;
					switch (c)
					{
						case 'ぁ' or 'ぃ' or 'ぅ' or 'ぇ' or 'ぉ'
							or 'ゃ' or 'ゅ' or 'ょ'
							or 'ァ' or 'ィ' or 'ゥ' or 'ェ' or 'ォ'
							or 'ャ' or 'ュ' or 'ョ':
							moras[last] += c;
							break;
						default:
							moras.Add(c.ToString());
							break;
					}
				}
			}
			return moras;
		}

		/// <summary>
		/// Without '%' the whole field is the rule. Otherwise the field is a comma list of entries
		/// like "名詞%C1", and the four patterns find the entry for Pos1 whether it stands alone or
		/// at the start, middle or end of the list.
		/// </summary>
		public static string GetAConTypeOf(this MeCabNode node, string Pos1)
		{
			string aCon = node.GetAConType();
			if (!aCon.Contains('%'))
			{
				return aCon;
			}

			string[] patterns = new[]{
				"^" + Pos1 + @"%([A-Z][0-9]+(@-?[0-9]+(,-?[0-9]+)?)?)$",
				"^" + Pos1 + @"%([A-Z][0-9]+(@-?[0-9]+(,-?[0-9]+)?)?),",
				"," + Pos1 + @"%([A-Z][0-9]+(@-?[0-9]+(,-?[0-9]+)?)?)$",
				"," + Pos1 + @"%([A-Z][0-9]+(@-?[0-9]+(,-?[0-9]+)?)?),"
			};

			string str = aCon.Replace("\"", "");
			foreach (var pattern in patterns)
			{
				var match = Regex.Match(str, pattern);
				if (match.Success)
				{
					// Group 1 is the rule name with its optional offsets, without the
					// part-of-speech prefix.
					return match.Groups[1].Value;
				}
			}
			//代名詞
			if (node.GetPos1() is "代名詞" && Pos1 != "名詞")
			{
				//名詞検索
				return node.GetAConTypeOf("名詞");
			}

			// Reached when no entry matches; "*" matches no rule in SetAccent, so the phrase
			// accent stays as it was.
			return "*";
		}
	}
}
