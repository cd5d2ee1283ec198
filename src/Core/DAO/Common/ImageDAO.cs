/*
 * Reads all images and writes one image at a time. Each image read or written goes through Track
 * with the session it came from.
 */
using BrariVan.Core.BOM.Common;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.DAO.Common
{
    /// <summary>Images (IMAGE).</summary>
    public class ImageDAO : BaseDAO<ImageDAO, Image>
    {
        /// <summary>All images, by id.</summary>
        public ImageCollection GetAll(DBSession session)
        {
            // A NULL CONTENT becomes a null byte array rather than an empty one. Every mapped
            // image is tracked before it is added to the result.
            return QueryInto(session, new ImageCollection(), "SELECT IMAGEID, NAME, CONTENT FROM IMAGE ORDER BY IMAGEID",
                row => Track(session, new Image
                {
                    Id = row.GetInt32(0),
                    Name = row.GetString(1),
                    Content = row.IsDBNull(2) ? null : (byte[])row.GetValue(2)
                }));
        }

        /// <summary>Inserts a new image (Id 0), which gets its id, or updates an existing one.</summary>
        public override void Persist(DBSession session, Image image)
        {
            // The id that InsertOrUpdate returns is stored back on the image before Track runs, so
            // a newly inserted image is tracked under its new id.
            image.Id = InsertOrUpdate(session, image.Id, "INSERT INTO IMAGE (NAME, CONTENT) VALUES (@name, @content) RETURNING IMAGEID",
                "UPDATE IMAGE SET NAME = @name, CONTENT = @content WHERE IMAGEID = @id",
                new DBParameter("name", image.Name), new DBParameter("content", image.Content));
            Track(session, image);
        }
    }
}
