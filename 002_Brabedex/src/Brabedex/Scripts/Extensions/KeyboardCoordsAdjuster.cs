/*
 * Keyboard tuning of a template's four homography corners and its corner radius. Each bound key
 * nudges a Vector2 on the template config, picked by property name through reflection, then pushes
 * the config to the sibling TemplateContainer and refreshes its homography. Space, through the
 * global hotkey list, saves the config to file. SetData must supply the TemplateData before any
 * bound key is pressed.
 */
using System;
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.Video;
using UnityEngine;

namespace Brabedex.Scripts.Extensions
{
    public class KeyboardCoordsAdjuster : MonoBehaviour
    {
        private TemplateData _data;
        private TemplateContainer _container;
        private readonly Dictionary<KeyCode, Action> _keys = new Dictionary<KeyCode, Action>();

        private void Awake()
        {
            _container = GetComponent<TemplateContainer>();
            
            // Each row maps the up, down, left and right keys for one corner. y grows downward, so
            // the up key subtracts.
            BindKeys("LeftTopVector", KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D);
            BindKeys("RightTopVector", KeyCode.I, KeyCode.K, KeyCode.J, KeyCode.L);
            BindKeys("LeftBottomVector", KeyCode.T, KeyCode.G, KeyCode.F, KeyCode.H);
            BindKeys("RightBottomVector", KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow);

            BindCornerKey(KeyCode.Z, -1);
            BindCornerKey(KeyCode.X, 1);
            // Space goes through KeyboardHotkeys rather than _keys, so Update does not poll it.
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(SaveData, KeyCode.Space, KeyState.Any, KeyState.Any, KeyState.Any);
        }

        private void BindCornerKey(KeyCode keyCode, int change)
        {
            _keys[keyCode] = () => ChangeCornerRadius(change);
        }

        private void ChangeCornerRadius(int change)
        {
            _data.Config.CornerRadius += change;
            // Max(0) keeps the radius from going below zero; for example, Z at radius 0 leaves it
            // at 0.
            _data.Config.CornerRadius = _data.Config.CornerRadius.Max(0);
            _container.SetHomographyCoords(_data.Config);
            _container.RefreshHomography();
            print(string.Format("Corner radius {0}", _data.Config.CornerRadius));
            
        }

        public void SetData(TemplateData data)
        {
            _data = data;
        }

        private void BindKeys(string property, KeyCode top, KeyCode bottom, KeyCode left, KeyCode right)
        {
            BindKey(property, bottom, 0, 1);
            BindKey(property, top, 0, -1);
            BindKey(property, left, -1, 0);
            BindKey(property, right, 1, 0);

        }

        // Update is called once per frame
        void Update()
        {
            foreach (var pair in _keys)
            {
                // Every key whose IsDown is true fires, so several bindings can act in the same
                // frame.
                if (pair.Key.IsDown())
                {
                    pair.Value.Invoke();
                }
            }
        }

        private void BindKey(string property, KeyCode key, int x, int y)
        {
            _keys[key] = () => Move(property, x, y);
        }

        private void Move(string property, int x, int y)
        {
            if (!enabled)
            {
                return;
            }
            // The property name must match a Vector2 member of Config. Vector2 is a value type, so
            // the changed copy is written back below.
            var coords = (Vector2) ReflectUtil.GetValue(_data.Config, property);
            // Control takes precedence over Shift. For example, Shift+D moves the left-top corner
            // 10 right, and Ctrl+Shift+D moves it 50.
            if (KeyCode.RightControl.IsPressed() || KeyCode.LeftControl.IsPressed())
            {
                x *= 50;
                y *= 50;
            }
            else if (KeyCode.LeftShift.IsPressed() || KeyCode.RightShift.IsPressed())
            {
                x *= 10;
                y *= 10;
            }
            coords.x += x;
            coords.y += y;
            ReflectUtil.SetValue(_data.Config, property, coords);
            print (string.Format("move {0} {1}", x, y));
            RefreshContainer();
        }

        private void RefreshContainer()
        {
            // Coords are set before RefreshHomography so the refresh uses the updated corners.
            _container.SetHomographyCoords(_data.Config);
            _container.RefreshHomography();
        }
        
        /// <summary>
        /// Halves every corner, rounding outward: left and top values are floored, right and bottom
        /// values ceiled. For example, (5, 7) becomes (2, 3) at the left top and (3, 4) at the
        /// right bottom.
        /// </summary>
        private void HalfCoords()
        {
            _data.Config.LeftTopVector = Half(_data.Config.LeftTopVector, -1, -1);
            _data.Config.LeftBottomVector = Half(_data.Config.LeftBottomVector, -1, 1);
            _data.Config.RightTopVector = Half(_data.Config.RightTopVector, 1, -1);
            _data.Config.RightBottomVector = Half(_data.Config.RightBottomVector, 1, 1);
            RefreshContainer();
        }

        private Vector2 Half(Vector2 value, int xDirection, int yDirection)
        {
            value.x = RoundTo(value.x / 2f, xDirection);
            value.y = RoundTo(value.y / 2f, yDirection);
            return value;
        }

        private static float RoundTo(float value, int xDirection)
        {
            if (xDirection < 0)
            {
                value = value.Floor();
            }
            else
            {
                value = value.Ceiling();
            }

            return value;
        }

        private void SaveData()
        {
            // The hotkey listener is never removed, so SaveData still runs while the component is
            // disabled and needs this guard.
            if (!enabled)
            {
                return;
            }
            _data.SaveConfigToFile();
            print("Save config");
        }
    }
}
