using System.IO.Pipes;

namespace YukkuriMovieMaker.Win64Service
{
    static class Program
    {
        /// <summary>
        /// The editor starts this process with the pipe name as its only argument.
        /// The server runs on its own thread; the Application's dispatcher on this thread runs the commands it hands over.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var app = new Application();
            new Thread(() => Server.Run(args[0], NamedPipeServerStream.MaxAllowedServerInstances)) { IsBackground = true }.Start();
            app.Run();
        }
    }
}
