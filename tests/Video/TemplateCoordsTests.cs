/*
 * Checks TemplateCoords: reading a template's corner data from its JSON file, mirroring corners
 * across the template width, and fitting the screen corners to the prototype image's aspect.
 * Coords describes a 100 by 200 screen from (10,20) to (110,220) with corner radius 30. Container
 * builds an inactive template root with a VideoPlayer, FitCoordsProcessor, TemplateContainer and
 * five named children, activates it, and only then sets the prototype's texture. ProcessCoords
 * then returns either fitted coordinates or the very object it was given.
 */
using System.IO;
using Brabedex.Scripts.Video;
using Externals.Brabedex.Common.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Brabedex.Tests.Video
{
    [Collection("Engine")]
    public class TemplateCoordsTests : EngineHost
    {
        private static TemplateCoords Coords(string aspectRatio)
        {
            return new TemplateCoords
            {
                LeftTop = "10,20", RightTop = "110,20", LeftBottom = "10,220", RightBottom = "110,220",
                AspectRatio = aspectRatio, CornerRadius = 30
            };
        }

        [Fact]
        public void TemplateConfigIsReadFromItsDataFile()
        {
            // The test writes data.json under Templates in StreamingAssets, in the folder whose
            // name it passes to TemplateData, before TemplateData reads it.
            var folder = Path.Combine(Application.streamingAssetsPath, "Templates", "phone");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "data.json"),
                "{\"LeftTop\":\"12.5,40\",\"RightTop\":\"300,41\",\"LeftBottom\":\"13,600\",\"RightBottom\":\"301,602\",\"AspectRatio\":\"9x16\",\"CornerRadius\":24}");

            var coords = new TemplateData("Phone", "phone").Config;

            // Corner strings "x,y" parse into vectors, decimals included, and "9x16" parses into
            // the aspect vector (9, 16).
            Assert.Equal(new Vector2(12.5f, 40), coords.LeftTopVector);
            Assert.Equal(new Vector2(301, 602), coords.RightBottomVector);
            Assert.Equal(new Vector2(9, 16), coords.AspectRatioVector);
            Assert.Equal(24, coords.CornerRadius);
        }

        [Fact]
        public void FlipMirrorsTheCornersAcrossTheTemplateWidth()
        {
            // Each x becomes 400 - x and left and right swap: the right-top at 110 becomes the
            // left-top at 290, and the left-top at 10 becomes the right-top at 390. The y values
            // and the radius stay as they were.
            var flipped = TemplateCoords.Flip(Coords("1x2"), new Vector2(400, 300));

            Assert.Equal(new Vector2(290, 20), flipped.LeftTopVector);
            Assert.Equal(new Vector2(390, 20), flipped.RightTopVector);
            Assert.Equal(new Vector2(290, 220), flipped.LeftBottomVector);
            Assert.Equal(new Vector2(390, 220), flipped.RightBottomVector);
            Assert.Equal(30, flipped.CornerRadius);
        }

        private static GameObject Child(string name, GameObject parent, params System.Type[] components)
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform);
            foreach (var component in components)
            {
                child.AddComponent(component);
            }
            return child;
        }

        private static FitCoordsProcessor Container(Texture image)
        {
            var root = new GameObject("Template", typeof(RectTransform));
            // Components' Awake runs on SetActive(true), after every child has been added.
            root.SetActive(false);
            root.AddComponent<VideoPlayer>();
            var processor = root.AddComponent<FitCoordsProcessor>();
            root.AddComponent<TemplateContainer>();
            var prototype = Child("Prototype", root, typeof(RawImage), typeof(HomographyObject));
            Child("Screen", root, typeof(Image), typeof(TemplateMeshModifier), typeof(BackgroundScreen));
            Child("MadeWithBrabedex", root, typeof(Image));
            Child("Background", root, typeof(RawImage));
            Child("Foreground", root, typeof(RawImage));
            root.SetActive(true);
            prototype.GetComponent<RawImage>().texture = image;
            return processor;
        }

        [Fact]
        public void WiderImageIsFittedBetweenTheTopAndBottomEdges()
        {
            // A square 200x200 image is wider than the 1x2 screen, so the width stays 100 and the
            // height becomes 100, centred in 20..220 so that y runs from 70 to 170. The radius
            // becomes 0.
            var processor = Container(new Texture2D(200, 200));

            var fitted = processor.ProcessCoords(Coords("1x2"));

            Assert.Equal(new Vector2(10, 70), fitted.LeftTopVector);
            Assert.Equal(new Vector2(110, 70), fitted.RightTopVector);
            Assert.Equal(new Vector2(10, 170), fitted.LeftBottomVector);
            Assert.Equal(new Vector2(110, 170), fitted.RightBottomVector);
            Assert.Equal(0, fitted.CornerRadius);
        }

        [Fact]
        public void NarrowerImageIsFittedBetweenTheSideEdges()
        {
            // A 100x400 image (1:4) is narrower, so the height stays 200 and the width becomes 50,
            // centred in 10..110 so that x runs from 35 to 85. The radius becomes 5.
            var processor = Container(new Texture2D(100, 400));

            var fitted = processor.ProcessCoords(Coords("1x2"));

            Assert.Equal(new Vector2(35, 20), fitted.LeftTopVector);
            Assert.Equal(new Vector2(85, 220), fitted.RightBottomVector);
            Assert.Equal(5, fitted.CornerRadius);
        }

        [Fact]
        public void CoordsAreKeptForAMatchingImageForFitOrWithoutImage()
        {
            var coords = Coords("1x2");

            // A 101x200 image is near enough to 1:2 that the same object comes back unchanged.
            Assert.Same(coords, Container(new Texture2D(101, 200)).ProcessCoords(coords));
            // Without a texture, the input is returned as it is.
            Assert.Same(coords, Container(null).ProcessCoords(coords));
            var fit = Container(new Texture2D(200, 200));
            // With Fit set, the corners are kept even for the square image that was fitted above.
            fit.Fit = true;
            Assert.Same(coords, fit.ProcessCoords(coords));
        }
    }
}
