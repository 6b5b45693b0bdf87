/*
 * Wraps a COM string collection. Length is read and written as a COM property, items come from its
 * At method, and ToArray rereads Length on each loop test.
 */
using System;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class StringArray
    {
        readonly COMWrapper com;

        public int Length { get => (int)com.GetProperty()!; set => com.SetProperty(value); }

        public String? this[int index] => (string?)com.InvokeMethod(new object[] { index }, "At");

        public StringArray(object target)
        {
            this.com = new COMWrapper(target);
        }

        public string[] ToArray()
        {
            var list = new string[Length];
            for (var i = 0; i < Length; i++)
                list[i] = this[i]!;
            return list;
        }
    }
}
