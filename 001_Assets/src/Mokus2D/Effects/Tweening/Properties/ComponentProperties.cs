/*
 * An accessor for whether a component's GameObject is itself active, regardless of whether its
 * parents are.
 */
using UnityEngine;

namespace Mokus2D.Effects.Tweening.Properties
{
    public static class ComponentProperties
    {
        public static readonly GetSetValue<Component, bool> IsActive =
            new GetSetValue<Component, bool>(c => c.gameObject.activeSelf, (c, v) => c.gameObject.SetActive(v));
    }
}
