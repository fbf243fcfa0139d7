/*
 * Shows one of its child views at a time.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Brabedex.Scripts.SketchImport.UI
{
    public class ViewStack : RectTransformBehaviour
    {
        private GameObject _currentView;

        public GameObject CurrentView
        {
            get { return _currentView; }
            set
            {
                _currentView = value;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(child.gameObject == value);
                }
            }
        }
    }
}
