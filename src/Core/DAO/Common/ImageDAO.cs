using System;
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
            ImageCollection images = new ImageCollection();
            images.AddRange(Query(session, "SELECT IMAGEID, NAME, CONTENT FROM IMAGE ORDER BY IMAGEID",
                row => Track(session, new Image
                {
                    Id = row.GetInt32(0),
                    Name = row.GetString(1),
                    Content = row.IsDBNull(2) ? null : (byte[])row.GetValue(2)
                })));
            return images;
        }

        /// <summary>Inserts a new image (Id 0), which gets its id, or updates an existing one.</summary>
        public override void Persist(DBSession session, Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            DBParameter name = new DBParameter("name", image.Name);
            DBParameter content = new DBParameter("content", image.Content);
            if (image.Id == 0)
            {
                image.Id = Convert.ToInt32(ExecuteScalar(session, "INSERT INTO IMAGE (NAME, CONTENT) VALUES (@name, @content) RETURNING IMAGEID", name, content));
            }
            else if (Execute(session, "UPDATE IMAGE SET NAME = @name, CONTENT = @content WHERE IMAGEID = @id", name, content, new DBParameter("id", image.Id)) == 0)
            {
                throw new ObjectNotFoundException("Image", image.Id);
            }
            Track(session, image);
            MarkStale();
        }
    }
}
