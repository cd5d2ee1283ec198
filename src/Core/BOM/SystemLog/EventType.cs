/*
 * Enumerates the severities a system log entry can have.
 */
namespace BrariVan.Core.BOM.SystemLog
{
    public enum EventType
    {
        Information,
        Error,
    }
}
