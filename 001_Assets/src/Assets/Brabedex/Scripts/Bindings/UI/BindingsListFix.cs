/*
 * In each LateUpdate, a local y that is fuzzily equal to zero is set to exactly 0, with null
 * passed for x.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Bindings.UI
{
  public class BindingsListFix : BehaviourBase
  {
    public void LateUpdate()
    {
      if (transform.localPosition.y.FuzzyEqualsZero())
        transform.SetLocalPosition(null, 0f);
    }
  }
}
