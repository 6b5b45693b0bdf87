/*
 * Carries the message raised when StartHost hits the checked COM error.
 */
using System;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    public class CeVIOVersionException : Exception
    {
        public CeVIOVersionException(string message) : base(message)
        { }
    }
}
