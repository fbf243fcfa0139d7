/*
 * Exposes a two-dimensional size as a Vector2.
 */
using UnityEngine;

namespace geniikw.DataRenderer2D
{
    public interface IUnitSize
    {
        Vector2 Size { get; }
    }
}
