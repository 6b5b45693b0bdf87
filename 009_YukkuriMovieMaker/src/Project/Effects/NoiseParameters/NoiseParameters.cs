/*
 * Holds three small immutable snapshot types, each storing one enum value. The cell distance data
 * takes the mode directly, while the cellular and voronoi data copy the output mode from a
 * parameter object.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

#nullable enable

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    class CellDistanceParameterData
    {
        /// <summary>
        /// Takes the mode value itself rather than a parameter, so any caller holding a mode can
        /// build it.
        /// </summary>
        public CellDistanceParameterData(CellDistanceMode distanceMode)
        {
            DistanceMode = distanceMode;
        }
        public CellDistanceMode DistanceMode { get; }
    }

    class CellularNoiseParameterData
    {
        /// <summary>
        /// The output mode is copied once and then stays read-only.
        /// </summary>
        public CellularNoiseParameterData(CellularNoiseParameter parameter)
        {
            OutputMode = parameter.OutputMode;
        }
        public CellularOutputMode OutputMode { get; }
    }

    class VoronoiNoiseParameterData
    {
        /// <summary>
        /// The output mode is copied at construction and cannot change afterwards.
        /// </summary>
        public VoronoiNoiseParameterData(VoronoiNoiseParameter parameter)
        {
            OutputMode = parameter.OutputMode;
        }
        public VoronoiOutputMode OutputMode { get; }
    }
}
