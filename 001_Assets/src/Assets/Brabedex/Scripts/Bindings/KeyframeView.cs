/*
 * Shows one binding keyframe as a draggable marker on a timeline row, placing it at 2.5 local
 * pixels per scroll unit. Setting Data moves the marker, shows the icon for its type and
 * subscribes to the keyframe's change event, which turns on an animator flag for half a second. A
 * left or right press selects the keyframe and starts a horizontal drag that remembers the
 * starting scroll value. Each drag step turns the x position back into a scroll value, snaps it to
 * nearby keyframes and updates the ruler thumb and the row's connection lines. Update ends the
 * drag once the left button is up and, only if the value moved, runs a move command through the
 * workspace.
 */
using System;
using System.Linq;
using Assets.Brabedex.Scripts.Bindings.Commands;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Bindings.Keyframes;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Bindings
{
  [ResourcesPath("Prefabs/Bindings/Keyframe")]
  public class KeyframeView : DragAndDropperBase, IPointerDownHandler, IPointerClickHandler
  {
    /// <summary>
    /// Used by TrySnap so that neighbouring rows whose PropertyName is null give no snap targets.
    /// </summary>
    private static readonly Predicate<PropertyKeyframesBase> KeyframesPredicate = i => i.PropertyName != null;
    /// <summary>
    /// Snap range in scroll units, with a strict comparison: a value of 12 snaps to a neighbour at
    /// 15 (difference 3), but not to one at 17 (difference 5).
    /// </summary>
    private const int SnapDistance = 5;


    private const float TemporaryAlpha = 0.5f;
    /// <summary>
    /// Name of the animator bool that SetAnimating writes.
    /// </summary>
    private const string IsChanged = "IsChanged";
    /// <summary>
    /// Seconds that the IsChanged flag stays on after the keyframe reports a change.
    /// </summary>
    private const float AnimationTime = 0.5f;

    public new static KeyframeView Instantiate(Transform parent)
    {
      return ResourcesSingleton<KeyframeView>.Instantiate(parent);
    }

    public static KeyframeView Instance => ResourcesSingleton<KeyframeView>.Instance;

    public event Action<KeyframeView> SelectEvent;
    public event Action<KeyframeView> ClickEvent;

    public KeyframesListViewItem Parent { get; set; }
    public Workspace Workspace => Bindings.Workspace;
    public BindingsView Bindings { get; private set; }

    private BindingKeyframe _data;

    public BindingKeyframe Data
    {
      get => _data;
      // The handler is moved from the old keyframe to the new one, so only the shown keyframe
      // starts the change animation. Position, type and selection are then re-read from the new
      // value.
      set
      {
        if (_data != null) _data.ChangeEvent -= OnChange;

        _data = value;
        RefreshPosition();
        Type = _data.Type;
        RefreshSelection();

        if (_data != null) _data.ChangeEvent += OnChange;
      }
    }

    private BindingsRuller _ruller;
    private CanvasGroup _canvasGroup;
    private ButtonIcon _dynamic;
    private ButtonIcon _static;
    private ButtonIcon _discrete;
    private bool _isHighlited;
    private KeyframeType _type;

    public bool IsHighlited
    {
      get => _isHighlited;
      set
      {
        // Initialize runs first so that the icon fields exist before RefreshState uses them. A
        // highlighted marker becomes the last sibling, so it is drawn above the others.
        Initialize();

        _isHighlited = value;
        if (value) RectTransform.SetAsLastSibling();

        RefreshState();
      }
    }

    /// <summary>
    /// Selection takes precedence over highlight. All three icons get the same state, and only the
    /// icon that matches the type is visible.
    /// </summary>
    private void RefreshState()
    {
      var state = IsSelected
        ? ButtonState.Toggle
        : IsHighlited
          ? ButtonState.Hover
          : ButtonState.Default;

      _static.State = state;
      _dynamic.State = state;
      _discrete.State = state;
    }


    private int _startDragScrollValue;

    private bool _isTemporary;

    public bool IsTemporary
    {
      get => _isTemporary;
      set
      {
        _isTemporary = value;
        _canvasGroup.alpha = value ? TemporaryAlpha : 1f;
      }
    }

    private bool _isSelected;

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        _isSelected = value;

        RefreshState();
      }
    }

    public bool IsStatic => _type == KeyframeType.Static;

    /// <summary>
    /// Exactly one of the three icons is visible. Static keyframes move to the first sibling, so
    /// they are drawn beneath the others.
    /// </summary>
    public KeyframeType Type
    {
      get => _type;
      set
      {
        Initialize();

        _type = value;
        _dynamic.IsVisible = _type == KeyframeType.Dynamic;
        _static.IsVisible = _type == KeyframeType.Static;
        _discrete.IsVisible = _type == KeyframeType.Discrete;

        if (IsStatic) transform.SetAsFirstSibling();
      }
    }

    /// <summary>
    /// Finds the type icons by child name and takes the ruler and bindings view from its parents.
    /// It limits dragging to the horizontal axis.
    /// </summary>
    protected override void DoInitialize()
    {
      base.DoInitialize();

      gameObject.ForceComponent<KeyframeContextMenu>();

      _dynamic = this.GetComponentInChildren<ButtonIcon>("Dynamic");
      _static = this.GetComponentInChildren<ButtonIcon>("Static");
      _discrete = this.GetComponentInChildren<ButtonIcon>("Discrete");
      _canvasGroup = GetComponent<CanvasGroup>();
      _ruller = GetComponentInParent<BindingsRuller>();
      Bindings = GetComponentInParent<BindingsView>();
      _animator = GetComponent<Animator>();

      Horizontal = true;
      Vertical = false;
    }

    protected override void Awake()
    {
      base.Awake();
      Initialize();
    }

    protected override void Start()
    {
      base.Start();

      Bindings.Selection.SelectionChangedEvent += OnSelectionChange;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      // Bindings is only set during initialization, so the check skips the unsubscribe when it was
      // never found.
      if (Bindings != null) Bindings.Selection.SelectionChangedEvent -= OnSelectionChange;
    }

    private void OnSelectionChange()
    {
      RefreshSelection();
    }

    /// <summary>
    /// Runs only for active views that have data. The view counts as selected when its keyframe is
    /// in the selection list.
    /// </summary>
    private void RefreshSelection()
    {
      if (gameObject.activeInHierarchy && Data != null)
        IsSelected = Bindings.Selection.SelectedItems.Contains(Data);
    }

    /// <summary>
    /// Turns a scroll value into local x: a scroll value of 10 gives x = 25.
    /// </summary>
    private void RefreshPosition()
    {
      RectTransform.localPosition =
        new Vector2(_data.ScrollValue * 2.5f, 0);
    }

    private bool _isAnimating;
    private Animator _animator;
    private float _animationTime;

    /// <summary>
    /// The end of a drag is found by polling the left button each frame. A move command is issued
    /// only when the value differs from the one recorded at press time. The row and the ruler are
    /// then told that no keyframe is being dragged.
    /// </summary>
    public void Update()
    {
      base.Update();

      if (_isAnimating)
      {
        _animationTime -= Time.deltaTime;
        if (_animationTime <= 0) SetAnimating(false);
      }

      if (IsDragging && !MouseButton.Left.IsPressed())
      {
        EndDrag();

        if (Data.ScrollValue != _startDragScrollValue) RunMoveCommand();

        Parent.Data.DraggingKeyframe = null;
        _ruller.IsDraggingKeyframe = false;
      }
    }

    private void RunMoveCommand()
    {
      Command command;

      // A target of 0 uses its own command, which needs only the keyframe and its start value. Any
      // other target passes the row's item, property, new value, bound value and start value.
      if (Data.ScrollValue == 0)
        command = new MoveKeyframeToZeroCommand(Bindings.Workspace, Data, _startDragScrollValue);
      else
        command = new MoveKeyframeCommand(
          Bindings.Workspace, Bindings.CurrentBindings,
          Parent.Data.Item, Parent.Data.PropertyName,
          Data.ScrollValue, Data.BindedValue,
          _startDragScrollValue);

      Bindings.Workspace.ExecuteCommand(command);
    }

    private void SetAnimating(bool value)
    {
      _isAnimating = value;
      _animator.SetBool(IsChanged, value);
    }

    /// <summary>
    /// After the base drag moves the transform, x is turned back into a scroll value, truncating
    /// toward zero: x = 26 gives 10.4, which becomes 10. After snapping, RefreshPosition puts the
    /// marker back on the exact grid (x = 25).
    /// </summary>
    protected override void OnDrag()
    {
      base.OnDrag();

      _data.ScrollValue =
        (int) (RectTransform.localPosition.x / 2.5f);

      TrySnap();

      RefreshPosition();
      _ruller.ThumbPosition = _data.ScrollValue;
      Parent.RefreshConnections();
    }

    /// <summary>
    /// Holding any skip-snap key turns snapping off. The candidates are the closest keyframe in the
    /// nearest previous row and the nearest next row that have a property name, and either
    /// candidate may be null. SnappingUtil chooses among the current value and these candidates.
    /// </summary>
    private void TrySnap()
    {
      if (ControlsConstants.SkipSnapKeys.IsAnyKey()) return;

      var previous = Parent.ListView.DataSource.Previous(Parent.Index, KeyframesPredicate);
      var next = Parent.ListView.DataSource.Next(Parent.Index, KeyframesPredicate);

      var previousValue = previous?.GetClosestKeyframe(_data.ScrollValue);
      var nextValue = next?.GetClosestKeyframe(_data.ScrollValue);

      var closest =
        (int) SnappingUtil.GetClosest(_data.ScrollValue, previousValue, nextValue);

      if ((closest - _data.ScrollValue).Abs() < SnapDistance)
        _data.ScrollValue = closest;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      // While workspace dragging is pressed, the press goes to the parent hierarchy instead, and
      // this keyframe does nothing with it.
      if (Bindings.Workspace.IsDraggingPressed)
      {
        this.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
        return;
      }

      // The select event fires before the static check, so static keyframes still report selection
      // but are never dragged.
      SelectEvent.Dispatch(this);

      if (IsStatic) return;

      if (eventData.button == PointerEventData.InputButton.Left
          || eventData.button == PointerEventData.InputButton.Right)
      {
        // The starting value is stored before dragging starts, so Update can tell whether the
        // keyframe actually moved.
        _startDragScrollValue = Data.ScrollValue;

        StartDrag(eventData.pressPosition);

        _ruller.IsDraggingKeyframe = true;

        Parent.Data.DraggingKeyframe = Data;
        Bindings.Selection.Select(Data);
      }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      ClickEvent.Dispatch(this);
    }

    private void OnChange()
    {
      // Turns the animator flag on and resets the countdown that Update uses to turn it off again.
      SetAnimating(true);

      _animationTime = AnimationTime;
    }
  }
}
