using System;
using System.IO;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Brabedex.Scripts.Database.Common;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.MirrorWeb.Publish;
using UnityEngine;

namespace Brabedex.Tests
{
    /// <summary>
    /// The engine's part for the tests: the program's folders and the user's local data lie under a new
    /// temporary folder, and the outside services are looked for on this machine, where a test that needs one
    /// starts it; Cognito hands out guest credentials.
    /// </summary>
    public abstract class EngineHost
    {
        static EngineHost()
        {
            Application.RootFolder = Path.Combine(Path.GetTempPath(), "BrabedexTests-" + Guid.NewGuid().ToString("N"));
            // The user's local data folder, where the Adobe XD plugin writes its export.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Application.RootFolder, "LocalData"));
            DatabaseConstants.DynamoServiceUrl = "http://127.0.0.1:4567";
            CognitoAWSCredentials.GuestCredentials = new ImmutableCredentials("guest", "guest", null);
            PublishOnlineDialog.StorageServiceURL = "http://127.0.0.1:4568";
            PublishOnlineDialog.TargetURLFormat = "http://localhost/player/?id={0}&width={1}&height={2}";
        }

        // The web player reads the published prototypes where publishing puts them (its own test serves
        // others).
        protected EngineHost()
        {
            WebPlayerRoot.PrototypeUrlFormat = "http://127.0.0.1:4568/prototype-bucket/prototypes/{0}.brabedex";
        }
    }
}
