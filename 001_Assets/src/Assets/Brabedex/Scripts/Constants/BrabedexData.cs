/*
 * Keeps user preferences in a JSON config file. A lazily created static instance holds the default
 * folder, a list of recent files ordered most recent first and capped at ten, an interface scale
 * that raises an event when it changes, and a maximum video resolution. AddRecentFile updates the
 * list and then writes the whole object back through Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using FullSerializer;

namespace Assets.Brabedex.Scripts.Constants
{
    [JsonTypeName("BrabedexData")]
    public class BrabedexData
    {
        private const int RecentFilesCount = 10;
        private static BrabedexData _instance;

        public static BrabedexData Instance
        {
            get
            {
                if (_instance == null)
                {
                    BrabedexData result = null;
                    try
                    {
                        // If deserialization throws, the error is logged; a null result from
                        // either path falls back to a new default instance, so Instance never
                        // returns null.
                        result = BrabedexJsonUtil.DeserializeFile<BrabedexData>(BrabedexFileConstants.ConfigFilePath, false);
                    }
                    catch(Exception e)
                    {
                        Debug.LogError(e.Message + "\n" + e.StackTrace);
                    }
                    _instance = result ?? new BrabedexData();

                }
                return _instance;
            }
        }

        public float Version;

        public string DefaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public readonly List<string> RecentFiles = new List<string>();

        public List<string> ExistingRecentFiles
        {
            // Drops entries whose files no longer exist on disk, returning a new list and leaving
            // RecentFiles itself unchanged.
            get { return RecentFiles.Where(File.Exists).ToList(); }
        }

        private float _interfaceScale = 1;

        [fsProperty]
        public float InterfaceScale
        {
            get { return _interfaceScale; }
            set
            {
                // The event fires only when the value actually differs, and subscribers see the
                // new value because it is stored first.
                if (_interfaceScale != value)
                {
                    _interfaceScale = value;
                    InterfaceScaleChangeEvent.Dispatch();
                }
            }
        }

        public float MaxVideoResolution = BrabedexConstants.MaxVideoResolution;

        public event Action InterfaceScaleChangeEvent;

        public void Save()
        {
            try
            {
                // IOException while writing is swallowed silently, while other exception types
                // still propagate to the caller.
                BrabedexJsonUtil.Serialize(this, BrabedexFileConstants.ConfigFilePath);
            }
            catch (IOException)
            {
            }
        }

        public void AddRecentFile(string file)
        {
            // Removing before inserting moves an existing entry to the front instead of
            // duplicating it. If an eleventh entry is added, RemoveLast(1) trims the list back to
            // ten from the end.
            RecentFiles.Remove(file);
            RecentFiles.Insert(0, file);
            if (RecentFiles.Count > RecentFilesCount)
            {
              RecentFiles.RemoveLast(RecentFiles.Count - RecentFilesCount); 
            }
            Save();
        }
    }
}
