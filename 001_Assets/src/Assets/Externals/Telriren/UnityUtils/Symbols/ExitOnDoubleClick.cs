/*
 * Turns a double click with the main button on the workspace background into an exit command. If
 * bindings are being edited it leaves bindings editing; otherwise it tries to leave the current
 * symbol. Clicks are counted by a ClickCounter built with 0.5f, and Update advances that counter
 * every frame.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
    public class ExitOnDoubleClick : RectTransformBehaviour, IPointerDownHandler
    {
        private const int PathUpClickCount = 2;
        private Workspace _workspace;

        private readonly ClickCounter _pathUpClickCounter = new ClickCounter(0.5f);

        protected override void Awake()
        {
            base.Awake();
            _workspace = GetComponent<Workspace>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Other buttons, and clicks that land on workspace content instead of the background,
            // are ignored and not counted.
            if (eventData.button != ControlsConstants.MainButton || !_workspace.IsOnBackground(eventData))
            {
                return;
            }

            _pathUpClickCounter.Click(Input.mousePosition);

            // The count is read after this click has been registered, so the second qualifying
            // click triggers the exit.
            if (_pathUpClickCounter.ClickCount >= 2)
            {
                if (_workspace.IsEditingBindings)
                {
                    _workspace.Bindings.RunExitCommand();
                }
                else
                {
                    _workspace.SymbolsContoller.TryExitSymbol();
                }
            }
        }

        public void Update()
        {
            _pathUpClickCounter.UpdateWithDeltaTime();
        }
    }
}
