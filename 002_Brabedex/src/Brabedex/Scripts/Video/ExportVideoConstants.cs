/*
 * Export file extensions, a runtime debug flag, and a switch that enables config caching.
 */
namespace Brabedex.Scripts.Video
{
  public static class ExportVideoConstants
  {
    public const string VideoExtension = "mp4";
    public const string GifExtension = "gif";
    public const string MovExtension = "mov";
    public const string ApngExtension = "png";

    public static bool IsDebug;
    
    public static readonly bool CacheConfigs = true;
  }
}
