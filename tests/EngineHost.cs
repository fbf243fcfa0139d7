using System;
using System.IO;
using UnityEngine;

namespace Brabedex.Tests
{
    /// <summary>
    /// The engine's part for the tests: the program's folders lie under a new temporary folder.
    /// </summary>
    public abstract class EngineHost
    {
        static EngineHost()
        {
            Application.RootFolder = Path.Combine(Path.GetTempPath(), "BrabedexTests-" + Guid.NewGuid().ToString("N"));
        }
    }
}
