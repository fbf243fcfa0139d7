/*
 * Asks the user how to resolve symbols that clash while pasting and returns the chosen action
 * through the task from Show. DoInitialize finds three toggles (replace, keep and rename) by child
 * object name and sets their captions from Messages. Awake and Show both call Initialize, so the
 * toggles are ready even if Show runs first. Show turns Keep on before displaying, which makes
 * Keep the default. Confirming maps the toggles to an action, and cancelling yields Cancel.
 */
using System;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class ConflictingSymbolsDialog : ResultDialog<ConflictingSymbolsAction>
    {
        private ToggleParts _replaceToggle;
        private ToggleParts _keepToggle;
        private ToggleParts _renameToggle;

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            _replaceToggle = GetComponentInChildren<ToggleParts>("ReplaceToggle", true);
            _keepToggle = GetComponentInChildren<ToggleParts>("KeepToggle", true);
            _renameToggle = GetComponentInChildren<ToggleParts>("RenameToggle", true);

            _replaceToggle.Initialize();
            _replaceToggle.Label.text = Messages.ConflictingSymbols.ReplaceSymbols;
            
            _renameToggle.Initialize();
            _renameToggle.Label.text = Messages.ConflictingSymbols.RenameSymbols;

            _keepToggle.Initialize();
            _keepToggle.Label.text = Messages.ConflictingSymbols.KeepSymbols;
        }

        public Task<ConflictingSymbolsAction> Show()
        {
            Initialize();
            // Keep is switched on each time the dialog opens, so it is preselected on every use.
            _keepToggle.Toggle.isOn = true;
            return Show(Messages.ConflictingSymbols.SomeOfPastingSymbols, Messages.OK, Messages.Cancel);
        }

        protected override ConflictingSymbolsAction GetCancelResult()
        {
            return ConflictingSymbolsAction.Cancel;
        }

        protected override ConflictingSymbolsAction GetYesResult()
        {
            // The checks run in the order Replace, Keep, Rename, and the first toggle that is on
            // wins. So if Replace and Keep were both on, the result would be Replace.
            if (_replaceToggle.Toggle.isOn)
            {
                return ConflictingSymbolsAction.Replace;
            }

            if (_keepToggle.Toggle.isOn)
            {
                return ConflictingSymbolsAction.Keep;
            }

            if (_renameToggle.Toggle.isOn)
            {
                return ConflictingSymbolsAction.Rename;
            }

            // This is reached only when none of the three toggles is on.
            throw new Exception("Unknown dialog result");
        }
    }
}
