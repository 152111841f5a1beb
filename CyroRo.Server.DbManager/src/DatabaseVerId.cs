/*
 * Database versions this manager can tell apart; Unsupported is the zero default.
 */
namespace CyroRo.Server
{
    public enum DatabaseVerId
    {
        Unsupported,
        V10,
        V12,
        V15,
        V151
    }
}
