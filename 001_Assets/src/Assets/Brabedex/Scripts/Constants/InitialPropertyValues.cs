/*
 * Starting stroke settings: a width of one and a solid black color.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Constants
{
    public static class InitialPropertyValues
    {
        public static readonly int StrokeWidth = 1;
        public static readonly Color StrokeColor = Color.black;
    }
}
