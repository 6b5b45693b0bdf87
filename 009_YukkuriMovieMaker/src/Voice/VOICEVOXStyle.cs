/*
 * Holds one speaker style's display name and numeric ID, built either directly or from a JSON
 * object that has "name" and "id" fields.
 */
using Newtonsoft.Json.Linq;

namespace YukkuriMovieMaker.Voice
{
    public class VOICEVOXStyle
    {
        public string Name { get; }
        public int ID { get; }

        public VOICEVOXStyle(string name, int id)
        {
            Name = name;
            ID = id;
        }

        /// <summary>
        /// Name becomes null when the token or its "name" field is absent, but an absent token or
        /// "id" field makes construction fail.
        /// </summary>
        public VOICEVOXStyle(JToken json)
        {
            Name = json?["name"]?.Value<string>()!;
            ID = json!["id"]!.Value<int>();
        }
    }
}
