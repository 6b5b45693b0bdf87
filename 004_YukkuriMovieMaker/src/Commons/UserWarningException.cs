/*
 * Exception whose message fills the localized warning template with the caller's message and the
 * inner exception's message, keeping the inner exception attached.
 */
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Commons
{
    public class UserWarningException : Exception
    {
        /// <summary>
        /// A null innerException gives a null second format argument, which string.Format renders
        /// as empty text.
        /// </summary>
        public UserWarningException(string message, Exception? innerException) : base(string.Format(Texts.UserWarningExceptionMessage, message, innerException?.Message), innerException)
        {
        }
    }
}
