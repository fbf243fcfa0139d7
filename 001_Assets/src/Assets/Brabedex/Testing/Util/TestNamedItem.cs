/*
 * A minimal INamedItem whose name can be set freely, for tests that need named objects.
 */
using Assets.Brabedex.Scripts.Names;

namespace Assets.Brabedex.Testing.Util
{
    public class TestNamedItem : INamedItem
    {
        public string ItemName { get; set; }

        public TestNamedItem(string itemName)
        {
            ItemName = itemName;
        }
    }
}
