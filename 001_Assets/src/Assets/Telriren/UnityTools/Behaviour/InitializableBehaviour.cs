/*
 * Runs a subclass's one-time setup once per instance: the first Initialize call runs DoInitialize,
 * and every later call returns at once.
 */
using UnityEngine;

namespace Assets.Telriren.UnityTools.Behaviour
{
    public abstract class InitializableBehaviour : MonoBehaviour
    {
        private bool _isInitialized;

        public void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            // The flag is set before DoInitialize runs, so an Initialize call made from inside
            // DoInitialize returns at once, and a setup that throws is not run again.
            _isInitialized = true;
            DoInitialize();
        }

        protected abstract void DoInitialize();
    }
}
