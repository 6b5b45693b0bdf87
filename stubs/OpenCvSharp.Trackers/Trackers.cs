// Stand-in for OpenCvSharp's TrackerDaSiamRPN, TrackerNano and TrackerVit (newer OpenCvSharp
// releases; the served OpenCvSharp4 4.13 package has only MIL, KCF, CSRT and GOTURN). The
// parameters are kept as given; Create reports that the tracker is not available, since the
// native OpenCV build behind the served package has no binding for these DNN trackers.
namespace OpenCvSharp;

public sealed class TrackerDaSiamRPN : Tracker
{
    TrackerDaSiamRPN() : base(IntPtr.Zero, IntPtr.Zero, _ => { }) { }

    public static TrackerDaSiamRPN Create(Params parameters)
        => throw new NotSupportedException("The DaSiamRPN tracker is not available in this OpenCvSharp build.");

    public class Params
    {
        public string Model { get; set; } = "dasiamrpn_model.onnx";
        public string KernelCls1 { get; set; } = "dasiamrpn_kernel_cls1.onnx";
        public string KernelR1 { get; set; } = "dasiamrpn_kernel_r1.onnx";
    }
}

public sealed class TrackerNano : Tracker
{
    TrackerNano() : base(IntPtr.Zero, IntPtr.Zero, _ => { }) { }

    public static TrackerNano Create(Params parameters)
        => throw new NotSupportedException("The Nano tracker is not available in this OpenCvSharp build.");

    public class Params
    {
        public string Backbone { get; set; } = "backbone.onnx";
        public string NeckHead { get; set; } = "neckhead.onnx";
    }
}

public sealed class TrackerVit : Tracker
{
    TrackerVit() : base(IntPtr.Zero, IntPtr.Zero, _ => { }) { }

    public static TrackerVit Create(Params parameters)
        => throw new NotSupportedException("The Vit tracker is not available in this OpenCvSharp build.");

    public class Params
    {
        public string Net { get; set; } = "vitTracker.onnx";
    }
}
