/*
 * Builds ProgIDs under the RemoteService2 prefix and resolves them to COM types, which are null
 * when the ProgID is unregistered.
 */
using System;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class CeVIOAIHelper
    {
        public static string GetCeVIOProgID(string ClassName) => "CeVIO.Talk.RemoteService2." + ClassName;
        public static Type GetCeVIOClassType(string ClassName) => Type.GetTypeFromProgID(GetCeVIOProgID(ClassName));
    }
}
