namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// An error whose message is meant for the user as it is (e.g. a missing MeCab dictionary).
    /// </summary>
    public class MessageException : Exception
    {
        public MessageException(string message, Exception? innerException = null) : base(message, innerException)
        {
        }
    }
}
