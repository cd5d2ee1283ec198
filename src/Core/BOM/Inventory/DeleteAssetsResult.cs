/*
 * Holds the outcome of a batch asset operation: the asset ids handled, those left alone by reason,
 * and the count of moved items, with the retire result reusing the delete result's shape
 * unchanged.
 */
namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>What a batch delete did: the assets deleted and those it left alone, and why.</summary>
    public class DeleteAssetsResult
    {
        /// <summary>
        /// Assigns each argument as given, with no null check; the setters are private, so outside
        /// code cannot change these values after construction.
        /// </summary>
        public DeleteAssetsResult(IdCollection processedAssetIds, IdCollection failedToLockAssetIds,
            IdCollection failedToLockSoftwareTitleAssetIds, IdCollection notAllowedAssetIds, int transferredItemCount)
        {
            ProcessedAssetIds = processedAssetIds;
            FailedToLockAssetIds = failedToLockAssetIds;
            FailedToLockSoftwareTitleAssetIds = failedToLockSoftwareTitleAssetIds;
            NotAllowedAssetIds = notAllowedAssetIds;
            TransferredItemCount = transferredItemCount;
        }

        public IdCollection ProcessedAssetIds { get; private set; }
        public IdCollection FailedToLockAssetIds { get; private set; }
        public IdCollection FailedToLockSoftwareTitleAssetIds { get; private set; }
        public IdCollection NotAllowedAssetIds { get; private set; }
        /// <summary>The items moved to the Unassigned asset.</summary>
        public int TransferredItemCount { get; private set; }
    }

    /// <summary>What a batch retire did, shaped as DeleteAssetsResult.</summary>
    public class RetireAssetsResult : DeleteAssetsResult
    {
        /// <summary>
        /// Passes all five values to the base constructor unchanged, so a retire result reads
        /// exactly like a delete result.
        /// </summary>
        public RetireAssetsResult(IdCollection processedAssetIds, IdCollection failedToLockAssetIds,
            IdCollection failedToLockSoftwareTitleAssetIds, IdCollection notAllowedAssetIds, int transferredItemCount)
            : base(processedAssetIds, failedToLockAssetIds, failedToLockSoftwareTitleAssetIds, notAllowedAssetIds, transferredItemCount)
        {
        }
    }
}
