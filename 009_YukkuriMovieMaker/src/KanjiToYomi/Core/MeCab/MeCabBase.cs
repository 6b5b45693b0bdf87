/*
 * Base for MeCab-backed reading converters. ConvertAsync lazily builds one tagger from the
 * subclass's dictionary path, rebuilds it when the subclass reports a change, normalizes the text,
 * parses it off the calling thread and hands the first node to the subclass. The tagger is the
 * only state; it is shared across calls and released by Dispose.
 */
using System.IO;
using System.Text;
using NMeCab;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab
{
    internal abstract class MeCabBase : IKanjiToYomiCore, IDisposable
    {
        private MeCabTagger? tagger = null;

        protected abstract string NormalizeBeforeParse(string text);

        protected abstract bool IsTaggerChanged();
        protected abstract string GetDictionaryPath();

        protected abstract string ParseNode(MeCabNode node);

        public async Task<string> ConvertAsync(string text)
        {

            // Change detection runs only while a tagger exists; a discarded tagger is recreated
            // below in the same call.
            if (tagger is not null && IsTaggerChanged())
            {
                tagger.Dispose();
                tagger = null;
            }

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                string path = GetDictionaryPath();
                if (tagger is null)
                {
                    // A missing dictionary folder or file surfaces as a MessageException with
                    // localized text, and other creation errors pass through unchanged.
                    tagger = await Task.Run(() =>MeCabTagger.Create(path));
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new MessageException(Resources.Localization.Texts.KanjiToYomiDictionaryDirectoryMissingMessage, ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new MessageException(Resources.Localization.Texts.KanjiToYomiDictionaryFileMissingMessage, ex);
            }

            text = NormalizeBeforeParse(text);
            var nodes = await Task.Run(() => tagger.Parse(text));
            // Only the first node is passed to ParseNode, and an empty node array yields an empty
            // string.
            return nodes.Length > 0 ? ParseNode(nodes.First()) : string.Empty;
        }


        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    tagger?.Dispose();
                    tagger = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
