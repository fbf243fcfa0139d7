/*
 * Scrolls the keyframe list horizontally with the ruler. On each ruler position change, the list
 * container's x is set to its starting x minus the ruler offset in pixels: a starting x of 20 and
 * an offset of 100 put it at −80. The starting x is read in Start, while the subscription is made
 * in Awake.
 */
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Bindings
{
  public class KeyframesView : RectTransformBehaviour
  {
    private BindingsRuller _ruller;
    
    private KeyframesListView _listView;

    private Vector2 _initialListPosition;

    protected override void Awake()
    {
      base.Awake();

      _ruller = GetComponentInParent<BindingsRuller>();
      _ruller.RullerPositionChangeEvent += OnRullerPositionChange;

      _listView = GetComponentInChildren<KeyframesListView>();
    }

    protected override void Start()
    {
      base.Start();

      _initialListPosition = _listView.Container.localPosition;
    }

    private void OnRullerPositionChange(BindingsRuller obj)
    {
      _listView.Container.SetLocalPosition(x: _initialListPosition.x - _ruller.RullerPositionPixels);
    }
  }
}
