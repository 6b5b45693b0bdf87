/*
 * Counterpart of TalkerComponent for components from Talker2V40; each property goes straight to
 * the same-named COM property on every read or write.
 */
namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class TalkerComponent2
    {
        readonly COMWrapper talkerComponent;

        public string Id => (string)talkerComponent.GetProperty()!;
        public string Name => (string)talkerComponent.GetProperty()!;
        public uint Value { get => (uint)talkerComponent.GetProperty()!; set => talkerComponent.SetProperty(value); }
        public TalkerComponent2(object target)
        {
            this.talkerComponent = new COMWrapper(target);
        }
    }
}
