/*
 * Exception type with a message and optional inner exception; both constructors pass straight to
 * Exception.
 */
using System;

namespace YukkuriMovieMaker.Updater
{
    class UpdateAbortedException : Exception
    {
        public UpdateAbortedException(string message) : base(message)
        {
        }

        public UpdateAbortedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
