using System;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.GameObjects
{
    // Keeps a game object active for the scope of a using block (so that the objects made under it
    // wake up), then gives it back the active state it had.
    public class GameObjectActive : IDisposable
    {
        private readonly GameObject _gameObject;
        private readonly bool _wasActive;

        public GameObjectActive(GameObject gameObject)
        {
            _gameObject = gameObject;
            _wasActive = gameObject.activeSelf;
            gameObject.SetActive(true);
        }

        public void Dispose()
        {
            _gameObject.SetActive(_wasActive);
        }
    }
}
