/*
 * Key name constant for the update configuration entry.
 */
namespace Assets.Brabedex.Scripts.Database
{
    public static class DatabaseKeys
    {
        public static readonly string UpdateConfig = "UpdateConfig";
    }
}
