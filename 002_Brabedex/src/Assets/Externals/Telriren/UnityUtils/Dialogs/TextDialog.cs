/*
 * Adds a message line to DialogBase. Initialization finds the child Text named Text, and the
 * protected Text property reads and writes its string.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
  public abstract class TextDialog : DialogBase
  {
    private Text _text;
    
    protected override void Awake()
    {
      base.Awake();
      Initialize();
    }

    protected string Text
    {
      get
      {
        return _text.text;
      }
      set
      {
        _text.text = value;
      }
    }

    protected override void DoInitialize()
    {
      base.DoInitialize();
      _text = this.GetComponentInChildren<Text>("Text", true);
    }
  }
}
