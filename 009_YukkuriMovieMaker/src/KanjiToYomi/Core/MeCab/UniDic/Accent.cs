/*
 * Groups consecutive MeCab nodes into one accent phrase, tracks the mora where its pitch drops,
 * and renders the phrase as reading text. A phrase starts from one node. CanConnect decides
 * whether the next node joins it, and Connect folds that node in by first recomputing accentIndex
 * from the nodes already held and then appending it. CreateAccentText reads both the node list and
 * the final accentIndex, so the order is: construct, then any number of CanConnect/Connect pairs,
 * then render.
 */
using NMeCab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab.UniDic
{
	class Accent
	{
		/// <summary>
		/// Nodes of the phrase in input order; the list is never empty after construction, which
		/// CanConnect and SetAccent rely on when they call Last().
		/// </summary>
		readonly List<MeCabNode> nodes = new();

		/// <summary>
		/// 1-based mora position across the whole phrase where the accent mark goes; 0, or any
		/// value past the last mora, puts no mark in the output.
		/// </summary>
		int accentIndex = -1;

		public Accent(MeCabNode node)
		{
			Connect(node);
		}

		/// <summary>
		/// True only for a node whose mora list holds exactly one entry made solely of ASCII
		/// letters and apostrophes. That happens when GetMoras falls back to the surface because
		/// the node has no kana or pronunciation.
		/// </summary>
		private static bool IsEnglish(MeCabNode? node)
		{
			if (node == null)
			{
				return false;
			}
			var moras = node.GetMoras();
			if (moras.Skip(1).Any() || !moras.Any())
			{
				return false;
			}
			string word = moras.Single();
			if (word is null)
			{
				return false;
			}
			foreach (char c in word)
			{
				if (c is not ((>= 'a' and <= 'z') or (>= 'A' and <= 'Z') or '\''))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Walks an ordered chain of part-of-speech tests on the last held node and the candidate,
		/// and the first matching branch decides. Branches with an inner check fall through to
		/// false when that check fails. Symbols attach to what precedes them, digits join across
		/// '.' or ',', prefixes bind forward, suffixes and particles bind backward, and adverbs,
		/// conjunctions and adnominals stand alone.
		/// </summary>
		public bool CanConnect(MeCabNode node)
		{
			var last = nodes.Last();

			string lastSurface = last.Surface;
			string lastPos1 = last.GetPos1();
			string lastPos2 = last.GetPos2();
			string lastPos3 = last.GetPos3();
			string lastCForm = last.GetCForm();
			string lastOrth = last.GetOrth();
			bool lastIsEnglish = IsEnglish(last);

			string surface = node.Surface;
			string pos1 = node.GetPos1();
			string pos2 = node.GetPos2();
			string pos3 = node.GetPos3();
			bool isEnglish = IsEnglish(node);

			//英単語
			if (lastIsEnglish && surface is "'" || lastSurface is "'" && isEnglish)
			{
				// An apostrophe between English words keeps them in one phrase, as with "don",
				// "'", "t"; apart from that an English word neither joins nor is joined.
				return true;
			}
			else if (isEnglish)
			{
				return false;
			}
			else if (lastIsEnglish)
			{
				return false;
			}
			//補助記号
			else if (pos1 is "記号" or "補助記号")
			{
				// A symbol after any non-English node stays in the current phrase.
				return true;
			}
			else if (lastSurface is "." or "，" or "," && Regex.IsMatch(surface, @"^[0-9]+$"))
			{
				// A digit run after '.' or ',' continues a number such as 3.14 or 1,000.
				return true;
			}
			else if (lastPos1 is "記号" or "補助記号")
			{
				return false;
			}
			//数詞
			else if (lastPos2 is "数詞" && Regex.IsMatch(lastSurface, @"^[0-9]+$")
				&& pos2 is "数詞" && Regex.IsMatch(surface, @"^[0-9]+$"))
			{
				// Consecutive digit-only numeral nodes join, so a number split by the parser stays
				// one phrase.
				return true;
			}
			else if (lastPos2 is "数詞" && Regex.IsMatch(lastSurface, @"^[0-9]+$") && pos1 is "補助記号")
			{
				if (surface is "." or "，" or ",")
				{
					return true;
				}
			}
			else if (lastPos1 is "補助記号")
			{
				if (lastSurface is "." or "," or "，")
				{
					if (pos2 is "数詞" && Regex.IsMatch(surface, @"^[0-9]+$"))
					{
						return true;
					}
				}
			}
			//活用なる
			else if (lastPos1 is "形容詞" && lastPos2 is "非自立可能" && (lastPos1 is "動詞" or "形容詞") && lastCForm.StartsWith("連用形"))
			{
				return true;
			}
			else if (lastPos1 is "形容詞" && lastPos2 is "非自立可能" && lastPos1 is "助詞" && lastPos2 is "接続助詞" && lastOrth is "て" or "で")
			{
				return true;
			}
			//接頭辞
			else if (lastPos1 is "接頭辞")
			{
				return true;
			}
			else if (pos1 is "接尾辞")
			{
				return true;
			}
			else if (lastPos1 is "接尾辞" && pos1 is "名詞")
			{
				return false;
			}
			//「九月「だ」から連続で読める場合
			else if (lastPos1 is "助詞" or "助動詞" && pos1 is not "助詞" and not "助動詞")
			{
				// After a particle or auxiliary, a content word opens a new phrase, while a
				// particle or auxiliary after anything joins it (next branch).
				return false;
			}
			else if (pos1 is "助詞" or "助動詞")
			{
				return true;
			}
			else if (lastPos1 is "名詞" && lastPos2 is "普通名詞" && lastPos3 is "副詞可能")
			{
				return false;
			}
			else if (pos1 is "名詞" && pos2 is "普通名詞" && pos3 is "副詞可能")
			{
				return false;
			}
			else if (lastPos1 is "副詞" or "接続詞" or "連体詞")
			{
				return false;
			}
			else if (pos1 is "副詞" or "接続詞" or "連体詞")
			{
				return false;
			}
			else if (lastPos1 is "動詞" && pos1 is "名詞" or "形容詞" or "形状詞")
			{
				return false;
			}
			else if (lastPos1 is "形容詞" or "形状詞" && pos1 is "名詞")
			{
				return false;
			}
			else if (lastPos1 is "名詞" && pos1 is "名詞")
			{
				// Noun compounds join, and unknown words join each other.
				return true;
			}
			else if (lastPos1 is "未知語" && pos1 is "未知語")
			{
				return true;
			}
			// Any pair that no branch claims starts a new phrase.
			return false;
		}

		/// <summary>
		/// The accent must be computed before adding, because SetAccent treats the held nodes as
		/// the part that precedes the new one.
		/// </summary>
		public void Connect(MeCabNode node)
		{
			SetAccent(node);

			nodes.Add(node);
		}

		private void SetAccent(MeCabNode node)
		{
			// The first node's own accent becomes the phrase accent.
			if (nodes.Count == 0)
			{
				accentIndex = node.GetFixedAccent();
				return;
			}

			// POS1 of the nearest held verb, noun, adjective or 形状詞 selects which entry of the new
			// node's combination field applies; it is null when none is held.
			var lastpos1 = nodes.Select(x => x.GetPos1()).Where(x => x is "動詞" or "名詞" or "形容詞" or "形状詞").LastOrDefault();
			var last = nodes.Last();
			var aconl = last.GetAConType();
			// Morae before the new node, the offset the rules add to place the accent inside the
			// new node.
			var total = nodes.Select(x => x.GetMoras().Count()).Sum();

			int prev = accentIndex;

			// A rule reads like "F2@1,-1": the name comes before '@', then up to two offsets bq
			// and bw, where "*" or absence gives 0.
			var split = node.GetAConTypeOf(lastpos1!).Split('@');
			var aconi_str = split[0];
			var count = node.GetMoras().Count();
			var acni = node.GetFixedAccent();

			var aconi_str_split = split.Length > 1 ? split[1].Split(",") : [];
			var bq = aconi_str_split.Length != 0 && aconi_str_split[0] != "*" ? int.Parse(aconi_str_split[0]) : 0;
			var bw = aconi_str_split.Length > 1 && aconi_str_split[1] != "*" ? int.Parse(aconi_str_split[1]) : 0;

			// True when the new node is flat (0) or accented on its last mora.
			bool is0or_count = acni is 0 || acni == count;

			// A P rule on the preceding node is checked before the new node's F and C rules; when
			// no rule matches, accentIndex keeps its previous value.
			if (aconl == "P1")
			{
				// For example, with 2 held morae and a new node of 4 morae accented at 3, the
				// result is 2 + 3 = 5.
				accentIndex = is0or_count ? 0 : total + acni;
			}
			else if (aconl == "P2")
			{
				string lemma = last.GetLemma();

				accentIndex = lemma == "御" && acni is 0 ? 0
					: lemma == "御" ? total + acni
					: is0or_count ? total + 1 : total + acni;
			}
			else if (aconl == "P4")
			{
				accentIndex = is0or_count ? total + 1 : prev;
			}
			else if (aconl == "P5")
			{
				accentIndex = total + count - 1;
			}
			else if (aconl == "P6")
			{
				accentIndex = 0;
			}
			else if (aconl == "P7")
			{
				accentIndex = is0or_count ? 0 : prev;
			}
			else if (aconl == "P8")
			{
				accentIndex = is0or_count ? total + 1 : 0;
			}
			else if (aconl == "P9")
			{
				accentIndex = is0or_count ? total + 1 : prev;
			}
			else if (aconl == "P10")
			{
				accentIndex = is0or_count ? total + 1 : prev;
			}
			else if (aconl == "P11")
			{
				accentIndex = is0or_count ? total : total + prev;
			}
			else if (aconl == "P12")
			{
				accentIndex = is0or_count ? total : prev;
			}
			else if (aconl == "P13")
			{
				accentIndex = prev;
			}
			else if (aconl == "P14")
			{
				accentIndex = is0or_count ? prev : total + acni;
			}
			else if (aconl == "P15")
			{
				accentIndex = is0or_count ? prev : 1;
			}
			else if (aconi_str == "F1")
			{
				accentIndex = prev;
			}
			else if (aconi_str == "F2")
			{
				// F rules branch on whether the phrase so far is flat: with total 3 and bq 1, prev
				// 0 gives 4 and prev 2 stays 2.
				accentIndex = prev == 0 ? total + bq : prev;
			}
			else if (aconi_str == "F3")
			{
				accentIndex = prev == 0 ? prev : total + bq;
			}
			else if (aconi_str == "F4")
			{
				accentIndex = total + bq;
			}
			else if (aconi_str == "F5")
			{
				accentIndex = 0;
			}
			else if (aconi_str == "F6")
			{
				accentIndex = prev == 0 ? total + bq : total + bw;
			}
			else if (aconi_str == "F7")
			{
				accentIndex = prev == 0 ? 0 : total + bq;
			}
			else if (aconi_str == "F8")
			{
				accentIndex = total + bq;
			}
			else if (aconi_str == "F9")
			{
				accentIndex = prev == 0 ? total + bq : total + bw;
			}
			else if (aconi_str == "C1")
			{
				accentIndex = total + acni;
			}
			else if (aconi_str == "C2")
			{
				accentIndex = total + 1;
			}
			else if (aconi_str == "C3")
			{
				// If at most two morae precede the new node, the phrase becomes flat; otherwise
				// the accent lands on the last preceding mora.
				accentIndex = total <= 2 ? 0 : total;
			}
			else if (aconi_str == "C4")
			{
				accentIndex = 0;
			}
			else if (aconi_str == "C5")
			{
				accentIndex = prev;
			}
			else if (aconi_str == "C6")
			{
				accentIndex = 1;
			}
			else if (aconi_str == "C7")
			{
				accentIndex = total + bq;
			}
			else if (aconi_str == "C8")
			{
				accentIndex = total + acni;
			}
			else if (aconi_str == "C9")
			{
				accentIndex = 0;
			}
			else if (aconi_str == "C10")
			{
				accentIndex = total + acni;
			}
			else if (aconi_str == "C11")
			{
				accentIndex = total + bq;
			}
			else if (aconi_str == "C12")
			{
				accentIndex = total + bq;
			}
		}

		/// <summary>
		/// Emits the morae in order, counting them from 1 across the phrase. It puts an apostrophe
		/// at the mora numbered accentIndex and a "+" between nodes unless IsLessSeparation is set.
		/// </summary>
		public string CreateAccentText()
		{
			string text = "";

			int moraIndex = 1;

			for (int i = 0; i < nodes.Count; i++)
			{
				if (!KanjiToYomiCoreSettings.Default.IsLessSeparation && i != 0)
				{
					text += "+";
				}

				MeCabNode? node = nodes[i];
				if (node.GetPos2() == "数詞" && Regex.IsMatch(node.Surface, @"^[0-9]+$"))
				{
					// A digit numeral opens a NUMK tag and walks Next, absorbing further digits, a
					// '.' followed by a one-digit node, and any commas. It advances i for each, so
					// the outer loop skips those nodes and adds no "+" for them; "1", ",", "000"
					// gives VAL=1000.
					text += $"<NUMK VAL={node.Surface}";
					bool isEnd = false;
					while (true)
					{
						if (i == nodes.Count)
						{
							isEnd = true;
							break;
						}

						node = node.Next;
						if (node == null)
						{
							isEnd = true;
							break;
						}

						if (node.GetPos2() == "数詞" && Regex.IsMatch(node.Surface, @"^[0-9]+$"))
						{
							text += node.Surface;
							i++;
						}
						else if (node.GetPos1() == "補助記号" && node.Surface == "." && Regex.IsMatch(node.Next?.Surface!, @"^[0-9]$"))
						{
							text += node.Surface;
							i++;
						}
						else if (node.GetPos1() == "補助記号" && (node.Surface == "," || node.Surface == "，"))
						{
							i++;
						}
						else
						{
							break;
						}
					}
					if (!isEnd)
					{
						var pos3 = node?.GetPos3();
						// A counter right after the number is folded into the tag as its
						// pronunciation.
						if (pos3 is "助数詞" or "助数詞可能")
						{
							text += $" COUNTER={node!.GetPron()}";
							i++;
						}
					}
					text += ">";
				}
				else
				{
					foreach (var mora in node.GetMoras())
					{
						if (accentIndex == moraIndex)
						{
							// When the accented mora ends in ー, ん or ン, the mark goes before those
							// characters: morae コ, ー, ヒ, ー with accentIndex 2 give コ'ーヒー.
							if (Regex.IsMatch(mora, @"([ーんン]+)$"))
							{
								text += Regex.Replace(mora, @"([ーんン]+)$", "'$1");
							}
							else
							{
								text += mora;
								text += "'";
							}
						}
						else
						{
							text += mora;
						}
						moraIndex++;
					}
				}


			}
			return text;
		}
	}
}
