/*
 * Builds a system-log message from a metadata text, filled with arguments when there are any, and
 * inserts it as one SYSTEMLOG row. The insert goes through a private DAO that opens its own
 * session each time.
 */
using System;
using System.Globalization;
using BrariVan.Core.BOM.SystemLog;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO;

namespace BrariVan.Core.SystemLog
{
    /// <summary>Writes system-log entries (table SYSTEMLOG) with their texts from the metadata.</summary>
    public static class SystemLogHelper
    {
        /// <summary>An entry whose message is the metadata text filled with the arguments.</summary>
        public static void Create(Context context, EventType eventType, int messageId, string[] messageArgs, string details)
        {
            string message = Localization.Localization.GetDefaultLocalizer()[messageId];
            // Without arguments the text is stored as it is, so literal braces in it cause no
            // FormatException.
            if (messageArgs != null && messageArgs.Length > 0)
            {
                // The text "{0} failed" with ["Import"] gives "Import failed"; a placeholder
                // beyond the end of the array throws FormatException.
                message = string.Format(CultureInfo.InvariantCulture, message, messageArgs);
            }
            SystemLogDAO.Instance().Insert(context, eventType, messageId, message, details);
        }

        /// <summary>An entry whose details are the metadata text of detailsId filled with the arguments.</summary>
        public static void Create(Context context, EventType eventType, int messageId, int detailsId, params string[] detailsArgs)
        {
            // Format always runs here, even when there are no arguments.
            string details = string.Format(CultureInfo.InvariantCulture, Localization.Localization.GetDefaultLocalizer()[detailsId], detailsArgs);
            // The empty array makes the first overload keep the message text unformatted.
            Create(context, eventType, messageId, new string[0], details);
        }

        private class SystemLogDAO : BaseDAO<SystemLogDAO>
        {
            public void Insert(Context context, EventType eventType, int messageId, string message, string details)
            {
                // The insert has its own session, so it does not join any session the caller
                // holds.
                using (DBSession session = DBSession.OpenNew(null).Connect())
                {
                    // LOGDATE is local time; context and event type are stored as their ToString
                    // names.
                    Execute(session,
                        "INSERT INTO SYSTEMLOG (LOGDATE, CONTEXT, EVENTTYPE, MESSAGEID, MESSAGE, DETAILS) " +
                        "VALUES (@date, @context, @eventType, @messageId, @message, @details)",
                        new DBParameter("date", DateTime.Now), new DBParameter("context", context.ToString()),
                        new DBParameter("eventType", eventType.ToString()), new DBParameter("messageId", messageId),
                        new DBParameter("message", message), new DBParameter("details", details));
                }
            }
        }
    }
}
