/*
 * A popup entry that shows an artboard by reparenting the artboard itself into its own container
 * and labelling it with the artboard's item name. A selection frame's active state serves as the
 * selected flag.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols
{
  public class SymbolPopupArtboardView : RectTransformBehaviour, IDataComponent<Artboard>
  {
    private Text _nameLabel;
    private Artboard _data;
    private RectTransform _artboardContainer;
    private RectTransform _targetSelection;

    protected override void Awake()
    {
      base.Awake();
      _nameLabel = this.GetComponentInChildren<Text>("ArtboardName");
      _artboardContainer = (RectTransform) transform.Find("Artboard");
      _targetSelection = (RectTransform) transform.Find("TargetSelection");
      // Children are found by name in Awake, so IsSelected and Data must not be used before Awake
      // runs. Entries start unselected.
      IsSelected = false;
    }

    public bool IsSelected
    {
      get { return _targetSelection.gameObject.activeSelf; }
      set { _targetSelection.gameObject.SetActive(value); }
    }

    public Artboard Data
    {
      get { return _data; }
      set
      {
        _data = value;
        _nameLabel.text = _data.ItemName;
        // Reparenting moves the artboard out of its previous parent, and nothing in this class
        // moves it back.
        _data.transform.SetParent(_artboardContainer, false);
        _data.LocalPosition = Vector2.zero;
        // The zero position is applied twice, now and again in a deferred call, so any position
        // change made in between is overwritten.
        CallLater(() => { _data.LocalPosition = Vector2.zero; });
      }
    }
  }
}
