/*
 * Keeps an ordered list of combination and listener pairs. Update reads each combination's IsDown,
 * so all matching listeners fire in order of registration in the frame their key goes down. The
 * same pair can be added twice and then fires twice.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.Architecture;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.InputProcessing
{
    // Calls the listeners of each key combination in the frame that it goes down.
    public class KeyboardHotkeys : SelfCreatingSingleton<KeyboardHotkeys>
    {
        private readonly List<KeyValuePair<KeyCombination, Action<KeyCombination>>> _listeners =
            new List<KeyValuePair<KeyCombination, Action<KeyCombination>>>();

        public void AddListener(Action<KeyCombination> listener, KeyCombination keys)
        {
            _listeners.Add(new KeyValuePair<KeyCombination, Action<KeyCombination>>(keys, listener));
        }

        public void AddListener(Action listener, KeyCombination keys)
        {
            AddListener(_ => listener(), keys);
        }

        public void AddListener(Action<KeyCombination> listener, KeyCode key)
        {
            AddListener(listener, new KeyCombination(key));
        }

        public void AddListener(Action listener, KeyCode key)
        {
            AddListener(listener, new KeyCombination(key));
        }

        public void AddListener(Action listener, KeyCode key, KeyState alt, KeyState control, KeyState shift)
        {
            AddListener(listener, new KeyCombination(key, alt, control, shift, KeyState.Released));
        }

        /// <summary>
        /// Matches on the key code alone and on delegate equality, so it drops every pair with this
        /// delegate and key, whatever their modifier states.
        /// </summary>
        public void RemoveListener(Action<KeyCombination> listener, KeyCode key)
        {
            _listeners.RemoveAll(pair => pair.Key.Key == key && pair.Value == listener);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Update()
        {
            // Iterates a copy so a listener can add or remove listeners during the loop. Listeners
            // added here first run in the next Update, and listeners removed here can still be
            // called in this one.
            foreach (var pair in _listeners.ToArray())
            {
                if (pair.Key.IsDown)
                {
                    pair.Value(pair.Key);
                }
            }
        }
    }
}
