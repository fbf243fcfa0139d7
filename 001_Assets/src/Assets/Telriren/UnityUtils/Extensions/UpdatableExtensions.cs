using Mokus.Interfaces;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.Extensions
{
    public static class UpdatableExtensions
    {
        // Advances by the time of the current frame.
        public static void UpdateWithDeltaTime(this IUpdatable updatable)
        {
            updatable.Update(Time.deltaTime);
        }
    }
}
