/*
 * Base for list rows that hold typed data; assigning Data moves listeners from the old value to
 * the new one and runs one-time initialization before the first OnDataSet.
 */
using Assets.Telriren.UnityTools.Util;
using UIWidgets;

namespace Assets.Brabedex.Scripts.UI.ListViewCommon
{
    public abstract class ListViewItem<TData> : ListViewItem
    {
        private TData _data;
        private readonly Flag _shouldInitialize = new Flag(true);

        public TData Data
        {
            get => _data;
            set
            {
                // Listeners leave the old value before the field changes, and OnDataSet runs
                // before new listeners attach. A null value skips the listener calls but still
                // reaches OnDataSet, and reassigning the same object removes and then re-adds its
                // listeners.
                if (_data != null)
                {
                    RemoveDataListeners(_data);
                }

                _data = value;
                Initialze();
                OnDataSet(_data);
                if (_data != null)
                {
                    AddDataListeners(_data);
                }
            }
        }

        protected void Initialze()
        {
            // DoInitialize runs only when the flag's Use call returns true; the flag starts as
            // true.
            if (_shouldInitialize.Use())
            {
                DoInitialize();
            }
        }

        protected virtual void DoInitialize()
        {
        }

        protected virtual void RemoveDataListeners(TData data)
        {
        }

        protected virtual void AddDataListeners(TData data)
        {
        }

        protected abstract void OnDataSet(TData data);
    }
}
