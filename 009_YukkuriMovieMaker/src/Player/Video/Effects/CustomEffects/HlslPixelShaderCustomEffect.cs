/*
 * Wraps a Direct2D custom effect whose pixel shader is compiled at run time from HLSL text. The
 * outer class gets its effect through a shared manager. The manager registers one effect class for
 * each distinct HLSL string on each device hash, under a fresh GUID, and counts its users,
 * unregistering the class when the last wrapper is disposed. Direct2D then builds the nested
 * implementation, whose Initialize compiles the source and either installs itself as the single
 * transform node or records the compile error message under a hash key. Wrapper properties reach
 * the implementation through indexed effect properties, and its setters copy the values into a
 * constant buffer for the shader.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.D3DCompiler;
using Vortice.Direct3D;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

internal class HlslPixelShaderCustomEffect : ID2D1Effect
{
    /// <summary>
    /// Direct2D creates instances through the factory lambda registered in GetGuid, so each
    /// instance carries the GUID and source of its own registered class.
    /// </summary>
    [CustomEffect(1)]
    private class HlslPixelShaderCustomEffectImpl : CustomEffectBase, ID2D1DrawTransform
    {
        public HlslPixelShaderCustomEffectImpl(Guid guid, string hlsl)
        {
            this.guid = guid;
            this.hlsl = hlsl;
        }

        /// <summary>
        /// Indices shared by the attribute registrations below and by the outer wrapper's
        /// GetValue/SetValue calls, so moving an entry changes both sides together.
        /// </summary>
        public enum Properties
        {
            InputExpand,
            OutputExpand,
            ItemTime,
            ItemDuration,
            Value0,
            Value1,
            Value2,
            Value3,
            Rect,
            IsInitialized,
            Error,
        }
        /// <summary>
        /// Copied whole into the pixel shader's constant buffer by UpdateConstants; the field order
        /// sets the byte layout the shader reads, with Rect arriving as left, top, right, bottom.
        /// </summary>
        private struct ConstantBuffer
        {
            public float ItemTime;
            public float ItemDuration;
            public float Value0;
            public float Value1;
            public float Value2;
            public float Value3;
            public Vector4 Rect;
        }

        /// <summary>
        /// Number of pixels by which the requested input rectangle grows on each side; see
        /// MapOutputRectToInputRects.
        /// </summary>
        [CustomEffectProperty(PropertyType.Int32, (int)Properties.InputExpand)]
        public int InputExpand { get; set; }
        [CustomEffectProperty(PropertyType.Int32, (int)Properties.OutputExpand)]
        public int OutputExpand { get; set; }


        /// <summary>
        /// Each float setter stores into the constant buffer and pushes the whole buffer again.
        /// </summary>
        [CustomEffectProperty(PropertyType.Float, (int)Properties.ItemTime)]
        public float ItemTime
        {
            get => constants.ItemTime;
            set
            {
                constants.ItemTime = value;
                UpdateConstants();
            }
        }
        [CustomEffectProperty(PropertyType.Float, (int)Properties.ItemDuration)]
        public float ItemDuration
        {
            get => constants.ItemDuration;
            set
            {
                constants.ItemDuration = value;
                UpdateConstants();
            }
        }
        [CustomEffectProperty(PropertyType.Float, (int)Properties.Value0)]
        public float Value0
        {
            get => constants.Value0;
            set
            {
                constants.Value0 = value;
                UpdateConstants();
            }
        }
        [CustomEffectProperty(PropertyType.Float, (int)Properties.Value1)]
        public float Value1
        {
            get => constants.Value1;
            set
            {
                constants.Value1 = value;
                UpdateConstants();
            }
        }
        [CustomEffectProperty(PropertyType.Float, (int)Properties.Value2)]
        public float Value2
        {
            get => constants.Value2;
            set
            {
                constants.Value2 = value;
                UpdateConstants();
            }
        }
        [CustomEffectProperty(PropertyType.Float, (int)Properties.Value3)]
        public float Value3
        {
            get => constants.Value3;
            set
            {
                constants.Value3 = value;
                UpdateConstants();
            }
        }
        [CustomEffectProperty(PropertyType.Vector4, (int)Properties.Rect)]
        public Vector4 Rect
        {
            get => constants.Rect;
            set
            {
                constants.Rect = value;
                UpdateConstants();
            }
        }

        /// <summary>
        /// Set by Initialize and true only after a successful compile and shader load; read by the
        /// wrapper's IsEnabled.
        /// </summary>
        [CustomEffectProperty(PropertyType.Bool, (int)Properties.IsInitialized)]
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Zero after a successful load or for an empty source; after a failed compile it holds the
        /// hash of the compiler message, which is the key into messages.
        /// </summary>
        [CustomEffectProperty(PropertyType.Int32, (int)Properties.Error)]
        public int Error { get; set; }

        public override void Initialize(ID2D1EffectContext effectContext, ID2D1TransformGraph transformGraph)
        {
            // Shift-JIS is not built into .NET Core, so the code-page provider must be registered
            // before GetEncoding; both the source and the compiler messages go through this
            // encoding.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var sjis = System.Text.Encoding.GetEncoding("shift-jis");
            // A null source is treated as empty.
            var hlslBytes = sjis.GetBytes(hlsl ?? string.Empty);
            //HLSLが空白の場合、エラーを出さないためロード自体をしない
            if (hlslBytes.Length == 0)
            {
                IsInitialized = false;
                Error = 0;
                return;
            }

            // Entry point main with pixel shader profile 4.1; on failure the diagnostics blob
            // holds the compiler text.
            var result = Compiler.Compile(hlslBytes, "main", null, "ps_4_1", out var blob, out var dice);

            if (result.Success)
            {
                try
                {
                    var bytearr = blob.AsBytes();
                    // Loaded under the effect's own GUID, which SetDrawInfo later selects.
                    effectContext.LoadPixelShader(guid, bytearr, bytearr.Length);
                    // Only a successful compile adds the transform node; on the empty and failed
                    // paths the effect has no node and IsInitialized stays false.
                    transformGraph.SetSingleTransformNode(this);
                    IsInitialized = true;
                    Error = 0;
                }
                finally
                {
                    blob.Dispose();
                }
            }
            else
            {
                try
                {
                    var span = dice.AsSpan();
                    var s = sjis.GetString(span);
                    var item = s;
                    item += "\r\n---\r\n" + hlsl;
                    Log.Default.Write("ShaderCompileError: " + item);
                    IsInitialized = false;
                    // The wrapper reads this key back through the Error property and passes it to
                    // GetMessage; TryAdd keeps the first text when the key is already present.
                    Error = s.GetHashCode();
                    // messages is static and shared by all instances, so every access takes this
                    // lock.
                    lock (messages)
                    {
                        messages.TryAdd(Error, s);
                    }

                }
                finally
                {
                    dice.Dispose();
                }
            }
        }
        /// <summary>
        /// The draw info is kept so that later property setters can push constants, and the loaded
        /// shader is selected by GUID.
        /// </summary>
        public void SetDrawInfo(ID2D1DrawInfo drawInfo)
        {
            this.drawInfo = drawInfo;
            drawInfo.SetPixelShader(guid);

            // A single input, sampled with linear filtering and one level of detail.
            drawInfo.SetInputDescription(0, new InputDescription
            {
                Filter = Filter.MinMagMipLinear,
                LevelOfDetailCount = 1
            });
        }

        /// <summary>
        /// Requests more input than the output needs, so the shader can read neighbouring pixels:
        /// an output of (0,0,100,100) with InputExpand 10 asks for an input of (-10,-10,110,110).
        /// </summary>
        public void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
        {
            inputRects[0] = new RawRect(
                outputRect.Left - InputExpand,
                outputRect.Top - InputExpand,
                outputRect.Right + InputExpand,
                outputRect.Bottom + InputExpand);
        }

        /// <summary>
        /// The output covers the input grown by OutputExpand on each side, so an input of
        /// (0,0,100,100) with OutputExpand 5 gives (-5,-5,105,105); the empty opaque rectangle
        /// declares no area as known to be opaque.
        /// </summary>
        public void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            outputRect = new RawRect(
                inputRects[0].Left - OutputExpand,
                inputRects[0].Top - OutputExpand,
                inputRects[0].Right + OutputExpand,
                inputRects[0].Bottom + OutputExpand);
            outputOpaqueSubRect = new RawRect(0, 0, 0, 0);
        }

        /// <summary>
        /// An invalidated input area is passed through unchanged, without either expansion.
        /// </summary>
        public RawRect MapInvalidRect(int inputIndex, RawRect invalidInputRect)
        {
            return invalidInputRect;
        }

        public int GetInputCount()
        {
            return 1;
        }

        private ID2D1DrawInfo? drawInfo;
        private Guid guid;
        private string? hlsl;
        private ConstantBuffer constants;

        private void UpdateConstants()
        {
            // drawInfo is null until SetDrawInfo runs, so setters called before then only change
            // the struct.
            drawInfo?.SetPixelShaderConstantBuffer(ref constants);
        }

        /// <summary>
        /// Compile messages keyed by their hash; GetMessage removes an entry when it returns it, so
        /// each message can be fetched only once.
        /// </summary>
        static readonly Dictionary<int, string> messages = [];
        public static string? GetMessage(int key)
        {
            lock (messages)
            {
                if (messages.TryGetValue(key, out var s))
                {
                    messages.Remove(key);
                    return s;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Static, so one manager is shared by every wrapper instance.
    /// </summary>
    static readonly HlslPixelShaderCustomEffectManager manager = new();

    private class HlslPixelShaderCustomEffectManager
    {
        Lock locker = new();
        /// <summary>
        /// Maps device hash to HLSL source to the registered GUID and the number of wrappers using
        /// it.
        /// </summary>
        readonly Dictionary<int, Dictionary<string, (Guid Guid, int Count)>> hlslKeys = [];

        public Guid GetGuid(IGraphicsDevices devices, string hlsl)
        {
            lock (locker)
            {
                // Registrations are tracked per device set by its hash, because each class is
                // registered on that device set's factory.
                var devicesHash = devices.GetHashCode();
                if (hlslKeys.TryGetValue(devicesHash, out var packs))
                {
                    if (packs.TryGetValue(hlsl, out var pack))
                    {
                        // Same source on the same devices reuses the registered class: a second
                        // wrapper raises the count from 1 to 2 and gets the same GUID.
                        packs[hlsl] = pack with { Count = pack.Count + 1 };
                        return packs[hlsl].Guid;
                    }
                }
                else
                {
                    packs = [];
                    hlslKeys.Add(devicesHash, packs);
                }


                // On the first use of this source, a new GUID is registered with a lambda that
                // captures the GUID and the source, so Direct2D can build implementation instances
                // for it.
                var guid = Guid.NewGuid();
                packs.Add(hlsl, (guid, 1));

                devices.D2D.Factory.RegisterEffect<HlslPixelShaderCustomEffectImpl>(() => new HlslPixelShaderCustomEffectImpl(guid, hlsl), guid);
                return guid;
            }
        }
        public void Release(IGraphicsDevices devices, string hlsl)
        {
            lock (locker)
            {
                var devicesHash = devices.GetHashCode();

                if (hlslKeys.TryGetValue(devicesHash, out var packs) is false) return;
                if (!packs.TryGetValue(hlsl, out var pack)) return;

                var (guid, count) = pack;
                // For the last user, the entry is removed and the class unregistered; otherwise
                // the count drops by one, for example from 2 to 1.
                if (count == 1)
                {
                    packs.Remove(hlsl);
                    devices.D2D.Factory.UnregisterEffect(guid);
                }
                else
                {
                    packs[hlsl] = (guid, hlslKeys[devicesHash][hlsl].Count - 1);
                }
            }
        }
    }

    /// <summary>
    /// With an empty source Initialize skips compiling, so IsEnabled is false; the empty string is
    /// still registered and released like any other key.
    /// </summary>
    public HlslPixelShaderCustomEffect(IGraphicsDevicesAndContext devices) : base(Create(devices, string.Empty))
    {
        this.devices = devices;
        hlslKey = string.Empty;
    }

    /// <summary>
    /// Compiles (once per device set) and wraps the given pixel shader source; the source is kept as
    /// the key under which the registered class is released again.
    /// </summary>
    public HlslPixelShaderCustomEffect(IGraphicsDevicesAndContext devices, string hlsl) : base(Create(devices, hlsl))
    {
        // devices and hlslKey are kept so that DisposeCore releases the same manager entry that
        // Create took.
        this.devices = devices;
        hlslKey = hlsl;
    }

    string? hlslKey;
    private readonly IGraphicsDevicesAndContext devices;

    public int InputExpand
    {
        get => GetIntValue((int)HlslPixelShaderCustomEffectImpl.Properties.InputExpand);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.InputExpand, value);
    }
    public int OutputExpand
    {
        get => GetIntValue((int)HlslPixelShaderCustomEffectImpl.Properties.OutputExpand);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.OutputExpand, value);
    }

    public float ItemTime
    {
        get => GetFloatValue((int)HlslPixelShaderCustomEffectImpl.Properties.ItemTime);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.ItemTime, value);
    }

    public float ItemDuration
    {
        get => GetFloatValue((int)HlslPixelShaderCustomEffectImpl.Properties.ItemDuration);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.ItemDuration, value);
    }

    public float Value0
    {
        get => GetFloatValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value0);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value0, value);
    }
    public float Value1
    {
        get => GetFloatValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value1);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value1, value);
    }
    public float Value2
    {
        get => GetFloatValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value2);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value2, value);
    }
    public float Value3
    {
        get => GetFloatValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value3);
        set => SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.Value3, value);
    }
    /// <summary>
    /// Stored in the effect as a Vector4 whose X, Y, Z and W are left, top, right and bottom.
    /// </summary>
    public RawRectF Rect
    {
        get
        {
            var rect = GetVector4Value((int)HlslPixelShaderCustomEffectImpl.Properties.Rect);
            return new RawRectF(rect.X, rect.Y, rect.Z, rect.W);
        }

        set
        {
            var rect = new Vector4(value.Left, value.Top, value.Right, value.Bottom);
            SetValue((int)HlslPixelShaderCustomEffectImpl.Properties.Rect, rect);
        }
    }

    /// <summary>
    /// False when Create returned a null pointer or when Initialize did not load a shader.
    /// </summary>
    public bool IsEnabled => NativePointer != nint.Zero && GetBoolValue((int)HlslPixelShaderCustomEffectImpl.Properties.IsInitialized);
    /// <summary>
    /// Returns the compile message at most once, since GetMessage removes it, and null when Error
    /// has no stored message.
    /// </summary>
    public string? GetErrorMessage()
    {
        return HlslPixelShaderCustomEffectImpl.GetMessage(GetIntValue((int)HlslPixelShaderCustomEffectImpl.Properties.Error));
    }

    /// <summary>
    /// Registers or reuses the class for this source, then instantiates it on the device context,
    /// which runs the implementation's Initialize.
    /// </summary>
    private static nint Create(IGraphicsDevicesAndContext devices, string hlsl)
    {
        try
        {
            var key = manager.GetGuid(devices, hlsl);

            return ((ID2D1DeviceContext)devices.DeviceContext).CreateEffect(key);
        }
        catch (Exception e) when (e.HResult is unchecked((int)0x80070057))
        {
            // When creation fails with this HRESULT, a null pointer is returned instead of
            // throwing, and IsEnabled then reports false.
            return nint.Zero;
        }
    }

    /// <summary>
    /// Frees the native effect first, then lowers this wrapper's count in the manager, which
    /// unregisters the class once no wrapper remains.
    /// </summary>
    protected override void DisposeCore(nint nativePointer, bool disposing)
    {
        base.DisposeCore(nativePointer, disposing);

        manager.Release(devices, hlslKey!);
    }
}
