/*
 * Defines the editable settings of a line shape and the plugin that creates them. The settings
 * cover the path (points, line type, closure), the stroke (thickness, length, dashes, caps, joins,
 * stroke and fill brushes), and optional tip and base shapes, each of which is another shape
 * plugin with its own parameter object. Rendering hands this parameter to LineShapeSource, and exo
 * export yields no filters. A nested store class snapshots every setting so the base class can
 * save and restore it through a SharedDataStore. BeginEdit records the line type and the tip and
 * base types, and EndEditAsync compares against them to rebuild points and the tip and base
 * parameter objects.
 */
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Resources.Localization;
using Texts = YukkuriMovieMaker.Resources.Localization.Texts;
using System.Collections.Immutable;
using YukkuriMovieMaker.Json;
using System.Linq;

namespace YukkuriMovieMaker.Shape
{
    using Brush = YukkuriMovieMaker.Plugin.Brush.Brush;
    /// <summary>
    /// 線図形パラメータのシェイプ
    /// </summary>
    internal class LineShapeParameter : ShapeParameterBase, IFileItem, IResourceItem
    {
        /// <summary>
        /// Sets the defaults and passes sharedData to the base class. The tip and base parameter
        /// fields are left null because both types start as LineShapePlugin, which EndEditAsync
        /// also treats as having no separate parameter object.
        /// </summary>
        public LineShapeParameter(SharedDataStore? sharedData) : base(sharedData)
        {
            // Kept as text and only shown in the editor when DashStyle is Custom, so changing
            // DashStyle never discards it.
            dashPattern = "10,2,1,2";

            // Each Animation gets a default followed by the bounds it is held to, e.g. thickness
            // starts at 6 and stays within 0 to 100000 even though its slider spans 0 to 100.
            Thickness = new Animation(6, 0, 100000);
            LengthRate = new Animation(100, 0, 100000);
            DashOffset = new Animation(0, -100000, 100000);
            // The default path is a single horizontal segment from x = -100 to x = 100, 200 units
            // long and centred on the origin.
            points = ImmutableList.Create(new LineShapePoint(-100, 0), new LineShapePoint(100, 0));
            Brush = new();
            // The fill is a solid colour whose alpha is 0, so a new line draws no visible fill
            // even when it is closed.
            FillBrush = new()
            {
                Type = typeof(SolidColorBrushPlugin),
                Parameter = new SolidColorBrushParameter() { Color = System.Windows.Media.Color.FromArgb(0, 0, 0, 0) },
            };
            dashCap = LineShapeCapStyle.Round;
            startCap = LineShapeCapStyle.Round;
            endCap = LineShapeCapStyle.Round;
            lineJoin = LineShapeLineJoin.Round;
            MiterLimit = new Animation(100, 0, 100000);

            // LineShapePlugin doubles as the "no tip/base shape" choice; see EndEditAsync for how
            // switching to or from it is handled.
            tipShapeType = typeof(LineShapePlugin);
            TipAngle = new Animation(0, -100000, 100000);
            baseShapeType = typeof(LineShapePlugin);
            BaseAngle = new Animation(0, -100000, 100000);
        }

        /// <summary>
        /// Builds the same defaults without shared data.
        /// </summary>
        public LineShapeParameter() : this(null)
        {
        }
        
        private LineType lineType;
        [Display(Name = nameof(Texts.LineShapeParameterLineTypeName), Description = nameof(Texts.LineShapeParameterLineTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public LineType LineType { get => lineType; set => Set(ref lineType, value); }

        private LineShapeDashStyle dashStyle;
        [Display(Name = nameof(Texts.LineShapeParameterDashStyleName), Description = nameof(Texts.LineShapeParameterDashStyleDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public LineShapeDashStyle DashStyle { get => dashStyle; set => Set(ref dashStyle, value); }

        /// <summary>
        /// Visible in the editor only while DashStyle is Custom, through the EnumEqualsVisibility
        /// attribute.
        /// </summary>
        private string dashPattern;
        [Display(Name = nameof(Texts.LineShapeParameterCustomDashPatternName), Description = nameof(Texts.LineShapeParameterCustomDashPatternDesc), ResourceType = typeof(Texts))]
        [TextEditor(AcceptsReturn = false)]
        [EnumEqualsVisibility<LineShapeDashStyle>(nameof(DashStyle), LineShapeDashStyle.Custom)]
        public string DashPattern { get => dashPattern; set => Set(ref dashPattern, value); }

        [Display(Name = nameof(Texts.LineShapeParameterThicknessName), Description = nameof(Texts.LineShapeParameterThicknessDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Thickness { get; }

        [Display(Name = nameof(Texts.LineShapeParameterLengthName), Description = nameof(Texts.LineShapeParameterLengthDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation LengthRate { get; }

        [Display(Name = nameof(Texts.LineShapeParameterOffsetName), Description = nameof(Texts.LineShapeParameterOffsetDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation DashOffset { get; }

        private bool isClosed;
        [Display(Name = nameof(Texts.LineShapeParameterClosedName), Description = nameof(Texts.LineShapeParameterClosedDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsClosed { get => isClosed; set => Set(ref isClosed, value); }

        /// <summary>
        /// The list is immutable, so edits must assign a new list through the setter; that is what
        /// makes Set raise the change notification.
        /// </summary>
        private ImmutableList<LineShapePoint> points;

        [Display(GroupName = nameof(Texts.LineShapeParameterPointsGroupName), ResourceType = typeof(Texts))]
        [LinePointEditor]
        public ImmutableList<LineShapePoint> Points { get => points; set => Set(ref points, value); }

        [Display(GroupName = nameof(Texts.LineShapeParameterBrushGroupName), ResourceType = typeof(Texts), AutoGenerateField = true)]
        public Brush Brush { get; }

        [Display(GroupName = nameof(Texts.LineShapeParameterFillBrushGroupName), ResourceType = typeof(Texts), AutoGenerateField = true)]
        public Brush FillBrush { get; }

        private LineShapeCapStyle dashCap;

        [Display(GroupName = nameof(Texts.LineShapeParameterDashGroupName), Name = nameof(Texts.LineShapeParameterDashCapName), Description = nameof(Texts.LineShapeParameterDashCapDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        [DotVisibility]
        public LineShapeCapStyle DashCap { get => dashCap; set => Set(ref dashCap, value); }

        private LineShapeCapStyle startCap;

        [Display(GroupName = nameof(Texts.LineShapeParameterRoundGroupName), Name = nameof(Texts.LineShapeParameterStartCapName), Description = nameof(Texts.LineShapeParameterStartCapDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public LineShapeCapStyle StartCap { get => startCap; set => Set(ref startCap, value); }

        private LineShapeCapStyle endCap;

        [Display(GroupName = nameof(Texts.LineShapeParameterRoundGroupName), Name = nameof(Texts.LineShapeParameterEndCapName), Description = nameof(Texts.LineShapeParameterEndCapDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public LineShapeCapStyle EndCap { get => endCap; set => Set(ref endCap, value); }

        private LineShapeLineJoin lineJoin;

        [Display(GroupName = nameof(Texts.LineShapeParameterRoundGroupName), Name = nameof(Texts.LineShapeParameterLineJoinName), Description = nameof(Texts.LineShapeParameterLineJoinDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public LineShapeLineJoin LineJoin { get => lineJoin; set => Set(ref lineJoin, value); }

        [Display(GroupName = nameof(Texts.LineShapeParameterRoundGroupName), Name = nameof(Texts.LineShapeParameterMiterLimitName), Description = nameof(Texts.LineShapeParameterMiterLimitDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        [MiterVisibility]
        public Animation MiterLimit { get; }

        private Type tipShapeType;
        [Display(GroupName = nameof(Texts.LineShapeParameterTipShapeGroupName), Name = nameof(Texts.LineShapeParameterTipShapeTypeName), Description = nameof(Texts.LineShapeParameterTipShapeTypeDesc), ResourceType = typeof(Texts))]
        [ShapeTypeComboBox]
        public Type TipShapeType { get => tipShapeType; set => Set(ref tipShapeType, value); }

        /// <summary>
        /// Null while TipShapeType is LineShapePlugin; otherwise it is created by that plugin in
        /// EndEditAsync.
        /// </summary>
        private IShapeParameter tipShapeParameter;
        [Display(GroupName = nameof(Texts.LineShapeParameterTipShapeGroupName), ResourceType = typeof(Texts), AutoGenerateField = true)]
        public IShapeParameter TipShapeParameter { get => tipShapeParameter; set => Set(ref tipShapeParameter, value); }

        [Display(GroupName = nameof(Texts.LineShapeParameterTipShapeGroupName), Name = nameof(Texts.LineShapeParameterTipShapeAngleName), Description = nameof(Texts.LineShapeParameterTipShapeAngleDesc), Order = 9999, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation TipAngle { get; }

        /// <summary>
        /// Stored with the tip angle; how it combines with TipAngle is decided by the code that
        /// draws the tip.
        /// </summary>
        private bool isTipAngleFixed;
        [Display(GroupName = nameof(Texts.LineShapeParameterTipShapeGroupName), Name = nameof(Texts.LineShapeParameterTipShapeFixAngleName), Description = nameof(Texts.LineShapeParameterTipShapeFixAngleDesc), Order = 9999, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsTipAngleFixed { get => isTipAngleFixed; set => Set(ref isTipAngleFixed, value); }

        private Type baseShapeType;
        [Display(GroupName = nameof(Texts.LineShapeParameterBaseShapeGroupName), Name = nameof(Texts.LineShapeParameterTipShapeTypeName), Description = nameof(Texts.LineShapeParameterTipShapeTypeDesc), ResourceType = typeof(Texts))]
        [ShapeTypeComboBox]
        public Type BaseShapeType { get => baseShapeType; set => Set(ref baseShapeType, value); }

        /// <summary>
        /// Same lifecycle as TipShapeParameter, but for the base end of the line.
        /// </summary>
        private IShapeParameter baseShapeParameter;
        [Display(GroupName = nameof(Texts.LineShapeParameterBaseShapeGroupName), ResourceType = typeof(Texts), AutoGenerateField = true)]
        public IShapeParameter BaseShapeParameter { get => baseShapeParameter; set => Set(ref baseShapeParameter, value); }

        [Display(GroupName = nameof(Texts.LineShapeParameterBaseShapeGroupName), Name = nameof(Texts.LineShapeParameterTipShapeAngleName), Description = nameof(Texts.LineShapeParameterTipShapeAngleDesc), Order = 9999, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation BaseAngle { get; }

        private bool isBaseAngleFixed;
        [Display(GroupName = nameof(Texts.LineShapeParameterBaseShapeGroupName), Name = nameof(Texts.LineShapeParameterTipShapeFixAngleName), Description = nameof(Texts.LineShapeParameterTipShapeFixAngleDesc), Order = 9999, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsBaseAngleFixed { get => isBaseAngleFixed; set => Set(ref isBaseAngleFixed, value); }


        /// <summary>
        /// Returns an empty sequence; LineShapePlugin reports IsExoMaskSupported as false to match.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            return [];
        }

        /// <summary>
        /// Returns an empty sequence; matches IsExoShapeSupported being false.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            return [];
        }

        /// <summary>
        /// A new source is created per call, and it reads its values from this parameter object.
        /// </summary>
        public override IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new LineShapeSource(devices, this);
        }

        /// <summary>
        /// Points are spread so every point is animated on its own, and the tip and base parameters
        /// are listed so their animations count as part of this item.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            Thickness,
            LengthRate,
            Brush,
            FillBrush,
            MiterLimit,
            DashOffset,
            .. Points,
            TipShapeParameter,
            TipAngle,
            BaseShapeParameter,
            BaseAngle,
        ];

        /// <summary>
        /// Snapshot of every setting that holds no references into the parameter it came from.
        /// Animations and brushes are copied into its own instances, points are cloned one by one,
        /// and the nested tip and base parameters are deep-copied with a JSON round trip.
        /// </summary>
        class LineShapeStore
        {
            public LineShapeStore(LineShapeParameter parameter)
            {
                LineType = parameter.LineType;
                Thickness.CopyFrom(parameter.Thickness);
                LengthRate.CopyFrom(parameter.LengthRate);
                IsClosed = parameter.IsClosed;
                Brush.CopyFrom(parameter.Brush);
                FillBrush.CopyFrom(parameter.FillBrush);
                // Each point is cloned so that later edits to the live points cannot change the
                // snapshot.
                Points = parameter.Points.Select(x => x.GetClone()).ToArray().ToImmutableList();
                DashStyle = parameter.DashStyle;
                DashPattern = parameter.DashPattern;
                DashCap = parameter.DashCap;
                DashOffset.CopyFrom(parameter.DashOffset);
                StartCap = parameter.StartCap;
                EndCap = parameter.EndCap;
                LineJoin = parameter.LineJoin;
                MiterLimit.CopyFrom(parameter.MiterLimit);
                TipShapeType = parameter.TipShapeType;
                // A JSON round trip copies the nested parameter, so the snapshot does not share
                // the plugin's object graph.
                TipShapeParameter = Json.Json.GetClone(parameter.TipShapeParameter);
                TipAngle.CopyFrom(parameter.TipAngle);
                IsTipAngleFixed = parameter.IsTipAngleFixed;
                BaseShapeType = parameter.BaseShapeType;
                BaseShapeParameter = Json.Json.GetClone(parameter.BaseShapeParameter);
                BaseAngle.CopyFrom(parameter.BaseAngle);
                IsBaseAngleFixed = parameter.IsBaseAngleFixed;
            }

            public LineType LineType { get; set; }
            /// <summary>
            /// These initial values are overwritten by the constructor's CopyFrom calls, e.g.
            /// Thickness becomes the parameter's thickness rather than 1.
            /// </summary>
            public Animation Thickness { get; set; } = new Animation(1, 0, 100000);
            /// <summary>
            /// Getter-only animations cannot be replaced, so they are filled with CopyFrom.
            /// </summary>
            public Animation LengthRate { get; } = new Animation(100, 0, 100000);
            public bool IsClosed { get; set; }
            public Brush Brush { get; set; } = new();
            public Brush FillBrush { get; set; } = new();
            public ImmutableList<LineShapePoint> Points { get; set; } = [];
            public LineShapeDashStyle DashStyle { get; set; }
            public string DashPattern { get; set; } = "1,1";
            public LineShapeCapStyle DashCap { get; set; }
            public Animation DashOffset { get; set; } = new Animation(0, -100000, 100000);
            public LineShapeCapStyle StartCap { get; set; }
            public LineShapeCapStyle EndCap { get; set; }
            public Animation MiterLimit { get; set; } = new Animation(100, 0, 100000);
            public LineShapeLineJoin LineJoin { get; set; }

            public Type TipShapeType { get; set; }
            public IShapeParameter TipShapeParameter { get; set; }
            public Animation TipAngle { get; } = new Animation(0, -100000, 100000);
            public bool IsTipAngleFixed{ get; set; }

            public Type BaseShapeType { get; set; }
            public IShapeParameter BaseShapeParameter { get; set; }
            public Animation BaseAngle { get; } = new Animation(0, -100000, 100000);
            public bool IsBaseAngleFixed { get; set; }

            /// <summary>
            /// Writes the snapshot back through the parameter's setters, so every change goes
            /// through Set and raises notifications. Points and nested parameters are cloned again,
            /// so one store can be applied more than once without two parameters sharing objects.
            /// </summary>
            public void ApplyTo(LineShapeParameter parameter)
            {
                parameter.LineType = LineType;
                parameter.Thickness.CopyFrom(Thickness);
                parameter.LengthRate.CopyFrom(LengthRate);
                parameter.IsClosed = IsClosed;
                parameter.Brush.CopyFrom(Brush);
                parameter.FillBrush.CopyFrom(FillBrush);
                parameter.Points = Points.Select(x => x.GetClone()).ToArray().ToImmutableList();
                parameter.DashStyle = DashStyle;
                parameter.DashPattern = DashPattern;
                parameter.DashCap = DashCap;
                parameter.DashOffset.CopyFrom(DashOffset);
                parameter.StartCap = StartCap;
                parameter.EndCap = EndCap;
                parameter.LineJoin = LineJoin;
                parameter.MiterLimit.CopyFrom(MiterLimit);
                parameter.TipShapeType = TipShapeType;
                parameter.TipShapeParameter = Json.Json.GetClone(TipShapeParameter);
                parameter.TipAngle.CopyFrom(TipAngle);
                parameter.IsTipAngleFixed = IsTipAngleFixed;
                parameter.BaseShapeType = BaseShapeType;
                parameter.BaseShapeParameter = Json.Json.GetClone(BaseShapeParameter);
                parameter.BaseAngle.CopyFrom(BaseAngle);
                parameter.IsBaseAngleFixed = IsBaseAngleFixed;
            }
        }

        #region シェイプデータ保存Do

        /// <summary>
        /// When the store holds no LineShapeStore, the method returns early and the parameter keeps
        /// its current values.
        /// </summary>
        protected override void LoadSharedData(SharedDataStore store)
        {
            var data = store.Load<LineShapeStore>();
            if (data is null)
                return;
            data.ApplyTo(this);
        }

        /// <summary>
        /// Saves a new snapshot each time, so values saved earlier are not mutated by later edits.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore store)
        {
            store.Save(new LineShapeStore(this));
        }

        #endregion

        #region 編集

        /// <summary>
        /// Captured in BeginEdit and compared in EndEditAsync; BeginEdit must run first, or these
        /// hold default values and a change may be detected that the user never made.
        /// </summary>
        LineType oldLineType;
        Type oldTipShapeType;
        Type oldBaseShapeType;

        public override void BeginEdit()
        {
            base.BeginEdit();
            oldLineType = LineType;
            oldTipShapeType = TipShapeType;
            oldBaseShapeType = BaseShapeType;
        }

        public override ValueTask EndEditAsync()
        {
            if (oldLineType != LineType)
            {
                // Rebuilds the points for the new line type from the existing ones. Straight and
                // QuadraticBezier share the plain point type, and CubicBezier converts to
                // CubicBezierLineShapePoint. Any other enum value throws
                // InvalidEnumArgumentException.
                Points = LineType switch
                {
                    LineType.Straight or LineType.QuadraticBezier => ImmutableList.Create(LineShapePoint.FromPoints(Points).ToArray()),
                    LineType.CubicBezier => ImmutableList.Create(CubicBezierLineShapePoint.FromPoints(Points).ToArray()),
                    _ => throw new InvalidEnumArgumentException(),
                };
            }
            // Switching to LineShapePlugin stashes the current tip parameter's shared data and
            // clears the parameter. Switching to another plugin builds its parameter from the
            // current parameter's shared data, or from the stash if the tip was LineShapePlugin.
            // For example, plugin A to line to plugin B seeds B with A's stashed data, and the
            // stash is then cleared.
            if(oldTipShapeType != TipShapeType)
            {
                if (TipShapeType == typeof(LineShapePlugin))
                {
                    tipSharedDataStore = TipShapeParameter?.GetSharedData();
                    TipShapeParameter = null;
                }
                else
                {
                    TipShapeParameter = ShapeFactory.GetPlugin(TipShapeType).CreateShapeParameter(TipShapeParameter?.GetSharedData() ?? tipSharedDataStore);
                    tipSharedDataStore = null;
                }
            }
            // Same switching rules as the tip, using baseSharedDataStore as its stash.
            if(oldBaseShapeType != BaseShapeType)
            {
                if (BaseShapeType == typeof(LineShapePlugin))
                {
                    baseSharedDataStore = BaseShapeParameter?.GetSharedData();
                    BaseShapeParameter = null;
                }
                else
                {
                    BaseShapeParameter = ShapeFactory.GetPlugin(BaseShapeType).CreateShapeParameter(BaseShapeParameter?.GetSharedData() ?? baseSharedDataStore);
                    baseSharedDataStore = null;
                }
            }
            // The base call comes last so it runs after the points and the nested parameters have
            // been replaced.
            return base.EndEditAsync();
        }

        /// <summary>
        /// Hold the shared data of a tip or base parameter while that end is set to
        /// LineShapePlugin, so choosing another shape later can restore settings; null otherwise.
        /// </summary>
        SharedDataStore tipSharedDataStore;
        SharedDataStore baseSharedDataStore;

        /// <summary>
        /// Lazy iterator that yields files in a fixed order: stroke brush, fill brush, tip
        /// parameter, base parameter. A tip or base parameter that is null or does not implement
        /// IFileItem adds nothing, and `?? []` covers a null sequence from either.
        /// </summary>
        public IEnumerable<string> GetFiles()
        {
            foreach (var item in Brush.GetFiles())
            {
                yield return item;
            }
            foreach (var item in FillBrush.GetFiles())
            {
                yield return item;
            }
            if(TipShapeParameter is IFileItem tipFile)
            {
                foreach (var item in tipFile.GetFiles() ?? [])
                {
                    yield return item;
                }
            }
            if(BaseShapeParameter is IFileItem baseFile)
            {
                foreach (var item in baseFile.GetFiles() ?? [])
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Forwards the rename to the same four holders that GetFiles reads, so both methods cover
        /// the same files.
        /// </summary>
        public void ReplaceFile(string from, string to)
        {
            Brush.ReplaceFile(from, to);
            FillBrush.ReplaceFile(from, to);
            if (TipShapeParameter is IFileItem tipFile)
                tipFile.ReplaceFile(from, to);
            if (BaseShapeParameter is IFileItem baseFile)
                baseFile.ReplaceFile(from, to);
        }

        /// <summary>
        /// Yields the brushes' resources and those of the nested parameters that implement
        /// IResourceItem. It then adds a resource for each of the tip and base plugin types
        /// whenever TryCreateFromPlugin succeeds, including when the type is LineShapePlugin.
        /// </summary>
        public IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in Brush.GetResources())
            {
                yield return item;
            }
            foreach (var item in FillBrush.GetResources())
            {
                yield return item;
            }
            if (TipShapeParameter is IResourceItem tipFile)
            {
                foreach (var item in tipFile.GetResources())
                {
                    yield return item;
                }
            }
            if (BaseShapeParameter is IResourceItem baseFile)
            {
                foreach (var item in baseFile.GetResources())
                {
                    yield return item;
                }
            }
            if (TimelineResource.TryCreateFromPlugin(TipShapeType, out var resource))
                yield return resource;
            if (TimelineResource.TryCreateFromPlugin(BaseShapeType, out var resource2))
                yield return resource2;
        }

        #endregion
    }


    /// <summary>
    /// 線図形プラグイン
    /// </summary>
    internal class LineShapePlugin : IShapePlugin
    {
        /// <summary>
        /// Both exo flags are false, matching the empty exo filter methods on the parameter.
        /// </summary>
        public bool IsExoShapeSupported => false;
        public bool IsExoMaskSupported => false;
        public string Name => Texts.LineShapePluginName;

        /// <summary>
        /// The shared data goes to the parameter's base constructor, which lets EndEditAsync carry
        /// a previous shape's settings into a new line tip or base.
        /// </summary>
        public IShapeParameter CreateShapeParameter(SharedDataStore sharedData)
        {
            return new LineShapeParameter(sharedData);
        }
    }

}
