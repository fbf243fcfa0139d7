/*
 * Ready-made GetSetValue accessors for a Transform's world position, local position and local
 * scale, to be handed to TweenObject.Tween or SetAfter. Each getter and setter goes straight to
 * the Transform's property, so every read or write acts on the live object.
 */
using UnityEngine;

namespace Mokus2D.Effects.Tweening.Properties
{
    public static class TransformProperties
    {
        public static readonly GetSetValue<Transform, Vector3> Position =
            new GetSetValue<Transform, Vector3>(t => t.position, (t, v) => t.position = v);

        public static readonly GetSetValue<Transform, Vector3> LocalPosition =
            new GetSetValue<Transform, Vector3>(t => t.localPosition, (t, v) => t.localPosition = v);

        public static readonly GetSetValue<Transform, Vector3> LocalScale =
            new GetSetValue<Transform, Vector3>(t => t.localScale, (t, v) => t.localScale = v);

        // The x and y of the local scale; z is kept.
        public static readonly GetSetValue<Transform, Vector2> LocalScaleXY =
            new GetSetValue<Transform, Vector2>(t => t.localScale,
                (t, v) => t.localScale = new Vector3(v.x, v.y, t.localScale.z));
    }
}
