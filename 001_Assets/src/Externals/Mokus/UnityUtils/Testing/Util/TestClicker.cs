using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Externals.Mokus.UnityUtils.Testing.Util
{
    // Clicks an object: Offset (screen pixels) from the centre of its rect, with Button, ClickCount
    // clicks in a row, each held down for WaitTime seconds (a frame when zero), the pointer over it a
    // frame before. The press lands on the front-most object there, as a real pointer's does.
    public class TestClicker
    {
        public Vector2 Offset { get; set; }

        public MouseButton Button { get; set; } = MouseButton.Left;

        public int ClickCount { get; set; } = 1;

        public float WaitTime { get; set; }

        public Task SimulateClick(Component target)
        {
            return SimulateClick(target.gameObject);
        }

        public async Task SimulateClick(GameObject target)
        {
            Vector2 position = target.GetClickPosition() + Offset;
            target = await MoveOver(target, position);
            for (var click = 1; click <= ClickCount; click++)
            {
                PointerEventData data = MouseSimulation.Press(target, position, Button, click);
                await Hold();
                MouseSimulation.Release(data, target);
                await TestBehaviour.NextFrame();
            }
            await TestBehaviour.Wait();
        }

        // Presses the button on the object and leaves it down.
        public async Task SimulatePress(GameObject target)
        {
            Vector2 position = target.GetClickPosition() + Offset;
            target = await MoveOver(target, position);
            MouseSimulation.Press(target, position, Button, 1);
            await Hold();
        }

        // The pointer comes over the object a frame before it presses, as a user's does, so the scene
        // sees what lies under it (an item's focus view shows); the press lands on what is then front-most.
        public static async Task<GameObject> MoveOver(GameObject target, Vector2 position)
        {
            MouseSimulation.MoveOver(MouseSimulation.PressedAt(position, target), position);
            await TestBehaviour.NextFrame();
            return MouseSimulation.PressedAt(position, target);
        }

        private Task Hold()
        {
            return WaitTime > 0 ? TestBehaviour.Wait(WaitTime) : TestBehaviour.NextFrame();
        }
    }
}
