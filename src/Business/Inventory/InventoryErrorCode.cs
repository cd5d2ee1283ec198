/*
 * Defines the Inventory component's error codes as shared static instances. Each one pairs a
 * numeric code with a message format. The codes run from 4001 to 4020, one per field in
 * declaration order. Messages with {0} or {1} placeholders need that many arguments when they are
 * formatted.
 */
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Inventory
{
    /// <summary>
    /// Its instances come only from the static fields below or from subclasses, because the
    /// constructor is protected.
    /// </summary>
    public class InventoryErrorCode : ErrorCode
    {
        public static readonly InventoryErrorCode AssetCannotBeCopied = new InventoryErrorCode(4001, "The asset cannot be copied.");
        public static readonly InventoryErrorCode AssetPropertyDefinitionIsNotPropertyCategoryKey = new InventoryErrorCode(4002, "The property definition is not the key of its category.");
        /// <summary>
        /// Takes two format arguments, which the message joins with an equals sign after the colon.
        /// </summary>
        public static readonly InventoryErrorCode BatchUpdateAssetError = new InventoryErrorCode(4003, "The assets could not be updated: {0} = {1}");
        public static readonly InventoryErrorCode DeleteAssetType = new InventoryErrorCode(4004, "The asset type could not be deleted.");
        public static readonly InventoryErrorCode ErrorGettingPropertyValue = new InventoryErrorCode(4005, "The property value could not be read.");
        public static readonly InventoryErrorCode GroupIdIsNull = new InventoryErrorCode(4006, "The property value has no group id.");
        public static readonly InventoryErrorCode LicenseAssetsForFile = new InventoryErrorCode(4007, "The assets could not be authorized for the file.");
        public static readonly InventoryErrorCode LicenseAssetsForProgram = new InventoryErrorCode(4008, "The assets could not be authorized for the program.");
        public static readonly InventoryErrorCode LicenseFilesForAsset = new InventoryErrorCode(4009, "The files could not be authorized for the asset.");
        public static readonly InventoryErrorCode LicenseProgramsForAsset = new InventoryErrorCode(4010, "The programs could not be authorized for the asset.");
        /// <summary>
        /// Takes one format argument, which follows the colon.
        /// </summary>
        public static readonly InventoryErrorCode LockingAssets = new InventoryErrorCode(4011, "The assets could not be locked: {0}");
        public static readonly InventoryErrorCode MergeScannedDeviceFailed = new InventoryErrorCode(4012, "The scanned device could not be merged.");
        /// <summary>
        /// The group id is the single format argument.
        /// </summary>
        public static readonly InventoryErrorCode NoPropertyValueFoundWithGroupId = new InventoryErrorCode(4013, "No property value has the group id {0}.");
        /// <summary>
        /// Takes two arguments in order: the product, then its type.
        /// </summary>
        public static readonly InventoryErrorCode ProductAlreadyExists = new InventoryErrorCode(4014, "The product {0} of type {1} already exists.");
        /// <summary>
        /// Takes two arguments in order: the manufacturer, then the component.
        /// </summary>
        public static readonly InventoryErrorCode ProductNotFound = new InventoryErrorCode(4015, "No product of the manufacturer {0} was found for the component {1}.");
        public static readonly InventoryErrorCode PropertyValueNotFound = new InventoryErrorCode(4016, "The property value was not found.");
        public static readonly InventoryErrorCode SystemAssetTypeIsNotChangeable = new InventoryErrorCode(4017, "The system asset type of the asset cannot be changed.");
        /// <summary>
        /// Placeholder {1} is the actual count and {0} the expected one, so the arguments go
        /// expected first; expected 10 and actual 8 read "8 assets were deleted, 10 expected."
        /// </summary>
        public static readonly InventoryErrorCode UnexpectedBatchAssetDeleteRowCount = new InventoryErrorCode(4018, "{1} assets were deleted, {0} expected.");
        /// <summary>
        /// The argument order is the same as for the delete count: expected, then actual.
        /// </summary>
        public static readonly InventoryErrorCode UnexpectedBatchAssetRetireRowCount = new InventoryErrorCode(4019, "{1} assets were retired, {0} expected.");
        /// <summary>
        /// The argument order is again expected, then actual; 5 and 3 read "3 items were
        /// transferred, 5 expected."
        /// </summary>
        public static readonly InventoryErrorCode UnexpectedBatchTransferItemsRowCount = new InventoryErrorCode(4020, "{1} items were transferred, {0} expected.");

        /// <summary>
        /// Passes the code and format unchanged to ErrorCode.
        /// </summary>
        protected InventoryErrorCode(int code, string messageFormat)
            : base(code, messageFormat)
        {
        }
    }
}
