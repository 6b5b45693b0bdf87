/*
 * Carries the scene id and changed property name for a timeline property change event.
 */
using System;

namespace YukkuriMovieMaker.Project
{
    internal class TimelinePropertyChangedArgs : EventArgs
    {
        public TimelinePropertyChangedArgs(Guid sceneId, string propertyName)
        {
            SceneId = sceneId;
            PropertyName = propertyName;
        }

        public Guid SceneId { get; }
        public string PropertyName { get; }
    }
}
