using System;
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// A device found by network discovery (SCANNED_DEVICE).
    /// </summary>
    public class ScannedDevice
    {
        /// <summary>New: the device is in no asset.</summary>
        public const int NewState = 0;
        /// <summary>Added: the device was merged as an asset of its own.</summary>
        public const int AddedState = 1;
        /// <summary>Joined: the device was merged into an asset that was there.</summary>
        public const int JoinedState = 2;
        /// <summary>Ignored: discovery leaves the device alone.</summary>
        public const int IgnoredState = 3;

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>The asset the device was merged into; null for a new or ignored device.</summary>
        public int? AssetId { get; set; }

        /// <summary>One of NewState, AddedState, JoinedState, IgnoredState.</summary>
        public int State { get; set; }

        public DateTime LastScanDate { get; set; }
    }

    public class ScannedDeviceCollection : List<ScannedDevice>
    {
    }
}
