using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Testing;
using UnityEngine;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// A test scene of the editor's in-engine suites: one object holding the named suite's component, which
    /// loads the scene it tests when it starts and runs its tests. The framework logs each test's pass or
    /// failure and at the end how many passed; those lines are printed, the last one ends the suite.
    /// </summary>
    public static class TestScene
    {
        public static string Suite { get; set; }

        public static bool Ended { get; private set; }

        public static void Build()
        {
            var type = typeof(TestBehaviour).Assembly.GetTypes().Single(t => t.Name == Suite && typeof(TestBehaviour).IsAssignableFrom(t));
            SceneBuilder.Root(Suite, type);
            Application.logMessageReceived += (message, _, _) =>
            {
                var line = message.Split('\n')[0];
                Ended |= line.StartsWith(Suite + ": ") && line.EndsWith(" tests passed");
                if (Ended || line.StartsWith("Test passed: ") || line.StartsWith("Test failed: "))
                {
                    System.Console.WriteLine(line);
                }
            };
        }

        // The test that runs.
        public static string Shows()
        {
            var test = Object.FindObjectOfType<TestBehaviour>()?.CurrentTest;
            return test != null ? "Running " + test.Name : string.Empty;
        }
    }
}
