/*
 * Test class declarations for the Brabedex runtime and its splash scene.
 */
namespace Assets.Brabedex.Testing
{
    public class BrabedexRuntimeTester : BrabedexTest
    {
    }
}
