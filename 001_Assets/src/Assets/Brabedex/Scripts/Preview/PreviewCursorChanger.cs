/*
 * Sets the global Cursors.Current to the preview arrow or touch cursor while the mouse is over
 * this RectTransform and not over an IgnorePreviewCursor. The pressed variant is used while the
 * left button is down. Update polls hover, the ignore state and the button every frame, and each
 * change calls RefreshCursor. It only replaces or clears the global cursor when that cursor is the
 * one it set, or when none is set, so cursors set by other code are left alone.
 */
using Assets.Brabedex.Scripts.MouseCursors;
using static Assets.Brabedex.Scripts.MouseCursors.Cursors;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview
{
  public class PreviewCursorChanger : RectTransformBehaviour
  {
    private bool _isEnabled = true;
    private CursorData _currentCursor;
    private PreviewCursorType _cursorType = PreviewCursorType.None;
    private bool _isOver;
    private bool _isPressed;

    public PreviewCursorType CursorType
    {
      set
      {
        if (_cursorType != value)
        {
          _cursorType = value;
          RefreshCursor();
        }
      }
    }

    public bool IsOver
    {
      get { return _isOver; }
      set {
        if (_isOver != value)
        {
          _isOver = value;
          if (_isOver)
          {
            RefreshCursor();
          }
          else
          {
            if (Cursors.Current == _currentCursor)
            {
              Cursors.Current = null;
              _currentCursor = null;
            }
          }
        }
      }
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      private set
      {
        if (_isEnabled != value)
        {
          _isEnabled = value;
          RefreshCursor();
        }
      }
    }

    public bool IsPressed
    {
      get { return _isPressed; }
      set
      {
        if (_isPressed != value)
        {
          _isPressed = value;
          RefreshCursor();
        }
      }
    }

    private void RefreshCursor()
    {
      if (IsOver && IsEnabled)
      {
        CursorData cursor = GetCursor();
        // The cursor is taken when none is set, or when the wanted one differs and the current one
        // is still this component's. For example, pressing over an arrow swaps PreviewArrow for
        // PreviewArrowPressed. If other code has set a cursor, neither test holds and that cursor
        // is kept.
        if (Cursors.Current == null && cursor != null || _currentCursor != cursor && Cursors.Current == _currentCursor)
        {
          Cursors.Current = cursor;
          _currentCursor = cursor;
        }
      }
      else
      {
        if (Cursors.Current == _currentCursor)
        {
          Cursors.Current = null;
        }
        _currentCursor = null;
      }

    }

    private CursorData GetCursor()
    {
      if (_cursorType == PreviewCursorType.Arrow)
      {
        return GetCursor(Cursors.PreviewArrow, Cursors.PreviewArrowPressed);
      }
      if (_cursorType == PreviewCursorType.Touch)
      {
        return GetCursor(Cursors.PreviewTouch, Cursors.PreviewTouchPressed);
      }
      // None and Hidden give null, which leaves an empty global cursor unset.
      return null;
    }

    private CursorData GetCursor(CursorData cursor, CursorData pressedCursor)
    {
      if (!IsPressed)
      {
        return cursor;
      }
      return pressedCursor;
    }

    public void Update()
    {
      IsOver = RectTransform.ContainsCurrentMousePoint();
      IsEnabled = !UIUtil.IsMouseOver<IgnorePreviewCursor>();
      // This re-applies the cursor after something else cleared it during hover, because no
      // property change would trigger a refresh then.
      if (IsOver && IsEnabled && Cursors.Current == null)
      {
        RefreshCursor();
      }
      IsPressed = MouseButton.Left.IsPressed();
    }
  }
}
