/*
 * Event data that pairs a content id with the content object resolved for it.
 */
using System;

namespace YukkuriMovieMaker.Views.Dock
{
    class ContentResolvingEventArgs : EventArgs
    {
        public string ContentId { get; set; }
        public object Content { get; set; }
    }
}
