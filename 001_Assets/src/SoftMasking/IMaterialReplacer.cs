/*
 * Swaps a material for a replacement, and exposes an order value for each replacer.
 */
using UnityEngine;

namespace SoftMasking
{
    public interface IMaterialReplacer
    {
        int order { get; }
        Material Replace(Material material);
    }
}
