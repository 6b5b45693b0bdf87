/*
 * Static facade over the CeVIO Talk remote service. A shared controller starts the host on demand,
 * and a shared talker lists casts, lists a cast's components and renders text to a wave file.
 * Every public call except IsInstalled runs StartHost first. Because the talker is shared,
 * settings left by one call stay in place for the next.
 */
using System.Runtime.InteropServices;
using System.Reflection;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    public class CeVIO
    {
        private static ServiceControl controller = new ServiceControl();
        private static TalkerV40 talker = new TalkerV40();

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
        /// Starts the host only when it is not already running. A COMException with this particular
        /// HResult, wrapped by reflection, is rethrown as CeVIOVersionException.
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
                throw new CeVIOVersionException("CeVIO AI と同時使用するためには、 CeVIO AI を 8.0.23.0 以降に更新する必要があります");
            }
        }

        /// <summary>
        /// Returns null on success, or a message when OutputWaveToFile reports false.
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

            // Values are applied by index, and entries beyond the cast's component count are
            // dropped; each step reads Components from COM again.
            for(int i = 0; i < parameter.Length; i++)
            {
                if (talker.Components.Length <= i)
                    break;
                talker.Components[i].Value = parameter[i];
            }
            if (!talker.OutputWaveToFile(koe, filepath))
                return "ファイルを生成できませんでした";


            return null;
        }
        public static string[] GetComponents(string cast)
        {
            StartHost();
            talker.Cast = cast;
            var list = new string[talker.Components.Length];
            for(int i = 0; i < talker.Components.Length; i++)
            {
                list[i] = talker.Components[i].Name;
            }
            return list;
        }
    }
}
