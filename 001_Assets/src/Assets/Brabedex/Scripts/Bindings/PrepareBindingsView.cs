/*
 * Holds a panel that is hidden on Awake. Its CancelButton ends binding editing on the Workspace
 * found among its siblings.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Bindings
{
  public class PrepareBindingsView : BehaviourBase
  {
    private Button _cancelButton;
    private Workspace _workspace;

    protected override void Awake()
    {
      base.Awake();

      _cancelButton = this.GetComponentInChildren<Button>("CancelButton");
      _cancelButton.onClick.AddListener(OnCancelClick);
      _workspace = this.GetComponentInSibling<Workspace>(false);
      IsVisible = false;
    }

    private void OnCancelClick()
    {
      _workspace.Bindings.EndEditing();
    }
  }
}
