/*
 * Holds references to the popup views beneath it, found once in Awake, and can hide all of its
 * direct children at once. Workspace is taken from a sibling object.
 */
using Assets.Brabedex.Scripts.Bindings.UI;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Properties.Media;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Externals.Telriren.UnityUtils.Initialization;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Mirror;
using Brabedex.Scripts.UI.Popups;
using UIWidgets;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Popups
{
    public class PopupsView : InitializeAndHideChildren
    {
        public EasingPopup Easing { get; private set; }
        public ShareView Share { get; private set; }
        public Workspace Workspace { get; private set; }
        public NoBindingObjectPopup NoBindingObjects { get; private set; }
        public ColorPicker ColorPicker { get; private set; }
        public ChooseMediaFilePopup ChooseMedia { get; private set; }
        public TransitionActionsPopup TransitionActions { get; private set; }
        public HelpPopup HelpPopup { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // The easing popup is looked up by child name, and the others take the first child
            // component of their type. The plain GetComponentInChildren calls skip inactive
            // objects, so those popups must be active when this runs.
            Easing = this.GetComponentInChildren<EasingPopup>("EasingPopup");
            Share = GetComponentInChildren<ShareView>();
            Workspace = this.GetComponentInSibling<Workspace>();
            NoBindingObjects = GetComponentInChildren<NoBindingObjectPopup>();
            ColorPicker = GetComponentInChildren<ColorPicker>();
            ChooseMedia = GetComponentInChildren<ChooseMediaFilePopup>();
            TransitionActions = GetComponentInChildren<TransitionActionsPopup>();
            HelpPopup = GetComponentInChildren<HelpPopup>();
        }

        public void CloseAll()
        {
            // Iterating the transform visits direct children only. A child with a
            // RectTransformBehaviour is hidden through IsVisible, so overrides such as
            // HideablePanel's event still fire; any other child is simply deactivated.
            foreach (Transform child in transform)
            {
                var behaviour = child.GetComponent<RectTransformBehaviour>();
                if (behaviour != null)
                {
                    behaviour.IsVisible = false;
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
}
