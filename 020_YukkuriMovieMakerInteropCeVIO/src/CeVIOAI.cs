/*
 * Same facade as the CeVIO class, but bound to the CeVIO AI classes through ServiceControl2 and
 * Talker2V40, with an extra phoneme query. The controller and talker are static, created once and
 * shared. StartHost runs before each talker use, and settings left on the talker by one call carry
 * into the next.
 */
using System.Runtime.InteropServices;
using System.Reflection;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    public class CeVIOAI
    {
        private static ServiceControl2 controller = new ServiceControl2();
        private static Talker2V40 talker = new Talker2V40();

        public static bool IsInstalled => controller.IsEnabled;
        public static string[] Voices
        {
            get
            {
                StartHost();
                return talker.AvailableCasts;
            }
        }

        /// <summary>
        /// The HResult filter matches the same COMException as in CeVIO; only the message differs,
        /// naming the other product.
        /// </summary>
        private static void StartHost()
        {
            try
            {
                if (!controller.IsHostStarted)
                    controller.StartHost(false);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is COMException ex2 && ex2.HResult == -2146233077)
            {
                throw new CeVIOVersionException("CeVIO Creative Studio と同時使用するためには、 CeVIO AI を 8.0.23.0 以降に更新する必要があります");
            }
        }

        /// <summary>
        /// Returns null on success or a message when OutputWaveToFile reports false; Volume is
        /// forced to 100 on every call.
        /// </summary>
        public static string CreateVoice(string cast, string koe, uint speed, uint tone, uint alpha, uint toneScale, uint[] parameter, string filepath)
        {
            StartHost();
            talker.Cast = cast;
            talker.Volume = 100;
            talker.Speed = speed;
            talker.Tone = tone;
            talker.Alpha = alpha;
            talker.ToneScale = toneScale;

            for (int i = 0; i < parameter.Length; i++)
            {
                if (talker.Components.Length <= i)
                    break;
                talker.Components[i].Value = parameter[i];
            }
            if (!talker.OutputWaveToFile(koe, filepath))
                return "ファイルを生成できませんでした";


            return null;
        }

        public static PhonemeDataArray2 GetPhonemes(string text)
        {
            StartHost();
            return talker.GetPhonemes(text);
        }

        public static string[] GetComponents(string cast)
        {
            StartHost();
            talker.Cast = cast;
            // The component count is read once, but each loop step still fetches a new collection
            // from COM to read one name.
            var count = talker.Components.Length;
            var list = new string[count];
            for (int i = 0; i < count; i++)
            {
                list[i] = talker.Components[i].Name;
            }
            return list;
        }
    }
}
