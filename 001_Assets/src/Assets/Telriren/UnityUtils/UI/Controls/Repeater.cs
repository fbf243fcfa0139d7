/*
 * In Awake, takes as template the first IDataComponent<T> in its children, including inactive
 * ones. Each time Data is assigned, it fills copies in order, makes a new copy only when the list
 * outgrows them, and hides the rest. Editing the list in place changes nothing on screen until
 * Data is assigned again.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI.Controls
{
    // Shows a list of data elements with copies of a template child, the Item, that holds an
    // IDataComponent<T>. The copies are kept and reused when Data changes.
    public class Repeater<T> : BehaviourBase
    {
        private readonly List<Component> _children = new List<Component>();
        private List<T> _data = new List<T>();

        protected GameObject Item { get; private set; }

        /// <summary>
        /// Only the copies in use, one for each data element, in list order.
        /// </summary>
        public IEnumerable<IDataComponent<T>> Children =>
            _children.Take(_data.Count).Cast<IDataComponent<T>>();

        public List<T> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Refresh();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Item = ((Component) GetComponentInChildren<IDataComponent<T>>(true)).gameObject;
        }

        private void Refresh()
        {
            for (int i = 0; i < _data.Count; i++)
            {
                if (i == _children.Count)
                {
                    GameObject copy = Instantiate(Item, Item.transform.parent, false);
                    _children.Add((Component) copy.GetComponent<IDataComponent<T>>());
                }

                _children[i].gameObject.SetActive(true);
                ((IDataComponent<T>) _children[i]).Data = _data[i];
            }

            // With five copies and three elements, copies 0 to 2 show the data, and 3 and 4 are
            // hidden but kept for reuse.
            for (int i = _data.Count; i < _children.Count; i++)
            {
                _children[i].gameObject.SetActive(false);
            }
        }
    }
}
