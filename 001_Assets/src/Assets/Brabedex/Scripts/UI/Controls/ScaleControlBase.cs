/*
 * List view of the integers 0 to Length - 1, used as a scale and shown with a move-hand cursor.
 * Update calls RefreshData every frame, and RefreshData grows or shrinks DataSource to Length
 * whenever the count differs.
 */
using Assets.Brabedex.Scripts.MouseCursors;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.UI.Controls
{
    public abstract class ScaleControlBase<T> : ListViewCustomBase<T, int> 
        where T : ListViewItem<int>
    {
        /// <summary>
        /// A change to Length takes effect on the next Update.
        /// </summary>
        public int Length = 20;

        protected override void Awake()
        {
            base.Awake();
            gameObject.ForceComponent<CursorItem>().Cursor = Cursors.MoveHand;
        }
        
        public override void Update()
        {
            base.Update();
            RefreshData();
        }
        
        public void SetScrollValue(float value)
        {
            SetScrollValue(value, true);
        }

        public void RefreshData()
        {
            if (DataSource.Count != Length)
            {
                FillDataSource();
            }
        }

        protected virtual void FillDataSource()
        {
            if (Length > DataSource.Count)
            {
                // Example: Count 15 and Length 20 append 15 to 19.
                for (int i = DataSource.Count; i < Length; i++)
                {
                    DataSource.Add(i);
                }
            }
            else
            {
                // Example: Count 25 and Length 20 remove the five items at 20 to 24, keeping 0 to
                // 19.
                DataSource.RemoveRange(Length, DataSource.Count - Length);
            }
        }
    }
}
