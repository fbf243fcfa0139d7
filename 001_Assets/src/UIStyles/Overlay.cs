/*
 * Chooses a color overlay or a gradient overlay for a style.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UIStyles
{
    [Serializable]
    public enum Overlay { ColorOverlay, GradientOverlay };
}
