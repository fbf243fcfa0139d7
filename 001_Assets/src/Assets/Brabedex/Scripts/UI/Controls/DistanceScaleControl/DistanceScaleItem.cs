/*
 * A mark of a distance scale: the item with index n starts n item widths from the origin and is
 * labelled with that distance.
 */
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls.DistanceScaleControl
{
    public class DistanceScaleItem : ListViewItem<int>
    {
        private Text _distanceText;

        // Found when the first data comes, which may be while the scale is hidden and the item not awake.
        protected override void DoInitialize()
        {
            base.DoInitialize();
            _distanceText = GetComponentInChildren<Text>(true);
        }

        protected override void OnDataSet(int data)
        {
            _distanceText.text = ((int) (data * ((UnityEngine.RectTransform) transform).rect.width)).ToString();
        }
    }
}
