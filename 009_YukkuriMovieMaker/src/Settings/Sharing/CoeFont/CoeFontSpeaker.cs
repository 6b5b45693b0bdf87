using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings.Sharing.CoeFont
{
    /// <summary>
    /// One CoeFont voice style in the settings: the voice's Name groups the styles into one speaker,
    /// and IdOrUrl is what the user pasted, either the CoeFont id or its page URL.
    /// </summary>
    public class CoeFontSpeaker : Bindable
    {
        string name = "";
        public string Name { get => name; set => Set(ref name, value); }

        string style = "";
        public string Style { get => style; set => Set(ref style, value); }

        string idOrUrl = "";
        public string IdOrUrl { get => idOrUrl; set => Set(ref idOrUrl, value, nameof(IdOrUrl), nameof(ID)); }

        /// <summary>
        /// The CoeFont id sent with a request: IdOrUrl itself, or the last path segment of a URL
        /// such as https://coefont.cloud/coefonts/ID (query and fragment dropped).
        /// </summary>
        public string ID
        {
            get
            {
                var text = IdOrUrl.Trim();
                if (!Uri.TryCreate(text, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                    return text;
                return uri.AbsolutePath.TrimEnd('/').Split('/')[^1];
            }
        }
    }
}
