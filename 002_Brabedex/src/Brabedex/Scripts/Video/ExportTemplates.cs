/*
 * The device templates offered for video export, in the order of their toggles. The first has no
 * folder: the video is shown without a device around it. The others are folders under
 * StreamingAssets/Templates holding the template images and data.json.
 */
namespace Brabedex.Scripts.Video
{
    public static class ExportTemplates
    {
        public static readonly TemplateData[] Templates =
        {
            new TemplateData("No Template", null),
            new TemplateData("iPhone X", "iPhone X"),
            new TemplateData("iPhone 8", "iPhone 8"),
            new TemplateData("Samsung S9", "Samsung S9"),
            new TemplateData("Google Pixel", "Google Pixel"),
            new TemplateData("iPad", "iPad")
        };
    }
}
