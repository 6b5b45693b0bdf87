/*
 * An exception that carries only a caller-supplied message and no inner exception.
 */
namespace YukkuriMovieMaker.Project
{
    public class BrokenProjectException : Exception
    {
        public BrokenProjectException(string message) : base(message)
        {
        }
    }
}
