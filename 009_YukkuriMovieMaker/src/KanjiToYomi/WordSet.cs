/*
 * Holds one user-dictionary entry that replaces From with To in text, either literally or as a
 * .NET regular expression, optionally ignoring case. Properties raise change notifications through
 * the inherited Set. The public Convert returns only the rewritten text. The internal overload
 * rebuilds the string match by match and records where each replacement lands. Both return the
 * input unchanged when the entry is disabled, From is empty, or replacement throws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.KanjiToYomi
{
    public class WordSet : Bindable
    {
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { Set(ref isEnabled, value); }
        }
        private bool isEnabled = true;
        public string From
        {
            get { return from; }
            set { Set(ref from, value); }
        }
        private string from;
        public string To
        {
            get { return to; }
            set { Set(ref to, value); }
        }
        private string to;
		public bool IsRegex
		{
			get { return isRegex; }
			set { Set(ref isRegex, value); }
		}
		private bool isRegex;
		public bool IgnoreCase
		{
			get { return ignoreCase; }
			set { Set(ref ignoreCase, value); }
		}
		private bool ignoreCase;
		public string Description
        {
            get { return description; }
            set { Set(ref description, value); }
        }
        private string description;

        public WordSet()
        {

        }
        /// <summary>
        /// Here ignoreCase defaults to true, while the parameterless constructor leaves IgnoreCase
        /// false.
        /// </summary>
        public WordSet(string from, string to, string? description = null, bool isRegex = false, bool ignoreCase = true)
        {
            this.IsEnabled = true;
            this.From = from;
            this.To = to;
            this.IsRegex = isRegex;
            this.IgnoreCase = ignoreCase;
            this.Description = description;
        }

		public string Convert(string text)
		{
			// An empty From is skipped because string.Replace rejects it and an empty pattern
			// would match at every position.
			if (!IsEnabled || string.IsNullOrEmpty(From) || string.IsNullOrEmpty(text))
				return text;

			try
			{
				if (IsRegex)
				{
					RegexOptions options = RegexOptions.None;
					if (IgnoreCase)
					{
						options |= RegexOptions.IgnoreCase;
					}
					return Regex.Replace(
						text,
						From,
						To ?? string.Empty,
						options
					);
				}
				else
				{
					StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
					return text.Replace(
						From,
						To ?? string.Empty,
						comparison
					);
				}
			}
			catch (Exception ex)
			{
				Log.Default.Write("failed to replace text", ex);
				return text;
			}
		}

		/// <summary>
		/// Convert that also reports where in the result each replacement stands (for the
		/// conversion trace); a plain From is matched literally.
		/// </summary>
		internal string Convert(string text, List<CharacterRange> ranges)
		{
			if (!IsEnabled || string.IsNullOrEmpty(From) || string.IsNullOrEmpty(text))
				return text;

			try
			{
				// Unlike the public overload, case-insensitive matching here also uses
				// CultureInvariant, and a literal From is escaped so one Regex serves both modes.
				var options = IgnoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.None;
				var regex = new Regex(IsRegex ? From : Regex.Escape(From), options);
				var builder = new StringBuilder();
				var last = 0;
				foreach (Match match in regex.Matches(text))
				{
					builder.Append(text, last, match.Index - last);
					// Only regex entries expand substitutions such as $1 in To, while literal
					// entries insert To verbatim.
					var replaced = IsRegex ? match.Result(To ?? string.Empty) : To ?? string.Empty;
					// Positions refer to the output: text "abcab" with From "ab" and To "X" gives
					// ranges (0,1) and (2,1) in "XcX".
					ranges.Add(new CharacterRange(builder.Length, replaced.Length));
					builder.Append(replaced);
					last = match.Index + match.Length;
				}
				// Copies the tail after the last match, or the whole text when nothing matched.
				builder.Append(text, last, text.Length - last);
				return builder.ToString();
			}
			catch (Exception ex)
			{
				Log.Default.Write("failed to replace text", ex);
				return text;
			}
		}
	}
}
