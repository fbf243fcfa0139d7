/*
 * Saved transform state that can be stored from a Transform and compared with one.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Transformations
{
    public interface IObjectTransformData
    {
        bool IsDifferent(Transform transform);

        void Save(Transform transform);
    }
}
