/*
 * Application-wide settings fixed when the type initializes: the version, store and web links,
 * frame and window limits, scene names and a system id string.
 */
using System;
using System.Globalization;
using Assets.Brabedex.Scripts.Building;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Constants
{
    public static class BrabedexConstants
    {
        public static string VersionString => Application.version;
        /// <summary>
        /// Current version of Brabedex.
        /// </summary>
        static float GetVersion()
        {
            // Parsing with VersionFormatInfo makes a dot the separator in any culture, so a
            // version of 1.25 gives 1.25f. The version must be a single decimal number or the
            // parse throws.
            return float.Parse(Application.version, VersionFormatInfo);
        }
        public static readonly NumberFormatInfo VersionFormatInfo = new NumberFormatInfo{NumberDecimalSeparator = ".", NumberDecimalDigits = 3};
        /// <summary>
        /// Static fields initialize in text order. This one must stay below VersionFormatInfo, or
        /// GetVersion gets a null provider and parses with the current culture.
        /// </summary>
        public static readonly float Version = GetVersion();
        public const string AndroidMirrorURL = "https://play.google.com/store/apps/details?id=com.example.app";
        public const string IOSMirrorURL = "https://itunes.apple.com/app/example/id0000000000";
        public static readonly int TargetFramerate = 60;
        public static readonly Vector2 MinWindowSize = new Vector2 (1024, 600);
        public static readonly string FeedbackUrl = "http://product.example/support/";
        public static readonly string TutorialsUrl = "http://product.example/tutorials/";
        public static readonly string FacebookUrl = "https://www.facebook.com/examplepage/";
        public static readonly string MainScene = "Main";
        public static readonly string MainStartupScene = "MainStartup";
        public static readonly int MaxVideoResolution = 1280;
        public static readonly int DefaultDPI = 96;
        public static readonly string SystemIdValue = SystemId.BrabedexBuiltIn.ToString();
    }
}
