// Stand-in for Vortice.Direct2D1 (not served by NuGet here): effect objects, their property store, and
// the custom-effect plumbing (ID2D1EffectImpl, transforms, draw info, attributes, registration metadata).
// Property values and registration metadata are real managed data; nothing is rendered.
using System.Numerics;
using System.Reflection;
using SharpGen.Runtime;
using Vortice.Mathematics;

namespace Vortice.Direct2D1;

/// <summary>Property store of an effect. Values set by index are kept and read back.</summary>
public partial class ID2D1Properties : ComObject
{
    /// <summary>
    /// Values live only in this managed dictionary, keyed by index; Direct2D keeps effect
    /// properties in the native effect, so nothing set here reaches a shader or a render.
    /// </summary>
    readonly Dictionary<int, object?> values = new();

    public ID2D1Properties(IntPtr nativePtr) : base(nativePtr) { }

    public void SetValue<T>(int index, T value) where T : unmanaged { lock (values) values[index] = value; }
    public void SetValue(int index, string value) { lock (values) values[index] = value; }
    public void SetValue(int index, byte[] value) { lock (values) values[index] = value.ToArray(); }
    public void SetValue(int index, ComObject? value) { lock (values) values[index] = value; }
    /// <summary>
    /// Throws in this stub, whereas Vortice hands the raw bytes to Direct2D's SetValue.
    /// </summary>
    public void SetValue(int index, PropertyType type, IntPtr data, int dataSize) => throw NotAvailable.Error();

    object? Raw(int index) { lock (values) return values.TryGetValue(index, out var v) ? v : null; }

    /// <summary>
    /// An index that was never set, or that holds a value of another type, gives default(T) here
    /// rather than an error or the property's Direct2D default.
    /// </summary>
    public T GetValue<T>(int index) where T : unmanaged => Raw(index) is T t ? t : default;
    public bool GetBoolValue(int index) => GetValue<bool>(index);
    public int GetIntValue(int index) => GetValue<int>(index);
    public float GetFloatValue(int index) => GetValue<float>(index);
    public Vector2 GetVector2Value(int index) => GetValue<Vector2>(index);
    public Vector4 GetVector4Value(int index) => GetValue<Vector4>(index);
}

/// <summary>An effect instance. Inputs are kept; Output needs the OS and fails here.</summary>
public partial class ID2D1Effect : ID2D1Properties
{
    readonly List<ID2D1Image?> inputs = new();

    public ID2D1Effect(IntPtr nativePtr) : base(nativePtr) { }

    /// <summary>D2D1_PROPERTY_CACHED, the system property that keeps the effect's output.</summary>
    public bool Cached { get => GetBoolValue(unchecked((int)0x80000004)); set => SetValue(unchecked((int)0x80000004), value); }

    public int InputCount
    {
        get { lock (inputs) return inputs.Count; }
        set => SetInputCount(value);
    }

    public void SetInputCount(int inputCount)
    {
        lock (inputs)
        {
            while (inputs.Count < inputCount) inputs.Add(null);
            if (inputs.Count > inputCount) inputs.RemoveRange(inputCount, inputs.Count - inputCount);
        }
    }

    /// <summary>
    /// The invalidate flag is ignored here, while Direct2D's SetInput takes it into account; an
    /// index past the end grows the list with null inputs.
    /// </summary>
    public void SetInput(int index, ID2D1Image? input, bool invalidate = true)
    {
        lock (inputs)
        {
            while (inputs.Count <= index) inputs.Add(null);
            inputs[index] = input;
        }
    }

    /// <summary>The output image belongs to the OS-side effect; there is none here.</summary>
    public ID2D1Image Output => throw NotAvailable.Error();
}

// ---- custom effects ----

public partial interface ID2D1EffectImpl : ICallbackable
{
    void Initialize(ID2D1EffectContext effectContext, ID2D1TransformGraph transformGraph);
    void PrepareForRender(ChangeType changeType);
    void SetGraph(ID2D1TransformGraph transformGraph);
}

/// <summary>Base class for custom effects, as in Vortice.</summary>
public abstract class CustomEffectBase : CallbackBase, ID2D1EffectImpl
{
    public abstract void Initialize(ID2D1EffectContext effectContext, ID2D1TransformGraph transformGraph);
    public virtual void PrepareForRender(ChangeType changeType) { }
    public virtual void SetGraph(ID2D1TransformGraph transformGraph) { }
}

public partial interface ID2D1TransformNode : ICallbackable
{
    int GetInputCount();
}

public partial interface ID2D1Transform : ID2D1TransformNode
{
    void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects);
    void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect);
    RawRect MapInvalidRect(int inputIndex, RawRect invalidInputRect);
}

public partial interface ID2D1DrawTransform : ID2D1Transform
{
    void SetDrawInfo(ID2D1DrawInfo drawInfo);
}

public partial class ID2D1RenderInfo : ComObject
{
    public ID2D1RenderInfo(IntPtr nativePtr) : base(nativePtr) { }
    /// <summary>
    /// Throws in this stub, as do the transform graph, draw info and effect context calls below; in
    /// Direct2D they build the custom effect's shader graph.
    /// </summary>
    public void SetInputDescription(int inputIndex, InputDescription inputDescription) => throw NotAvailable.Error();
}

public partial class ID2D1DrawInfo : ID2D1RenderInfo
{
    public ID2D1DrawInfo(IntPtr nativePtr) : base(nativePtr) { }
    public void SetPixelShader(Guid shaderId, PixelOptions pixelOptions = PixelOptions.None) => throw NotAvailable.Error();
    public void SetPixelShaderConstantBuffer(byte[] buffer) => throw NotAvailable.Error();
    public void SetPixelShaderConstantBuffer<T>(ref T value) where T : unmanaged => throw NotAvailable.Error();
}

public partial class ID2D1TransformGraph : ComObject
{
    public ID2D1TransformGraph(IntPtr nativePtr) : base(nativePtr) { }
    public void SetSingleTransformNode(ID2D1TransformNode node) => throw NotAvailable.Error();
}

public partial class ID2D1EffectContext : ComObject
{
    public ID2D1EffectContext(IntPtr nativePtr) : base(nativePtr) { }
    public void LoadPixelShader(Guid shaderId, byte[] shaderBuffer, int shaderBufferCount) => throw NotAvailable.Error();
}

/// <summary>Marks a custom effect class: display name, author, category, description and its input names.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public sealed class CustomEffectAttribute : Attribute
{
    public CustomEffectAttribute() : this(1) { }

    /// <summary>Names the inputs "Source", "Source1", ...</summary>
    public CustomEffectAttribute(int inputCount)
    {
        Inputs = Enumerable.Range(0, Math.Max(0, inputCount)).Select(i => i == 0 ? "Source" : "Source" + i).ToArray();
    }

    public CustomEffectAttribute(params string[] inputs) { Inputs = inputs; }

    public CustomEffectAttribute(string displayName, string category, string author, string description = "", params string[] inputs)
    {
        DisplayName = displayName; Category = category; Author = author; Description = description; Inputs = inputs;
    }

    public string DisplayName { get; set; } = string.Empty;
    public string Author { get; set; } = string.Empty;
    public string Category { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string[] Inputs { get; }
}

/// <summary>Marks a property of a custom effect: its Direct2D type and property index.</summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public sealed class CustomEffectPropertyAttribute : Attribute
{
    public CustomEffectPropertyAttribute(PropertyType type, int order) { Type = type; Order = order; }
    public PropertyType Type { get; }
    public int Order { get; }
}

/// <summary>Registration metadata gathered from a custom effect class (what RegisterEffect would hand to Direct2D).</summary>
public sealed class CustomEffectRegistration
{
    public Guid Id { get; private init; }
    public CustomEffectAttribute Effect { get; private init; } = new();
    public IReadOnlyList<(PropertyInfo Property, CustomEffectPropertyAttribute Attribute)> Properties { get; private init; } = [];

    public static CustomEffectRegistration FromType(Type type)
    {
        if (!typeof(ID2D1EffectImpl).IsAssignableFrom(type))
            throw new ArgumentException($"{type} does not implement ID2D1EffectImpl.", nameof(type));
        var props = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .Select(p => (Property: p, Attribute: p.GetCustomAttribute<CustomEffectPropertyAttribute>()))
            .Where(x => x.Attribute is not null)
            .Select(x => (x.Property, x.Attribute!))
            .OrderBy(x => x.Item2.Order)
            .ToList();
        return new CustomEffectRegistration
        {
            Id = type.GUID,
            Effect = type.GetCustomAttribute<CustomEffectAttribute>() ?? new CustomEffectAttribute(1),
            Properties = props,
        };
    }
}
