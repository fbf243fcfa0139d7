/*
 * Checks BrabedexJsonUtil's upgrading of old documents, which happens when reading with the flag
 * set, and how easing data is written and read. The nested Document and Child classes give the
 * JSON a shape whose Actions lists hold untyped entries tagged with "$type".
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Serialization
{
    public class BrabedexJsonUtilTests : EngineHost
    {
        public class Document
        {
            public float DataVersion;
            public List<Child> Children = new List<Child>();
        }

        public class Child
        {
            public string Name;
            public List<object> Actions = new List<object>();
        }

        /// <summary>
        /// At version 0.5, reading with the flag drops the Transition and SymbolAction entries and
        /// the child that is itself an InternalAction; this leaves two children and the plain
        /// "kept" string.
        /// </summary>
        private const string OldDocument = @"{
  ""DataVersion"": 0.5,
  ""Children"": [
    { ""Name"": ""first"", ""Actions"": [ { ""$type"": ""Transition"" } ] },
    { ""Name"": ""second"", ""Actions"": [ { ""$type"": ""SymbolAction"" }, ""kept"" ] },
    { ""$type"": ""InternalAction"" }
  ]
}";

        [Fact]
        public void OldFileLosesOnlyItsOldTransitions()
        {
            BrabedexJsonUtil.Initialize();

            var document = BrabedexJsonUtil.DeserializeText<Document>(OldDocument, true);

            Assert.Equal(new[] { "first", "second" }, document.Children.ConvertAll(c => c.Name));
            Assert.Empty(document.Children[0].Actions);
            Assert.Equal(new object[] { "kept" }, document.Children[1].Actions);
        }

        [Fact]
        public void CurrentFileIsNotUpgraded()
        {
            BrabedexJsonUtil.Initialize();

            // At 0.7 the same "$type" entries are read as they stand, and reading throws.
            var text = OldDocument.Replace("0.5", "0.7");

            Assert.ThrowsAny<System.Exception>(() => BrabedexJsonUtil.DeserializeText<Document>(text, true));
        }

        [Fact]
        public void PresetEasingIsWrittenByNameAndReadAsThePreset()
        {
            var custom = new EasingData(null, new Vector2(0.1f, 0.2f), new Vector2(0.3f, 0.4f));

            var text = BrabedexJsonUtil.SerializeToText(new List<EasingData> { Easings.EaseOut, custom });
            var copy = BrabedexJsonUtil.DeserializeText<List<EasingData>>(text);

            // A preset is stored by its name and read back as the same shared instance, while the
            // custom easing only compares equal to its original.
            Assert.Contains("\"EaseOut\"", text);
            Assert.Same(Easings.EaseOut, copy[0]);
            Assert.Equal(custom, copy[1]);
        }
    }
}
