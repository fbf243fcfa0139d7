// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem.
// Keeps the selected object (sending deselect/select events) and gathers raycasts from the
// enabled raycasters. Of the input module it does one part: a press (a mouse button going down in
// Input) deselects the selected object unless it lands on it. The host or a test sends the pointer
// events through ExecuteEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        [NonSerialized]
        private GameObject _currentSelected;
        [NonSerialized]
        private bool _selectionGuard;

        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[_systems.Count - 1] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _currentSelected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            BaseEventData pointer = new BaseEventData(this);
            if (_selectionGuard)
            {
                return;
            }
            _selectionGuard = true;
            if (selected != _currentSelected)
            {
                ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.deselectHandler);
                _currentSelected = selected;
                ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.selectHandler);
            }
            _selectionGuard = false;
        }

        // A press at a screen point deselects the selected object unless the front-most object there, or
        // the first of its parents that takes a selection, is the selected one.
        internal void Press(Vector2 position)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(results.Count > 0 ? results[0].gameObject : null) != _currentSelected)
            {
                SetSelectedGameObject(null);
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster raycaster in BaseRaycaster.All)
            {
                if (raycaster != null && raycaster.IsActive())
                {
                    raycaster.Raycast(eventData, raycastResults);
                }
            }
            raycastResults.Sort(CompareResults);
        }

        // Front-most first: higher sorting layers and orders, then deeper graphics, then nearer hits.
        private static int CompareResults(RaycastResult lhs, RaycastResult rhs)
        {
            if (lhs.sortingLayer != rhs.sortingLayer)
            {
                return rhs.sortingLayer.CompareTo(lhs.sortingLayer);
            }
            if (lhs.sortingOrder != rhs.sortingOrder)
            {
                return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            }
            if (lhs.depth != rhs.depth)
            {
                return rhs.depth.CompareTo(lhs.depth);
            }
            if (lhs.distance != rhs.distance)
            {
                return lhs.distance.CompareTo(rhs.distance);
            }
            return lhs.index.CompareTo(rhs.index);
        }
    }
}
