using Assets.Telriren.UnityTools.Behaviour;

namespace Assets.Brabedex.Scripts.Preview
{
  /// <summary>
  /// При работе PreviewCursorChanger с данным компонентом в игнор-режиме не будет меняться курсор
  /// </summary>
  public class IgnorePreviewCursor : BehaviourBase
  { }
}
