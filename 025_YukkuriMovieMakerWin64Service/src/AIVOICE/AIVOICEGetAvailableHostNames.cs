/*
 * Lists the host names the TtsControl reports as available, without reading any request arguments
 * and without calling Run. The reply is "success", an Int32 count, then each name; on failure it
 * is "error", the message and the stack trace.
 */
using AI.Talk.Editor.Api;
using System.IO;
using System;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICEGetAvailableHostNames : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter stream)
        {
            try
            {
                var control = new TtsControl();
                var hostNames = control.GetAvailableHostNames();
                stream.Write("success");
                stream.Write(hostNames.Length);
                foreach (var hostName in hostNames)
                {
                    stream.Write(hostName);
                }
            }
            catch (Exception ex)
            {
                stream.Write("error");
                stream.Write(ex.Message);
                stream.Write(ex.StackTrace);
            }
        }
    }
}
