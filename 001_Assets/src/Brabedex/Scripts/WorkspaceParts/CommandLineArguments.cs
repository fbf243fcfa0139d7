/*
 * Builds and parses the command line that starts the app with a canvas size ("-s W|H") or a
 * document ("-f \"path\""). A lone argument ending in the first Brabedex extension is taken as the
 * file to open. Any other set of arguments goes through the CommandLine parser into the Option
 * properties.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using CommandLine;
using UnityEngine;
using StringExtensions = Assets.Telriren.UnityTools.UnityExtensions.StringExtensions;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class CommandLineArguments
    {
        private const int OpenFileArguments = 2;
  
        private const char FileTrimChar = '"';
        private const char SizeSeparator = '|';
        public bool IsSelfStart;

        public static string GetCommandLine(Vector2 size)
        {
            return $"-s {size.x}|{size.y} ";
        }
  
        public static string GetCommandLine(string file)
        {
            return $"-f \"{file}\"";
        }

        public static CommandLineArguments ReadArguments(string[] arguments)
        {
            var result = new CommandLineArguments();
            // The array includes the executable path, so two entries means one user argument.
            result.IsSelfStart = arguments.Length <= OpenFileArguments;

            if (arguments.Length == OpenFileArguments)
            {
                var last = arguments.Last();
                // With exactly two entries no option parsing happens, so a lone argument without
                // the extension leaves both options null.
                if (last.EndsWith(BrabedexFileConstants.BrabedexFilesExtensions.First()))
                    result.FileArgument = last;
            }
            else
                Parser.Default.ParseArguments(arguments, result);

            return result;
        }

        [Option('s', "size")]
        public string Size { get; set; }

        [Option('f', "file")]
        public string FileArgument { get; set; }

        /// <summary>
        /// Trims surrounding whitespace and then quotes, so "\"a b.x\"" gives "a b.x".
        /// </summary>
        public string FilePath => FileArgument.Trim().Trim(FileTrimChar);

        /// <summary>
        /// "800|600" gives Width 800 and Height 600. Check IsSizeAvailable first, because Size may
        /// be null or lack the separator.
        /// </summary>
        public float Width => StringExtensions.ToFloat(Size.Split(SizeSeparator)[0]);
        public float Height => StringExtensions.ToFloat(Size.Split(SizeSeparator)[1]);
        public Vector2 SizeVector => new Vector2(Width, Height);

        public bool IsSizeAvailable => Size != null && Size.Contains(SizeSeparator);

        public bool IsEmpty => !IsSizeAvailable && FileArgument == null;
    }
}
