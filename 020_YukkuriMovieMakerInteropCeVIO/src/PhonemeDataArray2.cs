/*
 * Exposes a COM collection of phonemes, reading its length and wrapping each element fetched
 * through its At method in a new PhonemeData2.
 */
namespace YukkuriMovieMaker.Interop.CeVIO
{
    public class PhonemeDataArray2 : COMWrapper
    {
        public PhonemeDataArray2(object target) : base(target)
        {
        }

        public int Length => (int)GetProperty("Length");

        public PhonemeData2 At(int index)
        {
            var raw = InvokeMethod(new object[] { index }, "At");
            return new PhonemeData2(raw);
        }
    }
}
