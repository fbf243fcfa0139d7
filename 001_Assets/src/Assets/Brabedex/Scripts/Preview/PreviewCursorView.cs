/*
 * Draws a software cursor image that follows the mouse, so the cursor can appear in recordings. It
 * is visible only while IsRecording is set and the type is not Hidden. LateUpdate moves it to the
 * mouse, tracks the left button and refreshes visibility, and type or press changes swap the
 * sprite. SetImage scales the image so the larger of the default and pressed sprites spans
 * CursorSize. It also offsets the image so the sprite pivot sits on the mouse point.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview
{
  public class PreviewCursorView : RectTransformBehaviour
  {
    private bool _isRecording;
    private const float CursorSize = 32;
    private static readonly Vector3 PressScale = new Vector3(0.8f, 0.8f, 1.0f);
    private PreviewCursorType _cursorType = PreviewCursorType.None;

    public Sprite ArrowCursor;
    public Sprite ArrowCursorPressed;
    public Sprite TouchCursor;
    public Sprite TouchCursorPressed;

    private Image _image;
    private PreviewPanel _panel;
    private bool _isMousePressed;

    protected override void Awake()
    {
      base.Awake();
      _panel = GetComponentInParent<PreviewPanel>();
      _image = GetComponentInChildren<Image>();
      // Touch differs from the initial None, so the setter runs and an image is set at once.
      CursorType = PreviewCursorType.Touch;
    }

    public PreviewCursorType CursorType
    {
      get { return _cursorType; }
      set
      {
        if (_cursorType != value)
        {
          _cursorType = value;
          RefreshState();
          RefreshImage();
        }
      }
    }

    public bool IsMousePressed
    {
      get { return _isMousePressed; }
      set
      {
        if (_isMousePressed != value)
        {
          _isMousePressed = value;
          RefreshImage();
        }
      }
    }

    private void RefreshImage()
    {
      if (_cursorType == PreviewCursorType.Arrow)
      {
        SetImage(ArrowCursor, ArrowCursorPressed);
      }
      else if (_cursorType == PreviewCursorType.Touch)
      {
        SetImage(TouchCursor, TouchCursorPressed);
      }
    }

    private void SetImage(Sprite @default, Sprite pressed)
    {
      CanvasScaler canvasScaler = RteAnchorTools.GetCanvas(RectTransform).GetComponent<CanvasScaler>();
      Sprite sprite = IsMousePressed ? pressed : @default;
      _image.sprite = sprite;
      _image.SetNativeSize();
      // The largest side of either sprite is converted to canvas units. Sprites of 64 and 48 px at
      // 100 pixels per unit, with a reference of 100, give size 64 and scale 32/64 = 0.5.
      // Measuring both sprites keeps the scale steady between press and release.
      float size = Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions.MaxXY(@default.rect.size).Max(Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions.MaxXY(pressed.rect.size))
        / (@default.pixelsPerUnit / CanvasUtil.Canvas.referencePixelsPerUnit);
      float scale = CursorSize / size;
      _image.rectTransform.SetLocalScale(scale, scale);
      // The image moves by minus its pivot, converted to canvas units and scaled, so the sprite's
      // hotspot lands at this transform's position, the mouse.
      _image.rectTransform.SetLocalPositionXY(-sprite.pivot / (sprite.pixelsPerUnit / canvasScaler.referencePixelsPerUnit) * scale);
    }

    public bool IsRecording
    {
      get { return _isRecording; }
      set
      {
        if (_isRecording != value)
        {
          _isRecording = value;
          RefreshState();
        }
      }
    }

    public void LateUpdate()
    {
      RectTransform.SetPositionXY(CanvasUtil.MousePosition);
      IsMousePressed = MouseButton.Left.IsPressed();
      RefreshState();
    }

    private void RefreshState()
    {
      // Visibility is recomputed every LateUpdate as well as on IsRecording and CursorType
      // changes.
      IsVisible = IsRecording && CursorType != PreviewCursorType.Hidden;
    }
  }
}
