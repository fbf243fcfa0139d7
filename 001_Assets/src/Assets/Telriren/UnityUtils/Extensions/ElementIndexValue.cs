/*
 * Result of a min or max search: the winning element, its position in enumeration order, and the
 * key value it was ranked by.
 */
namespace Assets.Telriren.UnityUtils.Extensions
{
    public struct ElementIndexValue<TElement, TValue>
    {
        public readonly TElement Element;
        public readonly int Index;
        public readonly TValue Value;

        public ElementIndexValue(TElement element, int index, TValue value)
        {
            Element = element;
            Index = index;
            Value = value;
        }
    }
}
