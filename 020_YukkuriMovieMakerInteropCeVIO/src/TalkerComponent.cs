/*
 * Wraps one talker component; Id, Name and Value each read or write the COM property of the same
 * name on every access, with no caching.
 */
namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class TalkerComponent
    {
        readonly COMWrapper talkerComponent;

        public string Id => (string)talkerComponent.GetProperty()!;
        public string Name => (string)talkerComponent.GetProperty()!;
        public uint Value { get => (uint)talkerComponent.GetProperty()!; set => talkerComponent.SetProperty(value); }
        public TalkerComponent(object target)
        {
            this.talkerComponent = new COMWrapper(target);
        }
    }
}
