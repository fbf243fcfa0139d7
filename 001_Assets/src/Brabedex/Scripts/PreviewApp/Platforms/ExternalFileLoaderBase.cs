/*
 * Base for platform loaders that bring outside files into the app's persistent data folder under a
 * name that no existing file there uses.
 */
using System;
using System.IO;
using System.Numerics;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Brabedex.Scripts.Names;

namespace Brabedex.Scripts.PreviewApp.Platforms {
    public class ExternalFileLoaderBase : BehaviourBase {
        private const string NameSeparator = "-";
        
        /// <summary>
        /// Keeps the name if it is free. Otherwise it splits the name into a base and a number at
        /// the separator and tries base-number, counting up from the larger of that number and 1.
        /// Example: if report.ext exists and the split gives base report and number 0, it tries
        /// report-1.ext, then report-2.ext.
        /// </summary>
        protected static string GetUniqueLocalFilePath(
            string fileName) {
            string filePath = Path.Combine(
                UnityEngine.Application.persistentDataPath, fileName);
            
            string onlyFileName = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            
             (string newBase,BigInteger number) = 
                 NameUtil.GetBaseAndNumber(onlyFileName, NameSeparator);

             number = BigInteger.Max(number, 1);
             
             while (File.Exists(filePath)) {
                 string editNameString =
                     $"{newBase}{NameSeparator}{number}";
                 ++number;
            
                 fileName = Path.ChangeExtension(editNameString,
                     extension);
            
                 filePath = Path.Combine(
                     UnityEngine.Application.persistentDataPath, fileName);
             }

             return filePath;
        }
    }
}
