/*
 * Exposes the Unity RectTransform that positions and sizes an object.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public interface IRectTransform
    {
        RectTransform RectTransform { get; }
    }
}
