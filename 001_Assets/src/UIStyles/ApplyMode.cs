/*
 * Chooses applying styles to all resources or to what is active in the scene.
 */
using UnityEngine;

namespace UIStyles
{
    public enum ApplyMode { AllResources, ActiveInScene }

}
