using Newtonsoft.Json.Serialization;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Json
{
    /// <summary>
    /// Binds stored type names to types, first mapping names of moved types to their new names
    /// with <see cref="RenamedTypeResolver"/>.
    /// </summary>
    internal class RenamedTypeSerializationBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string? assemblyName, string typeName)
        {
            if (assemblyName is not null)
            {
                var resolved = RenamedTypeResolver.ResolveTypeName($"{typeName}, {assemblyName}");
                var separator = resolved.IndexOf(',');
                if (separator >= 0)
                {
                    typeName = resolved[..separator].Trim();
                    assemblyName = resolved[(separator + 1)..].Trim();
                }
            }
            return base.BindToType(assemblyName, typeName);
        }
    }
}
