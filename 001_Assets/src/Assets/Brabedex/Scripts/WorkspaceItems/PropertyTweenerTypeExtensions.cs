/*
 * Maps a PropertyTweenerType value to a tweener, creating a new instance on every call.
 */
using System;
using Assets.Brabedex.Scripts.Tweens;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class PropertyTweenerTypeExtensions
    {
        public static PropertyTweener Create(this PropertyTweenerType type)
        {
            switch (type)
            {
                case PropertyTweenerType.Default:
                    return new PropertyTweener();
                    
                case PropertyTweenerType.SelectedArtboard:
                    return new SelectedArtboardTweener();

                default:
                    // Any other value, including an integer cast to the enum, throws with that
                    // value in the message.
                    throw new Exception(string.Format("Unknown property tweener type {0}", type));
            }
        }
    }
}
