/*
 * Lists the fixed set of OpenAI voices and, for each voice, which models accept it, with models
 * combined as bit flags.
 */
namespace YukkuriMovieMaker.Voice.OpenAI
{
    class OpenAITTSSpeaker
    {
        /// <summary>
        /// Eleven entries. Ballad and verse carry only gpt_4o_mini_tts, and the other nine are
        /// flagged for both tts_1 and gpt_4o_mini_tts, so a filter by model must test the flag
        /// rather than compare for equality.
        /// </summary>
        public static OpenAITTSSpeaker[] Speakers { get; } =
        [
            new OpenAITTSSpeaker("alloy", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("ash", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("ballad", OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("coral", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("echo", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("fable", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("onyx", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("nova", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("sage", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("shimmer", OpenAITTSModel.tts_1 | OpenAITTSModel.gpt_4o_mini_tts),
            new OpenAITTSSpeaker("verse", OpenAITTSModel.gpt_4o_mini_tts),
        ];

        /// <summary>
        /// Instances cannot change after construction, and the shared Speakers array is the only
        /// place here that builds them.
        /// </summary>
        public OpenAITTSSpeaker(string key, OpenAITTSModel model)
        {
            Key = key;
            Model = model;
        }

        public string Key { get; }
        public OpenAITTSModel Model { get; }
    }
}
