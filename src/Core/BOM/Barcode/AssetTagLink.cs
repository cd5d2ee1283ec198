using System;

namespace BrariVan.Core.BOM.Barcode
{
    /// <summary>
    /// A barcode capture (capture log row) matched to the asset whose tag it read (ASSETTAG_LINK).
    /// </summary>
    public class AssetTagLink
    {
        public int Id { get; set; }

        public int CaptureLogId { get; set; }

        public int AssetId { get; set; }

        /// <summary>The technician who matched the capture.</summary>
        public int MatchedBy { get; set; }

        public DateTime MatchDate { get; set; }

        /// <summary>The technician who applied the capture's values to the asset; null until then.</summary>
        public int? AppliedBy { get; set; }

        public DateTime? ApplyDate { get; set; }
    }
}
