/*
 * Reads one WORKSTAT row, joined to its asset type and user, into an Asset element. That element
 * sits inside a Report element that carries namespace, category and name attributes. The named XSL
 * file is then run over the XML and the resulting HTML is returned as a string. The row order of
 * Fields drives both the SELECT list and the element names, so the two stay paired by index.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using BrariVan.Core.DAO;
using BrariVan.Core.DataAccess;

namespace BrariVan.Business.Administration
{
    /// <summary>
    /// The preview report of an asset: the asset's fields as XML, turned into HTML by an XSL file
    /// from the Preview folder next to the program's binaries.
    /// </summary>
    internal static class AssetPreviewReport
    {
        /// <summary>The report elements, each with the column (or expression) of the WORKSTAT row it shows.</summary>
        private static readonly string[,] Fields =
        {
            { "Id", "w.WS_NUM" },
            { "Identifier", "w.COMPNAME" },
            { "AssetType", "t.NAME" },
            { "Description", "w.DESCRIPTION" },
            { "User", "u.FULLNAME" },
            { "Location", "w.LOCATION" },
            { "Department", "w.WORKSTAT_DEPT" },
            { "DepartmentNumber", "w.WORKSTAT_DEPT_NUM" },
            { "Network", "w.NETWORK" },
            { "ModemNumber", "w.MODEMNUMBER" },
            { "ModemExtension", "w.MODEMEXTENSION" },
            { "CompanyAssetUniqueId", "w.COMPANYASSETUNIQUEID" },
            { "LastAuditDate", "w.AUDIT_DATE" }
        };

        /// <summary>
        /// A null namespace, category or name becomes an empty attribute rather than a missing one.
        /// An unknown assetId throws from GetAsset while the document is built, before any XSL file
        /// is loaded.
        /// </summary>
        public static string Create(DBSession session, string reportNamespace, string category, string reportName, string xslFileName, int assetId)
        {
            XDocument report = new XDocument(new XElement("Report",
                new XAttribute("Namespace", reportNamespace ?? string.Empty),
                new XAttribute("Category", category ?? string.Empty),
                new XAttribute("Name", reportName ?? string.Empty),
                PreviewDAO.Instance().GetAsset(session, assetId)));

            XslCompiledTransform transform = new XslCompiledTransform();
            // The stylesheet is loaded and compiled again on every call, from the Preview folder
            // under the application base directory; a missing file makes Load throw.
            transform.Load(Path.Combine(AppContext.BaseDirectory, "Preview", xslFileName));
            using (StringWriter html = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlReader reader = report.CreateReader())
                {
                    // A null argument list means the stylesheet receives no parameters.
                    transform.Transform(reader, null, html);
                }
                return html.ToString();
            }
        }

        private class PreviewDAO : BaseDAO<PreviewDAO>
        {
            public XElement GetAsset(DBSession session, int assetId)
            {
                // Joins column 1 of Fields in row order, e.g. "w.WS_NUM, w.COMPNAME, t.NAME, ...",
                // so result column i maps back to element name Fields[i, 0].
                string columns = string.Join(", ", Enumerable.Range(0, Fields.GetLength(0)).Select(i => Fields[i, 1]));
                // LEFT JOINs keep an asset whose type or user row is missing; those columns come
                // back as DBNull and become empty elements. Only the first matching row is used.
                XElement asset = Query(session,
                    "SELECT " + columns + " FROM WORKSTAT w LEFT JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID " +
                    "LEFT JOIN TIUSER u ON u.USERID = w.USERID WHERE w.WS_NUM = @id",
                    row => new XElement("Asset", Enumerable.Range(0, row.FieldCount).Select(i => new XElement(Fields[i, 0], Text(row.GetValue(i))))),
                    new DBParameter("id", assetId)).FirstOrDefault();
                if (asset == null)
                {
                    throw new ObjectNotFoundException("Asset", assetId);
                }
                return asset;
            }

            private static string Text(object value)
            {
                if (value is DateTime)
                {
                    // Dates are cut to minutes in a fixed format, so seconds never reach the
                    // report.
                    return ((DateTime)value).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                }
                // DBNull becomes an empty string. Everything else is converted with the invariant
                // culture, so numbers never take a locale decimal separator.
                return value is DBNull ? string.Empty : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
