/*
 * Cursor menu entry holding its cursor type and the "Arrow" icon, found in DoInitialize, whose
 * sprites are shown on selection.
 */
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview
{
  public class PreviewCursorItem : ToggleParts
  {
    public PreviewCursorType Cursor;
    public ButtonIcon Arrow { get; private set; }

    protected override void Awake()
    {
      base.Awake();
    }

    protected override void DoInitialize()
    {
      base.DoInitialize();
      Arrow = this.GetComponentInChildren<ButtonIcon>("Arrow");
    }
  }
}
