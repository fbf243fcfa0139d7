/*
 * Serializable style state; Enable is zero, so it is the default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UIStyles
{
    [Serializable]
    public enum StyleState { Enable, Disable };
}
