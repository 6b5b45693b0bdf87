/*
 * Exception type for VOICEPEAK failures that carries only a message.
 */
namespace YukkuriMovieMaker.Voice;

internal class VOICEPEAKException : Exception
{
    public VOICEPEAKException(string message) : base(message)
    {
    }
}
