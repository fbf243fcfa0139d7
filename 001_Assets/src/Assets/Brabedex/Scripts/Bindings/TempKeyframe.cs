/*
 * Stretches the child Line vertically every frame so it spans from the marker to the ruler's
 * distance scale. The world y distance is divided by the marker's world y scale: 100 world units
 * at a scale of 2 give a height of 50.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Bindings.Keyframes;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Bindings
{
  public class TempKeyframe : RectTransformBehaviour
  {
    private KeyframesListViewItem _parent;

    private RectTransform _line;

    protected override void Awake()
    {
      base.Awake();

      _parent = GetComponentInParent<KeyframesListViewItem>();
      _line = this.GetComponentInChildren<RectTransform>("Line");
    }

    public void Update()
    {
      var root = _parent.Bindings.Ruller.DistanceScale;
      var delta = root.transform.position.y - transform.position.y;

      _line.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, delta.Abs() / transform.lossyScale.y);
    }
  }
}
