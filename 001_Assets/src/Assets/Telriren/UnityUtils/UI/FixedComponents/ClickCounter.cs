using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI.FixedComponents
{
    // Counts clicks that follow each other within the interval (a double click counts 2). A click
    // with a position further than MaxDistance from the previous one starts a new count, as does one after
    // the pointer went further away in between (a drag). The owner calls UpdateWithDeltaTime every frame.
    public class ClickCounter
    {
        private const float MaxDistance = 4;

        private readonly float _interval;
        private float _timeSinceClick;
        private Vector2? _position;

        public int ClickCount { get; private set; }

        public ClickCounter(float interval)
        {
            _interval = interval;
        }

        public void Click()
        {
            Count(ClickCount + 1);
            _position = null;
        }

        public void Click(Vector2 position)
        {
            bool isNear = _position.HasValue && Vector2.Distance(_position.Value, position) <= MaxDistance;
            Count(isNear ? ClickCount + 1 : 1);
            _position = position;
        }

        public void Reset()
        {
            ClickCount = 0;
            _position = null;
        }

        public void UpdateWithDeltaTime()
        {
            _timeSinceClick += Time.deltaTime;
            if (_timeSinceClick > _interval || _position.HasValue && Vector2.Distance(_position.Value, Input.mousePosition) > MaxDistance)
            {
                Reset();
            }
        }

        private void Count(int clickCount)
        {
            ClickCount = clickCount;
            _timeSinceClick = 0;
        }
    }
}
