// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, the base of scripts (coroutines).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines go to EngineLoop, and an inactive object refuses them with an error.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public static void print(object message) => Debug.Log(message);
    }
}
