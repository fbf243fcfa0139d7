/*
 * These tests feed UniqueNames collections with TestNamedItem names that repeat exactly, differ
 * only in letter case, carry numeric suffixes or contain spaces. The class derives from
 * TestBehaviour directly rather than BrabedexTest. It overrides Initialize with an empty body, so
 * the inherited Initialize logic does not run for these tests.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Testing.Util;
using Assets.UnityTestTools.Mokus;

namespace Assets.Brabedex.Testing
{
    public class StructuresTest : TestBehaviour
    {
        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task UniqueNamesTest()
        {
            UniqueNames names = new UniqueNames();
            names.AddItem(new TestNamedItem("huj"));
            names.AddItem(new TestNamedItem("huj1"));
            names.AddItem(new TestNamedItem("HUJ pesda"));
            // The first name is added again as an exact duplicate after a suffixed variant of it
            // already exists.
            names.AddItem(new TestNamedItem("huj"));
        }

       [Assets.UnityTestTools.Mokus.TestMethod]
		public async Task UniqueNamesTest2()
		{
			UniqueNames names = new UniqueNames();
			// Each name appears in both lowercase and capitalized forms, and some are repeated.
			// Accroche1 is added three times in capitalized form, the last time after suffixes up
			// to 5 and a spaced variant already exist.
			names.AddItem(new TestNamedItem("accroche"));
			names.AddItem(new TestNamedItem("Accroche"));
			names.AddItem(new TestNamedItem("Accroche1"));
			names.AddItem(new TestNamedItem("accroche1"));
			names.AddItem(new TestNamedItem("Accroche1"));
			names.AddItem(new TestNamedItem("accroche2"));
			names.AddItem(new TestNamedItem("Accroche2"));
			names.AddItem(new TestNamedItem("Accroche3"));
			names.AddItem(new TestNamedItem("Accroche4"));
			names.AddItem(new TestNamedItem("Accroche5"));
			names.AddItem(new TestNamedItem("Accroche glo"));
		    names.AddItem(new TestNamedItem("Accroche1"));
        }

		protected override void Initialize()
        {
        }
    }
}
