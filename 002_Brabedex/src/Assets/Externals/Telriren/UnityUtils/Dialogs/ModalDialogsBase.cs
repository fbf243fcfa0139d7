/*
 * Container that hosts every dialog below it and shows one at a time. Show marks only the
 * requested dialog visible and activates the container. Hide deactivates every direct child and
 * then the container itself.
 */
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class ModalDialogsBase : RectTransformBehaviour
    {
        private List<DialogBase> _dialogs;
        
        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            // The list is collected once and includes inactive dialogs, so dialogs added under the
            // container later are skipped by Show.
            var dialogs = GetComponentsInChildren<DialogBase>(true);
            _dialogs = new List<DialogBase>(dialogs);
        }

        public virtual void Show(DialogBase currentDialog)
        {
            Initialize();
            foreach (var dialog in _dialogs)
            {
                dialog.IsVisible = dialog == currentDialog;
            }
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }
    }
}
