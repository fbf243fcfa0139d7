/*
 * The tabs of the left panel: the document's layers, the symbols library and the assets. Each
 * toggle shows its panel while it is on.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Hierarchy;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Library
{
    public class HierarchyAndLibrary : BehaviourBase
    {
        public Toggle DocumentToggle { get; private set; }
        public Toggle LibraryToggle { get; private set; }
        public Toggle ResourcesToggle { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            DocumentToggle = this.GetComponentInChildren<Toggle>(nameof(DocumentToggle), true);
            LibraryToggle = this.GetComponentInChildren<Toggle>(nameof(LibraryToggle), true);
            ResourcesToggle = this.GetComponentInChildren<Toggle>(nameof(ResourcesToggle), true);
        }

        protected override void Start()
        {
            base.Start();
            // Takes the first Workspace under this object's root; its hierarchy and library panels
            // are driven by two of the toggles.
            var workspace = transform.root.GetComponentInChildren<Workspace>();
            HierarchyView hierarchy = workspace.Hierarchy;
            LibraryView library = workspace.Library;
            // Inactive children are searched too, since the assets panel may be hidden.
            AssetsView assets = GetComponentInChildren<AssetsView>(true);
            // Hierarchy and library show through their IsVisible property; the assets panel by
            // activating its game object.
            DocumentToggle.onValueChanged.AddListener(isOn => hierarchy.IsVisible = isOn);
            LibraryToggle.onValueChanged.AddListener(isOn => library.IsVisible = isOn);
            ResourcesToggle.onValueChanged.AddListener(isOn => assets.gameObject.SetActive(isOn));
            // Listeners fire only on a change, so the assets panel is matched once to the toggle's
            // starting state; the other two panels are not synced here.
            assets.gameObject.SetActive(ResourcesToggle.isOn);
        }
    }
}
