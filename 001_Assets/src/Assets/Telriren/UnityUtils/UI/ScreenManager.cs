/*
 * Polls the screen's pixel size in Update and raises ScreenResizeEvent once, in the frame the size
 * is seen to differ from the last recorded one; Awake records the starting size so no event fires
 * for it.
 */
using System;
using Assets.Telriren.UnityUtils.Architecture;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI
{
    // Tells of the changes of the screen's size, checked once a frame.
    public class ScreenManager : SelfCreatingSingleton<ScreenManager>
    {
        private Vector2 _size;

        public event Action ScreenResizeEvent;

        /// <summary>
        /// True from Awake until OnDestroy.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        public static Vector2 Size => ScreenUtil.Size;

        private void Awake()
        {
            IsInitialized = true;
            _size = Size;
        }

        private void Update()
        {
            if (_size != Size)
            {
                _size = Size;
                ScreenResizeEvent?.Invoke();
            }
        }

        private void OnDestroy()
        {
            IsInitialized = false;
        }
    }
}
