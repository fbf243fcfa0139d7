using System;

namespace Assets.Externals.Telriren.UnityUtils.UnityEditor.Utils
{
    // A float that may be unset, in a form that the inspector can edit: Enabled tells whether Value counts.
    [Serializable]
    public struct NullableEditorFloat
    {
        public bool Enabled;
        public float Value;

        public float? GetValue()
        {
            return Enabled ? Value : (float?)null;
        }

        public static implicit operator NullableEditorFloat(float? value)
        {
            return new NullableEditorFloat { Enabled = value.HasValue, Value = value ?? 0f };
        }
    }
}
