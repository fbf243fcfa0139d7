/*
 * Shows one property's keyframes as a row of pooled KeyframeView markers, with connection lines
 * between neighbouring markers. When the row's data is set or changes, the pools are refilled from
 * the valid keyframes, or with one placeholder keyframe when there is no data. Markers whose
 * scroll value equals the ruler thumb are highlighted again on each refresh and whenever the thumb
 * moves. A new keyframe is added through a workspace command at the mouse position. If the row has
 * no property name, the context menu first asks for a property and binds it instead.
 */
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Extensions;
using Brabedex.Scripts.Bindings.Keyframes;
using Brabedex.Scripts.Bindings.Properties;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Bindings
{
  public class KeyframesListViewItem : ListViewItem<PropertyKeyframesBase>, IPointerDownHandler,
    IStateRefreshable
  {
    private const int AddKeyframesClicks = 2;

    private readonly ClickCounter _clickCounter =
      new ClickCounter(0.5f);

    /// <summary>
    /// Placeholder shown as the row's single marker when Data is null.
    /// </summary>
    private readonly BindingKeyframe _emptyKeyframe =
      new BindingKeyframe();

    /// <summary>
    /// Each refresh calls Get once for every item it shows and then HideRedundantItems for the
    /// rest.
    /// </summary>
    private OneTimePool<KeyframeView> _keyframesPool;
    private OneTimePool<KeyframeConnectionView> _connectionsPool;
    private Transform _keyframes;
    private Transform _connections;
    private RectTransform _background;
    private KeyframeItemFocus _focus;
    private KeyframesListContextMenu _contextMenu;

    public BindingsView Bindings { get; private set; }
    public KeyframesListView ListView { get; private set; }

    protected override void Awake()
    {
      base.Awake();

      Bindings = GetComponentInParent<BindingsView>();
      ListView = GetComponentInParent<KeyframesListView>();

      _keyframes = transform.Find("Keyframes");
      // Any existing children of the two containers are destroyed, so that they hold only pooled
      // items.
      _keyframes.DestroyAllChildren();

      _connections = transform.Find("Connections");
      _connections.DestroyAllChildren();

      _background = (RectTransform) transform.Find("Background");
      _background.localPosition = Vector2.zero;

      // InitializeKeyframe is passed so that each pooled marker reports select and click to this
      // row and knows it as its Parent.
      _keyframesPool = new OneTimePool<KeyframeView>(KeyframeView.Instance, _keyframes,
        InitializeKeyframe);
      _connectionsPool = new OneTimePool<KeyframeConnectionView>(KeyframeConnectionView.Instance,
        _connections);

      _focus = gameObject.ForceComponent<KeyframeItemFocus>();
      _contextMenu = gameObject.ForceComponent<KeyframesListContextMenu>();
    }

    protected override void Start()
    {
      base.Start();

      Bindings.Ruller.ThumbPositionChangeEvent += OnThumbPositionChange;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      if (Bindings != null)
        Bindings.Ruller.ThumbPositionChangeEvent -= OnThumbPositionChange;
    }

    public void Update()
    {
      // Advances the click counter by the frame time.
      _clickCounter.UpdateWithDeltaTime();
    }

    private void InitializeKeyframe(KeyframeView keyframe)
    {
      keyframe.SelectEvent += OnKeyframeSelect;
      keyframe.ClickEvent += OnKeyframeClick;
      keyframe.Parent = this;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      // Forwards the press to the parent object's handlers.
      ExecuteEvents.ExecuteHierarchy(gameObject.transform.parent.gameObject, eventData,
        ExecuteEvents.pointerDownHandler);
    }

    protected override void OnDataSet(PropertyKeyframesBase data)
    {
      _focus.Item = data?.Item;
      // The context menu is enabled only for a row without data.
      _contextMenu.enabled = data == null;
      RefreshAll();
    }

    protected override void RemoveDataListeners(PropertyKeyframesBase data)
    {
      base.RemoveDataListeners(data);

      data.ChangeEvent -= OnDataChange;
    }

    private void OnDataChange(PropertyKeyframesBase obj)
    {
      RefreshAll();
    }

    protected override void AddDataListeners(PropertyKeyframesBase data)
    {
      base.AddDataListeners(data);
      data.ChangeEvent += OnDataChange;
    }

    private void RefreshAll()
    {
      if (Data == null)
      {
        ShowEmptyKeyframe();
        return;
      }

      ShowKeyframes();
    }

    private void ShowEmptyKeyframe()
    {
      _keyframesPool.Get().Data = _emptyKeyframe;
      ProcessAddedKeyframes();
    }

    private void ShowKeyframes()
    {
      // Keyframes that are not valid get no marker.
      var keyframes = Data.GetKeyframes();
      foreach (var keyframe in keyframes)
        if (keyframe.IsValid)
          _keyframesPool.Get().Data = keyframe;

      ProcessAddedKeyframes();
    }

    private void ProcessAddedKeyframes()
    {
      _keyframesPool.HideRedundantItems();
      RefreshConnections();
      RefreshSelectedKeyframes();
    }

    /// <summary>
    /// Draws one line between each pair of neighbouring markers, in pool order: 3 markers give 2
    /// lines. When the row has no data or ShowConnections is false, no line is requested, so
    /// HideRedundantItems hides all of them.
    /// </summary>
    public void RefreshConnections()
    {
      if (Data != null && Data.ShowConnections)
        for (int i = 0; i < _keyframesPool.Count - 1; i++)
        {
          var keyframe1 = _keyframesPool[i];
          var keyframe2 = _keyframesPool[i + 1];
          _connectionsPool.Get().SetSize(keyframe1.RectTransform.localPosition,
            keyframe2.transform.localPosition);
        }

      _connectionsPool.HideRedundantItems();
    }

    private void OnThumbPositionChange(BindingsRuller obj)
    {
      RefreshSelectedKeyframes();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
      base.OnPointerClick(eventData);
    }

    /// <summary>
    /// With a known property the keyframe is added directly. Otherwise a property is picked from
    /// the context menu, and any exception is logged.
    /// </summary>
    public async Task AddKeyframeAtMousePosition(PointerEventData eventData)
    {
      var mousePosition = GetMouseScrollValue();

      if (Data.PropertyName != null)
        AddKeyframe(mousePosition, Data.PropertyName);
      else
        await AddNewProperty(eventData, mousePosition).LogExceptions();
    }

    public int GetMouseScrollValue()
    {
      // Local mouse x divided by 2.5 and rounded: x = 26 gives 10.4, which becomes 10, and x =
      // 26.5 gives 10.6, which becomes 11.
      return (int) (RectTransform.GetLocalMousePosition().x / 2.5f).Round();
    }

    private async Task AddNewProperty(PointerEventData eventData, float mousePosition)
    {
      var property = await _contextMenu.Show(eventData);

      // Null means no property was chosen, so nothing is bound.
      if (property == null) return;

      // The property's current value on the item is passed as both values of the binding command.
      var value = Data.Item.GetPropertyValue(property);
      var command = new SetBindingCommand(Bindings.Workspace, Bindings.CurrentItem,
        Bindings.CurrentAxis, Data.Item, new CommandPropertyValue(property, value, value));
      Bindings.Workspace.ExecuteCommand(command);
    }

    private void AddKeyframe(int scrollPosition, string property)
    {
      // The new keyframe takes the value the row gives for that position. It is selected once the
      // command has run.
      var value = Data.GetPropertyValue(scrollPosition);

      var command = new AddKeyframeCommand(
        Bindings.Workspace, Bindings.CurrentBindings, Data.Item, property, scrollPosition, value);

      Bindings.Workspace.ExecuteCommand(command);
      Bindings.Selection.Select(command.Keyframe);
    }

    private void RefreshSelectedKeyframes()
    {
      // A marker is highlighted when its scroll value equals the ruler thumb's integer position.
      foreach (var keyframe in _keyframesPool)
        keyframe.IsHighlited =
          keyframe.Data.ScrollValue == Bindings.Ruller.ThumbPositionInt;
    }


    private void OnKeyframeSelect(KeyframeView keyframe)
    {
      // Selecting a keyframe moves the ruler thumb to its scroll value.
      Bindings.Ruller.ThumbPosition = keyframe.Data.ScrollValue;
    }

    private void OnKeyframeClick(KeyframeView keyframe)
    {
    }

    public void RefreshState()
    {
    }
  }
}
