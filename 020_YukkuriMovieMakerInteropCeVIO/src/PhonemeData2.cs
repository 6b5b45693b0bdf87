/*
 * Exposes one phoneme entry of a COM object, reading its phoneme text and its start and end times
 * by property name on each access.
 */
namespace YukkuriMovieMaker.Interop.CeVIO
{
    public class PhonemeData2 : COMWrapper
    {
        public PhonemeData2(object target)
            :base(target)
        {

        }

        public string Phoneme => (string)GetProperty("Phoneme");
        public double StartTime => (double)GetProperty("StartTime");
        public double EndTime => (double)GetProperty("EndTime");
    }
}
