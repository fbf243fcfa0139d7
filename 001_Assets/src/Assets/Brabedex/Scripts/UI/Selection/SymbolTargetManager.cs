/*
 * While enabled, watches the symbol items of one artboard view under the mouse pointer and
 * reports the symbol item that the pointer comes onto, so an action can target its states.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UI;
using Brabedex.Scripts.UI.ArtboardParts;

namespace Assets.Brabedex.Scripts.UI.Selection
{
    public class SymbolTargetManager : BehaviourBase
    {
        private ArtboardViewContainer _container;
        private SymbolItem _current;

        public event Action<SymbolItem> SymbolSelectEvent;

        public void Enable(ArtboardViewContainer container)
        {
            _container = container;
            _current = null;
        }

        public void Disable()
        {
            _container = null;
            _current = null;
        }

        public void Update()
        {
            if (_container == null)
            {
                return;
            }
            var item = UIUtil.RaycastFirst<SymbolItem>();
            if (item != null && !item.transform.IsChildOf(_container.transform))
            {
                item = null;
            }
            if (item != _current)
            {
                _current = item;
                if (item != null)
                {
                    SymbolSelectEvent?.Invoke(item);
                }
            }
        }
    }
}
