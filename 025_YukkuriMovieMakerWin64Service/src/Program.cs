using System.IO.Pipes;

namespace YukkuriMovieMaker.Win64Service
{
    static class Program
    {
        /// <summary>
        /// The editor starts this process with the pipe name as its only argument.
        /// </summary>
        [STAThread]
        static void Main(string[] args) => Server.Run(args[0], NamedPipeServerStream.MaxAllowedServerInstances);
    }
}
