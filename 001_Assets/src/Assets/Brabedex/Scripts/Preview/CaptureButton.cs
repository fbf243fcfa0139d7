/*
 * Button that shows the "IconCapture" child, and sets its animator's IsCapturing bool, while
 * IsCapturing is true. Awake hides that child, so the button starts out not capturing.
 */
using Assets.Telriren.UnityUtils.UI;
using Mokus2D.Effects.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Preview
{
  public class CaptureButton : ButtonParts
  {
    private Image _icon;
    private Tweener _tweener;
    private bool _isCapturing;
    private Animator _iconAnimator;
    private Image _iconCapture;

    protected override void Awake()
    {
      base.Awake();

      _icon = this.GetComponentInChildren<Image>("Icon");
      _iconCapture = this.GetComponentInChildren<Image>("IconCapture");

      _iconAnimator = _iconCapture.GetComponent<Animator>();
      _tweener = new Tweener(_icon);

      _iconCapture.gameObject.SetActive(false);


    }

    protected override void Start()
    {
      base.Start();
    }

    public bool IsCapturing
    {
      get { return _isCapturing; }
      set
      {
        // Only a real change touches the GameObject and animator, so repeated assignments cost
        // nothing.
        if (_isCapturing != value)
        {
          _isCapturing = value;
          _iconCapture.gameObject.SetActive(value);
          _iconAnimator.SetBool("IsCapturing", value);
        }
      }
    }
  }
}
