using UnityEngine;

namespace UIStyles
{
    // The state of style component of object where has been pasted.
    public enum StyleComponentState { Enable, Disable, AlwaysAdd, AlwaysRemove, AlwaysDelete }
}
