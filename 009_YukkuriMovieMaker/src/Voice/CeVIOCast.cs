/*
 * Pairs a CeVIO cast name with its component names, as produced by either CeVIOAPI backend.
 */
namespace YukkuriMovieMaker.Voice
{
    internal class CeVIOCast
    {
        public CeVIOCast(string name, string[] components)
        {
            this.Name = name;
            // Stores the caller's array itself, not a copy.
            this.Components = components;
        }
        /// <summary>
        /// キャスト
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// モジュール
        /// </summary>
        public string[] Components { get; }
    }
}
