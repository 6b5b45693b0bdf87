/*
 * Model identifier strings offered for the chat plugin. AllModels lists all ten constants in
 * display order, beginning with o4-mini.
 */
namespace YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.API.Chat
{
    public static class OpenAIChatModels
    {
        public const string GPT_4_Turbo = "gpt-4-turbo";
        public const string GPT_4o = "gpt-4o";
        public const string GPT_4o_Mini = "gpt-4o-mini";

        public const string GPT_4_1 = "gpt-4.1";
        public const string GPT_4_1_mini = "gpt-4.1-mini";
        public const string GPT_4_1_nano = "gpt-4.1-nano";

        public const string GPT_o1 = "o1";
        public const string GPT_o3 = "o3";
        public const string GPT_o3_Mini = "o3-mini";
        public const string GPT_o4_Mini = "o4-mini";

        /// <summary>
        /// The expression body builds a new array on each access, so a caller changing it does not
        /// affect later reads.
        /// </summary>
        public static string[] AllModels => [GPT_o4_Mini, GPT_o3, GPT_o3_Mini, GPT_o1, GPT_4o, GPT_4o_Mini, GPT_4_1, GPT_4_1_mini, GPT_4_1_nano, GPT_4_Turbo ];
    }
}
