/*
 * Asks what to do when a symbol with the given name already exists: replace its instances or
 * delete them. The choice is returned through the task from Show. The two toggles belong to a
 * ToggleGroup. Each time the dialog is shown, both toggles are cleared and OK is disabled, so the
 * user must make an explicit choice. Every toggle change re-enables OK only while one of the
 * toggles is on, and OnYes ignores confirmation while OK is disabled.
 */
using System;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class ReplaceSymbolDialog : ResultDialog<ReplaceSymbolAction>
    {
        private ToggleGroup _toggleGroup;

        public ToggleParts ReplaceToggle { get; private set; }
        public ToggleParts DeleteToggle { get; private set; }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            ReplaceToggle = AddToggle("ReplaceToggle");
            DeleteToggle = AddToggle("DeleteToggle");
            _toggleGroup = GetComponent<ToggleGroup>();
        }

        /// <summary>
        /// Initialize makes sure the toggles exist before their captions are rebuilt with the
        /// symbol name on every call.
        /// </summary>
        public Task<ReplaceSymbolAction> Show(string symbolName)
        {
            Initialize();
            ReplaceToggle.Label.text = Messages.ReplaceSymbol.ReplaceInstancesOfX.FormatThis(symbolName);
            DeleteToggle.Label.text = Messages.ReplaceSymbol.DeleteInstancesOfX.FormatThis(symbolName);

            return Show(Messages.ReplaceSymbol.SymbolXAlreadyExists.FormatThis(symbolName), Messages.OK);
        }

        protected override void DoShow()
        {
            base.DoShow();
            RefreshDialogState();
        }

        private void RefreshDialogState()
        {
            // A ToggleGroup that forbids switching off would keep one toggle on, so switching off
            // is allowed briefly while both toggles are cleared. The flag is then restored, so
            // once the user picks an option they cannot uncheck everything again.
            _toggleGroup.allowSwitchOff = true;
            ReplaceToggle.Toggle.isOn = false;
            DeleteToggle.Toggle.isOn = false;
            // A toggle that is already off raises no change event, so OK is disabled here
            // explicitly instead of relying on OnToggleChange.
            YesButton.Button.interactable = false;
            _toggleGroup.allowSwitchOff = false;
        }

        private ToggleParts AddToggle(string objectName)
        {
            ToggleParts toggle = GetComponentInChildren<ToggleParts>(objectName, true);
            toggle.Initialize();
            // Both toggles share this listener, and it recomputes OK from the state of both.
            toggle.Toggle.onValueChanged.AddListener(OnToggleChange);
            return toggle;
        }

        private void OnToggleChange(bool arg0)
        {
            YesButton.Button.interactable = ReplaceToggle.Toggle.isOn || DeleteToggle.Toggle.isOn;
        }

        protected override ReplaceSymbolAction GetCancelResult()
        {
            return ReplaceSymbolAction.Cancel;
        }

        protected override void OnYes()
        {
            // Stops the confirm path from reaching GetYesResult while no option is chosen.
            if (YesButton.Button.interactable)
            {
                base.OnYes();
            }
        }

        protected override ReplaceSymbolAction GetYesResult()
        {
            if (ReplaceToggle.Toggle.isOn)
            {
                return ReplaceSymbolAction.Replace;
            }

            if (DeleteToggle.Toggle.isOn)
            {
                return ReplaceSymbolAction.Delete;
            }

            // This is reached only when neither toggle is on.
            throw new Exception("Invalid dialog state");
        }
    }
}
