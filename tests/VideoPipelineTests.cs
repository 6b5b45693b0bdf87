using System.Collections.Immutable;
using System.Numerics;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using Xunit;
using FrameTime = YukkuriMovieMaker.Player.Video.FrameTime;

namespace YukkuriMovieMaker.Tests;

/// <summary>The frame loop of the export, the time mapping of the sources, the effect processors' timing and the registration PluginLoader relies on.</summary>
public class VideoPipelineTests
{
    static EffectDescription At(int frame, int length, int fps = 30) =>
        new(new TimelineItemSourceDescription(
                new TimelineSourceDescription(new System.Drawing.Size(1920, 1080), new FrameTime(frame, fps), new FrameTime(length, fps), fps, TimelineSourceUsage.Exporting, Guid.Empty, []),
                frame, length, 0),
            new DrawDescription(default, default, Vector2.One, default, Matrix4x4.Identity, InterpolationMode.Linear, 1d, false, ImmutableList<VideoEffectController>.Empty),
            0, 1, 0, 1);

    static DrawDescription Run(IVideoEffect effect, int frame, int length) =>
        effect.CreateVideoEffect(null!).Update(At(frame, length));

    [Theory]
    [InlineData(44100, 30)]
    [InlineData(48000, 29)]
    [InlineData(48000, 60)]
    public void Export_AudioOfEachFrameAddsUpToTheWholeLength(int hz, int fps)
    {
        long written = 0;
        var counts = new List<int>();
        for (int frame = 0; frame < fps * 3; frame++)
        {
            var samples = VideoFileWriter.VideoFileWriter.GetAudioSampleCount(frame, fps, hz, written);
            counts.Add(samples);
            written += samples;
        }
        Assert.Equal(hz * 3L, written);
        // no frame takes more than one sample above its share
        Assert.True(counts.Max() - counts.Min() <= 1);
        // what was already written beyond the frame's end is not written again
        Assert.Equal(0, VideoFileWriter.VideoFileWriter.GetAudioSampleCount(0, fps, hz, hz));
    }

    [Fact]
    public void SourceTime_LoopsIntoTheDurationAndKeepsTheBiasInsideTheSource()
    {
        var ten = TimeSpan.FromTicks(10);
        Assert.Equal(TimeSpan.FromTicks(7), VideoSourceTime.GetLoopedTime(TimeSpan.FromTicks(-3), ten));
        Assert.Equal(TimeSpan.FromTicks(3), VideoSourceTime.GetLoopedTime(TimeSpan.FromTicks(23), ten));
        Assert.Equal(TimeSpan.Zero, VideoSourceTime.GetLoopedTime(TimeSpan.FromSeconds(5), TimeSpan.Zero));

        var t = TimeSpan.FromSeconds(1);
        Assert.Equal(t + VideoSourceTime.FrameBoundaryBias, VideoSourceTime.AddBias(t, null));
        Assert.Equal(t + VideoSourceTime.FrameBoundaryBias, VideoSourceTime.AddBias(t, TimeSpan.FromSeconds(2)));
        // the bias would carry the time onto the source's end: the time stays as it is
        Assert.Equal(t, VideoSourceTime.AddBias(t, t + TimeSpan.FromTicks(50)));
    }

    [Fact]
    public void InOutFade_EasesFromValueAtBothEdgesAndIsOpaqueBetween()
    {
        var fade = new Project.Effects.InOutFadeEffect { EffectTimeSeconds = 0.3, EasingType = EasingType.Linear };
        // 90 frames at 30 fps, 9 frames of fade at each edge
        Assert.Equal(0, Run(fade, 0, 90).Opacity, 6);
        Assert.Equal(1 / 3d, Run(fade, 3, 90).Opacity, 6);
        Assert.Equal(1, Run(fade, 45, 90).Opacity, 6);
        Assert.Equal(1 / 3d, Run(fade, 87, 90).Opacity, 6);

        fade.IsOutEffect = false;
        Assert.Equal(1, Run(fade, 87, 90).Opacity, 6);
    }

    [Fact]
    public void RepeatZoom_GoesThereAndBackOnceEachSpanAroundTheMiddle()
    {
        // span 1 s, zoom 90 %, linear, centred: 105 % at the start, 95 % one span later, back after two
        var zoom = new Project.Effects.RepeatZoomEffect { EasingMode = EasingMode.In };
        Assert.Equal(1.05f, Run(zoom, 0, 300).Zoom.X, 5);
        Assert.Equal(1.00f, Run(zoom, 15, 300).Zoom.X, 5);
        Assert.Equal(0.95f, Run(zoom, 30, 300).Zoom.Y, 5);
        Assert.Equal(1.05f, Run(zoom, 60, 300).Zoom.X, 5);

        zoom.IsCentering = false;
        Assert.Equal(1.00f, Run(zoom, 0, 300).Zoom.X, 5);
        Assert.Equal(0.90f, Run(zoom, 30, 300).Zoom.X, 5);
    }

    [Fact]
    public void RandomZoom_HoldsWithinASpanAndStaysInRange()
    {
        var zoom = new Project.Effects.RandomZoomEffect();
        zoom.Zoom.From = 50;
        zoom.Span.From = 1;
        var values = Enumerable.Range(0, 300).Select(f => Run(zoom, f, 300).Zoom.X).ToArray();
        Assert.All(values, v => Assert.InRange(v, 0.5f, 1.5f));
        // the same value for the 30 frames of one span, a new one at the next
        Assert.Single(values.Take(30).Distinct());
        Assert.True(values.Chunk(30).Select(x => x[0]).Distinct().Count() > 5);

        // span 0: a new value every frame
        zoom.Span.From = 0;
        Assert.True(Enumerable.Range(0, 10).Select(f => Run(zoom, f, 300).Zoom.X).Distinct().Count() > 5);
    }

    [Fact]
    public void RotateEffects_TurnAboutXAndYOnlyIn3D()
    {
        var rotate = new Project.Effects.RotateEffect();
        rotate.X.From = 30;
        rotate.Z.From = 45;
        Assert.Equal(new Vector3(0, 0, 45), Run(rotate, 0, 30).Rotation);
        rotate.Is3D = true;
        Assert.Equal(new Vector3(30, 0, 45), Run(rotate, 0, 30).Rotation);

        var repeat = new Project.Effects.RepeatRotateEffect();
        repeat.Y.From = 20;
        Assert.Equal(0, Run(repeat, 5, 300).Rotation.Y);
        repeat.Is3D = true;
        Assert.NotEqual(0, Run(repeat, 5, 300).Rotation.Y);
    }

    static Type[] LoadableTypes(Assembly assembly)
    {
        try { return assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { return e.Types.OfType<Type>().ToArray(); }
    }

    [Fact]
    public void Registration_EveryEffectModelCarriesTheAttributePluginLoaderLooksFor()
    {
        // read from the metadata: some models hold WPF values and cannot be loaded without WPF
        using var pe = new PEReader(File.OpenRead(typeof(Project.Effects.InOutFadeEffect).Assembly.Location), PEStreamOptions.PrefetchEntireImage);
        var md = pe.GetMetadataReader();
        string NameOf(EntityHandle h) => h.Kind switch
        {
            HandleKind.TypeReference => md.GetString(md.GetTypeReference((TypeReferenceHandle)h).Name),
            HandleKind.TypeDefinition => md.GetString(md.GetTypeDefinition((TypeDefinitionHandle)h).Name),
            HandleKind.MemberReference => NameOf(md.GetMemberReference((MemberReferenceHandle)h).Parent),
            HandleKind.MethodDefinition => NameOf(md.GetMethodDefinition((MethodDefinitionHandle)h).GetDeclaringType()),
            _ => "",
        };
        bool IsModel(TypeDefinition t) => t.BaseType.IsNil ? false : t.BaseType.Kind switch
        {
            // the SDK's bases (VideoEffectBase, InOutEffectBase); this assembly's bases lead to them
            HandleKind.TypeReference => NameOf(t.BaseType) is "VideoEffectBase" or "InOutEffectBase",
            HandleKind.TypeDefinition => IsModel(md.GetTypeDefinition((TypeDefinitionHandle)t.BaseType)),
            _ => false,
        };
        var models = md.TypeDefinitions.Select(md.GetTypeDefinition)
            .Where(t => (t.Attributes & TypeAttributes.Abstract) == 0 && IsModel(t)).ToArray();
        var listed = models.Where(t => t.GetCustomAttributes().Any(a => NameOf(md.GetCustomAttribute(a).Constructor) == "VideoEffectAttribute")).ToArray();
        Assert.True(listed.Length >= 94, $"{listed.Length} video effects listed");
        // only the group item's inner effect stays out of the effect list
        Assert.Equal(["GroupedDrawingEffect"], models.Except(listed).Select(t => md.GetString(t.Name)));
        // the effect list makes a model with its public parameterless constructor
        Assert.Empty(listed.Where(t => !t.GetMethods().Select(md.GetMethodDefinition).Any(m =>
            md.GetString(m.Name) == ".ctor" && (m.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Public && md.GetBlobReader(m.Signature) is var sig && sig.ReadSignatureHeader().IsInstance && sig.ReadCompressedInteger() == 0))
            .Select(t => md.GetString(t.Name)));
    }

    [Theory]
    [InlineData(nameof(Plugin.Shape.IShapePlugin))]
    [InlineData(nameof(Plugin.Shape.IAudioSpectrumPlugin))]
    [InlineData(nameof(Plugin.Transition.ITransitionPlugin))]
    [InlineData(nameof(Plugin.Brush.IBrushPlugin))]
    public void Registration_EachPluginKindIsFoundAndHasOneDefault(string kindName)
    {
        var kind = LoadableTypes(typeof(PrimaryPluginAttribute).Assembly).Single(t => t.IsInterface && t.Name == kindName);
        var plugins = LoadableTypes(typeof(Project.Effects.InOutFadeEffect).Assembly)
            .Where(t => t is { IsAbstract: false, IsInterface: false } && t.GetInterfaces().Contains(kind)).ToArray();
        Assert.NotEmpty(plugins);
        // PluginLoader makes each with Activator.CreateInstance
        Assert.Empty(plugins.Where(t => t.GetConstructor(Type.EmptyTypes) is null).Select(t => t.FullName));
        // GetPrimaryPlugin gives the first marked one: more than one makes the default depend on load order
        Assert.Single(plugins, t => t.GetCustomAttribute<PrimaryPluginAttribute>() is not null);
    }
}
