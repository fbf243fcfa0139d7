// Stands in for the New UI Widgets package (not to be had): TreeViewItem, the data of a TreeView
// node: its name, icon, a free tag and a free value. A change of any of them raises
// PropertyChanged, so the node and the tree showing it refresh.
using System.ComponentModel;
using UnityEngine;

namespace UIWidgets
{
    public class TreeViewItem : INotifyPropertyChanged
    {
        private string _name;
        private Sprite _icon;
        private object _tag;
        private int _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public TreeViewItem(string name, Sprite icon = null)
        {
            _name = name;
            _icon = icon;
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                Changed(nameof(Name));
            }
        }

        public Sprite Icon
        {
            get => _icon;
            set
            {
                _icon = value;
                Changed(nameof(Icon));
            }
        }

        public object Tag
        {
            get => _tag;
            set
            {
                _tag = value;
                Changed(nameof(Tag));
            }
        }

        public int Value
        {
            get => _value;
            set
            {
                _value = value;
                Changed(nameof(Value));
            }
        }

        private void Changed(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
