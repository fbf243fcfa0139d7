/*
 * Checks that, when the stored version is behind, the editor shows the release notes and then the
 * update prompt. BeforeStart, an EditorHost override, brings up a local DynamoDB service and
 * creates the BrabedexConfig table. It adds a row keyed by the current system with version 1.1 and
 * a setup URL, then sets the stored version to the newest release-notes entry. ReleaseNotes and
 * UpdatePromptFollows step the engine until the matching dialog is visible. xUnit calls Dispose
 * after each test, which stops the local service.
 */
using System;
using System.Collections.Generic;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Brabedex.Scripts.Database.Common;
using Brabedex.Scripts.Database.Updates;
using Externals.Brabedex.Common.Scripts.Updates;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Updates
{
    public class UpdateCheckTests : EditorHost, IDisposable
    {
        private LocalService _dynamoDB;

        // The last run's version is the release before this one, and the table holds a newer release.
        protected override void BeforeStart()
        {
            _dynamoDB = LocalService.DynamoDB();
            // The client uses the same service URL and region constants as the application, with
            // fixed dummy credentials for the local service.
            var config = new AmazonDynamoDBConfig { ServiceURL = DatabaseConstants.DynamoServiceUrl, AuthenticationRegion = DatabaseConstants.DynamoRegion.SystemName };
            using (var client = new AmazonDynamoDBClient(new BasicAWSCredentials("test", "test"), config))
            {
                // The table's only key is the string PartitionKey, and the row is keyed by the
                // current system's name.
                client.CreateTableAsync("BrabedexConfig", new List<KeySchemaElement> { new KeySchemaElement("PartitionKey", KeyType.HASH) },
                    new List<AttributeDefinition> { new AttributeDefinition("PartitionKey", ScalarAttributeType.S) }, new ProvisionedThroughput(1, 1)).Wait();
                client.PutItemAsync("BrabedexConfig", new Dictionary<string, AttributeValue>
                {
                    ["PartitionKey"] = new AttributeValue(UpdatesUtil.CurrentSystem.ToString()),
                    ["Url"] = new AttributeValue("http://127.0.0.1/brabedex-setup"),
                    ["Version"] = new AttributeValue("1.1")
                }).Wait();
            }
            BrabedexData.Instance.Version = UpdateDetails.LastEntry().Version;
        }

        public void Dispose() => _dynamoDB.Dispose();

        private UpdateInstalledDialog ReleaseNotes()
        {
            var notes = Workspace.Dialogs.UpdateInstalled;
            // Waits up to 30 frames for the notes to show and fails the test if they never do.
            Assert.True(EngineLoop.StepUntil(() => notes.IsVisible, Frame, 30));
            return notes;
        }

        private bool UpdatePromptFollows()
        {
            var prompt = Workspace.Dialogs.YesNoDialog;
            // Waits up to 150 frames. The yes/no dialog only counts once its Yes button shows the
            // update label, so the same dialog asking something else does not pass.
            return EngineLoop.StepUntil(() => prompt.IsVisible && prompt.YesButton.Text.text == Messages.Updates.Update, Frame, 150);
        }

        [Fact]
        public void StartShowsTheReleaseNotesThenTheUpdatePrompt()
        {
            var notes = ReleaseNotes();
            // The notes dialog opens on the details of the newest entry.
            Assert.Equal(UpdateDetails.LastEntry().Details, notes.transform.Find("UpdateDetailsText").GetComponent<Text>().text);

            Click(At(notes.CancelButton));

            Assert.True(UpdatePromptFollows());
            // Once the notes are closed, the stored version is the running build's.
            Assert.Equal(BrabedexConstants.Version, BrabedexData.Instance.Version);
        }

        [Fact]
        public void BrowsingTheReleaseNotesKeepsTheUpdatePrompt()
        {
            var notes = ReleaseNotes();

            // Moving to the previous notes page before closing must not lose the prompt.
            Click(At(notes.transform.Find("PreviousButton")));
            Click(At(notes.CancelButton));

            Assert.True(UpdatePromptFollows());
        }
    }
}
