/*
 * Same as the AI helper but with the RemoteService prefix; the Type is null when the ProgID is not
 * registered.
 */
using System;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class CeVIOHelper
    {
        public static string GetCeVIOProgID(string ClassName) => "CeVIO.Talk.RemoteService." + ClassName;
        public static Type GetCeVIOClassType(string ClassName) => Type.GetTypeFromProgID(GetCeVIOProgID(ClassName));
    }
}
