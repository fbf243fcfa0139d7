/*
 * Row of the time scale that shows its integer as an hour label.
 */
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public class TimeScaleItem : ListViewItem<int>
    {
        private const string TimeFormat = "{0}:00";

        private Text _timeText;
        
        protected override void Awake()
        {
            base.Awake();
            // Finds the child Text named TimeText.
            _timeText = this.GetComponentInChildren<Text>("TimeText");
        }

        protected override void OnDataSet(int data)
        {
            // Positive values get the hour format, so 7 becomes "7:00". Zero and negative values
            // are printed bare, so 0 shows "0".
            if (data > 0)
            {
                _timeText.text = TimeFormat.FormatThis(data);
            }
            else
            {
                _timeText.text = data.ToString();
            }
        }
    }
}
