using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Telriren.UnityUtils.Extensions
{
    public static class EnumUtil
    {
        public static List<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }
    }
}
