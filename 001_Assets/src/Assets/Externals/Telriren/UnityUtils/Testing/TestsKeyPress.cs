/*
 * Sets the given keys down on the test Input in the constructor and back up in Dispose, so a using
 * block bounds how long they stay held. With no keys, both loops do nothing.
 */
using System;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Testing
{
    // Holds keys down from its creation until it is disposed.
    public class TestsKeyPress : IDisposable
    {
        private readonly KeyCode[] _keys;

        public TestsKeyPress(params KeyCode[] keys)
        {
            _keys = keys;
            foreach (KeyCode key in _keys)
            {
                Input.SetKey(key, true);
            }
        }

        public void Dispose()
        {
            foreach (KeyCode key in _keys)
            {
                Input.SetKey(key, false);
            }
        }
    }
}
