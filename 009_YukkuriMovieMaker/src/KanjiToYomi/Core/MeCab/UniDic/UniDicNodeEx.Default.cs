using NMeCab;
using System.Runtime.CompilerServices;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab.UniDic
{
	static partial class UniDicNodeEx
	{
		/// <summary>
		/// 品詞
		/// </summary>
		public static string GetPos1(this MeCabNode node) => node.GetFeatureItem(0) ?? "*";
		/// <summary>
		/// 品詞細分類1
		/// </summary>
		public static string GetPos2(this MeCabNode node) => node.GetFeatureItem(1) ?? "*";
		/// <summary>
		/// 品詞細分類2
		/// </summary>
		public static string GetPos3(this MeCabNode node) => node.GetFeatureItem(2) ?? "*";
		/// <summary>
		/// 品詞細分類3
		/// </summary>
		public static string GetPos4(this MeCabNode node) => node.GetFeatureItem(3) ?? "*";
		/// <summary>
		/// 活用型
		/// </summary>
		public static string GetCType(this MeCabNode node) => node.GetFeatureItem(4) ?? "*";
		/// <summary>
		/// 活用形
		/// </summary>
		public static string GetCForm(this MeCabNode node) => node.GetFeatureItem(5) ?? "*";
		/// <summary>
		/// 語形
		/// </summary>
		public static string GetLForm(this MeCabNode node) => node.GetFeatureItem(6) ?? "*";
		/// <summary>
		/// 語彙素(見出し語)
		/// </summary>
		public static string GetLemma(this MeCabNode node) => node.GetFeatureItem(7) ?? "*";
		/// <summary>
		/// 書字形出現形
		/// </summary>
		public static string GetOrth(this MeCabNode node) => node.GetFeatureItem(8) ?? "*";
		/// <summary>
		/// 発音形出現形
		/// </summary>
		public static string GetPron(this MeCabNode node) => node.GetFeatureItem(9) ?? "*";
		/// <summary>
		/// 書字形基本形
		/// </summary>
		public static string GetOrthBase(this MeCabNode node) => node.GetFeatureItem(10) ?? "*";
		/// <summary>
		/// 発音形基本形
		/// </summary>
		public static string GetPronBase(this MeCabNode node) => node.GetFeatureItem(11) ?? "*";
		/// <summary>
		/// 語種
		/// </summary>
		public static string GetGoshu(this MeCabNode node) => node.GetFeatureItem(12) ?? "*";
		/// <summary>
		/// 語頭変化型
		/// </summary>
		public static string GetIType(this MeCabNode node) => node.GetFeatureItem(13) ?? "*";
		/// <summary>
		/// 語頭変化形
		/// </summary>
		public static string GetIForm(this MeCabNode node) => node.GetFeatureItem(14) ?? "*";
		/// <summary>
		/// 語末変化型
		/// </summary>
		public static string GetFType(this MeCabNode node) => node.GetFeatureItem(15) ?? "*";
		/// <summary>
		/// 語末変化形
		/// </summary>
		public static string GetFForm(this MeCabNode node) => node.GetFeatureItem(16) ?? "*";
		/// <summary>
		/// 語頭変化結合型
		/// </summary>
		public static string GetIConType(this MeCabNode node) => node.GetFeatureItem(17) ?? "*";
		/// <summary>
		/// 語末変化結合型
		/// </summary>
		public static string GetFConType(this MeCabNode node) => node.GetFeatureItem(18) ?? "*";
		/// <summary>
		/// 語彙表参照情報
		/// </summary>
		public static string GetLType(this MeCabNode node) => node.GetFeatureItem(19) ?? "*";
		/// <summary>
		/// 仮名表記
		/// </summary>
		public static string GetKana(this MeCabNode node) => node.GetFeatureItem(20) ?? "*";
		/// <summary>
		/// 仮名基本表記
		/// </summary>
		public static string GetKanaBase(this MeCabNode node) => node.GetFeatureItem(21) ?? "*";
		/// <summary>
		/// 活用形
		/// </summary>
		public static string GetForm(this MeCabNode node) => node.GetFeatureItem(22) ?? "*";
		/// <summary>
		/// 活用形基本形
		/// </summary>
		public static string GetFormBase(this MeCabNode node) => node.GetFeatureItem(23) ?? "*";
		/// <summary>
		/// アクセント型
		/// </summary>
		public static string GetAType(this MeCabNode node) => node.GetFeatureItem(24) ?? "*";
		/// <summary>
		/// アクセント結合型
		/// </summary>
		public static string GetAConType(this MeCabNode node) => node.GetFeatureItem(25) ?? "*";
		/// <summary>
		/// アクセント修飾型
		/// </summary>
		public static string GetAModType(this MeCabNode node) => node.GetFeatureItem(26) ?? "*";
		/// <summary>
		/// 語彙表使用情報
		/// </summary>
		public static string GetLid(this MeCabNode node) => node.GetFeatureItem(27) ?? "*";
		/// <summary>
		/// 語彙表LemmaID
		/// </summary>
		public static string GetLemmaID(this MeCabNode node) => node.GetFeatureItem(28) ?? "*";
	}
}
