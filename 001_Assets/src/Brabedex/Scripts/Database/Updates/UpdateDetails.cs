/*
 * Keeps a static catalogue of release notes, built once by the static constructor and sorted by
 * version number. LastEntry returns the newest entry, or null when the catalogue is empty. Each
 * entry reaches its neighbours through Next and Previous, which look up AllUpdates by the entry's
 * own Version key. The update dialog uses these links to page through the notes.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Utils;

namespace Brabedex.Scripts.Database.Updates
{
    public class UpdateDetails
    {
        /// <summary>
        /// Keyed by version, so entries stay in ascending order whatever order Add is called in.
        /// SortedList throws ArgumentException on a duplicate key, so each version can appear only
        /// once.
        /// </summary>
        static readonly SortedList<float, UpdateDetails> AllUpdates = new SortedList<float, UpdateDetails>();

        public readonly float Version;
        public readonly string Details;

        /// <summary>
        /// Runs once, before the type is first used. The strings are verbatim literals, so each
        /// line break inside one is part of the text shown.
        /// </summary>
        static UpdateDetails()
        {
            Add(0.668f, @"Import from Sketch (Mac only).
Various bug fixes.");
            Add(0.673f, @"Masking possibility added to Artboards.
Sketch masks and texts support (Mac)
Various bug fixes.");
            Add(0.677f, @"Android Mirror support.
Video rendering updated.
Various bug fixes.");
            Add(0.681f, @"Installer digitally signed (Windows).
Various bug fixes.");
            Add(0.686f, @"iOS Mirror support.
Various bug fixes.");
            Add(0.692f, @"Figma import support.
External Drag&Drop (Windows).
Improved Scrolling.
Various bug fixes.");
            Add(0.693f, @"Figma import improved.
Various bug fixes.");
            Add(0.705f, @"Online prototype sharing.
Figma masks support.
Sketch import improved.
Paging improved.
Various bug fixes.");
            Add(0.709f, @"Figma login fix.
Various small fixes.");
            Add(0.711f, @"Win 8.1 startup fixed.
Ctrl+A behaviour changed.");
            Add(0.717f, @"Video export templates.
Various bug fixes.");
            Add(0.718f, @"Layers search added.
Assets panel added.
Various bug fixes.");
            Add(0.724f, @"Various bug fixes.");
            Add(0.728f, @"Math in inputs.
Figma import improved.
Usability improvements.
Various bug fixes.");
            Add(0.729f, @"Splash added.
Various bug fixes.");
            Add(0.731f, @"Bug fixing build.");
            Add(0.740f, @"Bug fixing build.");
            Add(0.744f, @"Settings dialog added.
Interface scaling option.
Various bugs fixed.");
            Add(0.747f, @"Bug fixing build.");
            Add(0.750f, @"Video export fixed.");
            Add(0.753f, @"Figma login fixed.");
            Add(0.754f, @"Bug fixing build.");
            Add(0.757f, @"Bug fixing build.");
            Add(0.759f, @"Various bugs fixed.
Unity version updated.");
            Add(0.762f, @"Text bugs fixed.
Unity version updated.");
            Add(0.763f, @"Bug fixing build.
Unity version updated.");
            Add(0.764f, @"Bug fixing build.");
        }

        public static UpdateDetails LastEntry()
        {
            // Guard for an empty list, because LINQ Last() throws on an empty sequence.
            if (AllUpdates.IsEmpty())
                return null;
            // Last() on the sorted list gives the pair with the largest key, which is 0.764 with
            // the entries above.
            return AllUpdates.Last().Value;
        }

        static void Add(float version, string details)
        {
            var data = new UpdateDetails(version, details);
            AllUpdates.Add(version, data);
        }

        /// <summary>
        /// Only Add puts an entry into AllUpdates. An instance made directly with this constructor
        /// is not registered.
        /// </summary>
        public UpdateDetails(float version, string details)
        {
            Version = version;
            Details = details;
        }

        /// <summary>
        /// The dialog disables its navigation buttons when these return null.
        /// </summary>
        public UpdateDetails Next { get { return AllUpdates.GetNext(Version); } }
        public UpdateDetails Previous { get { return AllUpdates.GetPrevious(Version); } }
    }
}
