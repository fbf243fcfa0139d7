/*
 * Serializable text casing options; FirstUppercase is zero and the default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UIStyles
{
    [Serializable]
    public enum FontCase { FirstUppercase, Lowercase, Uppercase, TitleCase };
}
