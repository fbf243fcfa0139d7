using System;

namespace Assets.Telriren.UnityTools.Attributes.NotNull
{
    // Marks a field that the engine doesn't serialize, for an inspector to show it all the same.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ShowNonSerializedPropertyAttribute : Attribute
    {
    }
}
