/*
 * Enumerates the contexts a system log entry can come from.
 */
namespace BrariVan.Core.BOM.SystemLog
{
    public enum Context
    {
        AuditHistoryMonitor,
    }
}
