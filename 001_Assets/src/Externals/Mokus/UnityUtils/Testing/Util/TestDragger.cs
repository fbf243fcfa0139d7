/*
 * The dragger keeps the pointer's state between calls: _position is the screen point, _over the
 * object that gets the events and _data the press data. StartDrag has to come first, since it
 * fills _data that every later move and the release use. Drag runs the start, a move by Offset and
 * the release in that order. Built from a screen position, it has no source, and _wait stays
 * false.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Externals.Mokus.UnityUtils.Testing.Util
{
    // Drags with the mouse, from the centre of an object or from a screen position: StartDrag presses the
    // front-most object there, DragBy and DragTo move the pointer in several steps a frame apart, EndDrag
    // releases (a drop on what is under the pointer). With wait, each step also waits for the scene to settle.
    public class TestDragger
    {
        /// <summary>
        /// Each DragBy is cut into this many pointer moves, one frame apart, so drag handlers also
        /// see the points in between.
        /// </summary>
        private const int MoveSteps = 5;

        private readonly GameObject _source;
        private readonly bool _wait;
        /// <summary>
        /// This starts at the source's click position or at the given screen position, and each
        /// drag step moves it.
        /// </summary>
        private Vector2 _position;
        /// <summary>
        /// This holds the last object found under the pointer, so a step over empty space still
        /// goes to the one before.
        /// </summary>
        private GameObject _over;
        private PointerEventData _data;

        public TestDragger(Component source, Vector2 offset = default, bool wait = false)
            : this(source.gameObject, offset, wait)
        {
        }

        public TestDragger(GameObject source, Vector2 offset = default, bool wait = false)
        {
            _source = source;
            Offset = offset;
            _wait = wait;
        }

        /// <summary>
        /// With no source, StartDrag keeps this position and passes a null source to MoveOver.
        /// </summary>
        public TestDragger(Vector2 screenPosition, Vector2 offset)
        {
            _position = screenPosition;
            Offset = offset;
        }

        public Vector2 Offset { get; }

        public MouseButton Button { get; set; } = MouseButton.Left;

        public async Task Drag()
        {
            await StartDrag();
            await DoDrag();
            await EndDrag();
        }

        public async Task StartDrag()
        {
            // The position is read at the start rather than at construction, so a source that has
            // moved is pressed where it is now.
            if (_source != null)
            {
                _position = _source.GetClickPosition();
            }
            // MoveOver gives back the front-most object at that point, which can differ from the
            // source, and the press goes to it.
            _over = await TestClicker.MoveOver(_source, _position);
            _data = MouseSimulation.Press(_over, _position, Button, 1);
            await Step();
        }

        public Task DoDrag()
        {
            return DragBy(Offset);
        }

        public Task DragBy(float x, float y)
        {
            return DragBy(new Vector2(x, y));
        }

        public async Task DragBy(Vector2 offset)
        {
            Vector2 start = _position;
            for (var i = 1; i <= MoveSteps; i++)
            {
                // Each step is a fraction of the offset from the position at the call. With offset
                // (50, -10), the points are start+(10,-2), (20,-4) and so on up to (50,-10), so
                // the last step lands on the end point exactly.
                _position = start + offset * i / MoveSteps;
                GameObject over = MouseSimulation.ObjectAt(_position);
                if (over != null)
                {
                    _over = over;
                }
                MouseSimulation.Move(_data, _position, _over);
                await Step();
            }
        }

        public Task DragTo(Component target)
        {
            return DragTo(target.gameObject);
        }

        public async Task DragTo(GameObject target)
        {
            // The offset is measured from the current position, so the drag ends on the target's
            // click position whatever path came before.
            await DragBy(target.GetClickPosition() - _position);
            // The target becomes the receiver even if another object lies in front of it, and one
            // more move is sent to it there.
            _over = target;
            MouseSimulation.Move(_data, _position, _over);
            await Step();
        }

        public async Task EndDrag()
        {
            // The release goes to the last object reached, which takes the drop.
            MouseSimulation.Release(_data, _over);
            await Step();
            // This waits once more, whether or not wait was set, before the drag counts as done.
            await TestBehaviour.Wait();
        }

        private async Task Step()
        {
            await TestBehaviour.NextFrame();
            if (_wait)
            {
                await TestBehaviour.Wait();
            }
        }
    }
}
