/*
 * Holds a link's display title and URL; both can be reassigned after construction.
 */
namespace YukkuriMovieMaker.Voice
{
    public class VOICEVOXLink
    {
        public VOICEVOXLink(string title, string url)
        {
            Title = title;
            URL = url;
        }

        public string Title { get; set; }
        public string URL { get; set; }
    }
}
