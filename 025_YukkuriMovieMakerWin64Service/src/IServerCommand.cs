/*
 * Contract for the commands that Server dispatches by class name over the pipe.
 */
using System.IO;

namespace YukkuriMovieMaker.Win64Service
{
    interface IServerCommand
    {
        bool AllowMultiThread { get; }

        void Execute(BinaryReader reader, BinaryWriter stream);
    }
}
