/*
 * A Figma document as the files API returns it. After Initialize, Frames are the frames placed
 * straight on its pages: the artboards of the import.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

// ReSharper disable InconsistentNaming

namespace Brabedex.Scripts.FigmaImport.Data.DataObjects
{
    public class FigmaFile
    {
        public string name;
        public Node document;

        [JsonIgnore]
        public List<Node> Frames { get; private set; } = new List<Node>();

        public void Initialize()
        {
            document.Initialize(null);
            Frames = document.EnumerateNotSkippedChildren()
                .Where(c => c.type == FigmaTypes.Canvas)
                .SelectMany(c => c.EnumerateNotSkippedChildren())
                .Where(n => n.IsArtboard)
                .ToList();
        }

        public IEnumerable<Node> EnumerateImportOffsprings()
        {
            return Frames.SelectMany(f => f.EnumerateImportOffsprings());
        }
    }
}
