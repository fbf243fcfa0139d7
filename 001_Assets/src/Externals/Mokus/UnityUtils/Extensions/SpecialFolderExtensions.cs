using System;

namespace Externals.Mokus.UnityUtils.Extensions
{
    public static class SpecialFolderExtensions
    {
        // The path of a system folder of the current user.
        public static string GetPath(this Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
    }
}
