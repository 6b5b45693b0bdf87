/*
 * Declares the mask variants of every geometry shape and a factory that picks one by
 * MaskShapeType. Each variant inherits its shape's geometry and exo output. It overrides only
 * StrokeThickness and Brush, returning the base values but marking them with
 * Display(AutoGenerateFilter = false) and Newtonsoft JsonIgnore so that serialization of the mask
 * skips them. Because the getters still return the base objects, geometry and exo code keep
 * reading stroke and color, as the fan mask's track3 and color= lines do.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// Arrow mask; the factory maps MaskShapeType.Arrow here.
    /// </summary>
    class ArrowMaskShapeParameter : ArrowShapeParameter
    {
        public ArrowMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        /// <summary>
        /// Parameterless constructor used for JSON; it passes a null store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public ArrowMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Circle mask, mapped from MaskShapeType.Circle.
    /// </summary>
    class CircleMaskShapeParameter : CircleShapeParameter
    {
        public CircleMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public CircleMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Background mask, mapped from MaskShapeType.Background.
    /// </summary>
    class BackgroundMaskShapeParameter : BackgroundShapeParameter
    {
        public BackgroundMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public BackgroundMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Triangle mask, mapped from MaskShapeType.Triangle.
    /// </summary>
    class TriangleMaskShapeParameter : TriangleShapeParameter
    {
        public TriangleMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public TriangleMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Rectangle mask; note that the factory maps MaskShapeType.Quadrilateral to it.
    /// </summary>
    class RectangleMaskShapeParameter : RectangleShapeParameter
    {
        public RectangleMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public RectangleMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Pentagon mask, mapped from MaskShapeType.Pentagon.
    /// </summary>
    class PentagonMaskShapeParameter : PentagonShapeParameter
    {
        public PentagonMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public PentagonMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Hexagon mask, mapped from MaskShapeType.Hexagon.
    /// </summary>
    class HexagonMaskShapeParameter : HexagonShapeParameter
    {
        public HexagonMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public HexagonMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Star mask, mapped from MaskShapeType.Star.
    /// </summary>
    class StarMaskShapeParameter : StarShapeParameter
    {
        public StarMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public StarMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Fan mask; its mask exo text comes from FanShapeParameter.CreateMaskExoFilter, which still
    /// writes StrokeThickness and the brush color.
    /// </summary>
    class FanMaskShapeParameter : FanShapeParameter
    {
        public FanMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public FanMaskShapeParameter() : this(null!)
        {
        }
    }

    /// <summary>
    /// Turns a MaskShapeType into the mask parameter type registered for it; Default is one shared
    /// instance.
    /// </summary>
    public class MaskShapeParameterFactory : ParameterFactoryBase<MaskShapeType, GeometryShapeParameterBase>
    {
        public static MaskShapeParameterFactory Default { get; } = new MaskShapeParameterFactory();

        /// <summary>
        /// The expression body builds a new dictionary on each call. A MaskShapeType added later
        /// needs an entry here, and each listed type must be a GeometryShapeParameterBase.
        /// </summary>
        protected override Dictionary<MaskShapeType, Type> GetParameterTypes() => new()
        {
            { MaskShapeType.Background, typeof(BackgroundMaskShapeParameter) },
            { MaskShapeType.Circle, typeof(CircleMaskShapeParameter) },
            { MaskShapeType.Triangle, typeof(TriangleMaskShapeParameter) },
            { MaskShapeType.Quadrilateral, typeof(RectangleMaskShapeParameter) },
            { MaskShapeType.Pentagon, typeof(PentagonMaskShapeParameter) },
            { MaskShapeType.Hexagon, typeof(HexagonMaskShapeParameter) },
            { MaskShapeType.Star, typeof(StarMaskShapeParameter) },
            { MaskShapeType.RoundedRectangle, typeof(RoundedRectangleMaskShapeParameter) },
            { MaskShapeType.Fan, typeof(FanMaskShapeParameter) },
            { MaskShapeType.Wedge, typeof(WedgeMaskShapeParameter) },
            { MaskShapeType.Arrow, typeof(ArrowMaskShapeParameter) },
            { MaskShapeType.Superformula, typeof(SuperformulaMaskShapeParameter) },
        };
    }
    /// <summary>
    /// Rounded rectangle mask; its mask exo text comes from
    /// RoundedRectangleShapeParameter.CreateMaskExoFilter.
    /// </summary>
    class RoundedRectangleMaskShapeParameter : RoundedRectangleShapeParameter
    {
        public RoundedRectangleMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public RoundedRectangleMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Wedge mask, mapped from MaskShapeType.Wedge.
    /// </summary>
    class WedgeMaskShapeParameter : WedgeShapeParameter
    {
        public WedgeMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public WedgeMaskShapeParameter() : this(null!)
        {
        }
    }
    /// <summary>
    /// Superformula mask, mapped from MaskShapeType.Superformula.
    /// </summary>
    class SuperformulaMaskShapeParameter : SuperformulaShapeParameter
    {
        public SuperformulaMaskShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Animation StrokeThickness => base.StrokeThickness;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Texts))]
        [Newtonsoft.Json.JsonIgnore]
        public override Plugin.Brush.Brush Brush => base.Brush;

        [Obsolete("JsonSerializer用")]
        public SuperformulaMaskShapeParameter() : this(null!)
        {
        }
    }
}
