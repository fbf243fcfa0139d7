namespace Assets.Brabedex.Scripts.Properties
{
    public enum EditorType
    {
        Item,
        Symbol
    }
}
