/*
 * A health check that compares the number of invalid assets in the database with a configurable
 * tolerance. EvaluateStatusCore reads the tolerance property, counts the invalid assets through
 * InvalidAssetDAO using the caller's session, and builds a localized detail message from the
 * count, the item name and its properties. It reports healthy when the count does not exceed the
 * tolerance. The other overrides return the localized name and status descriptions by metadata id.
 */
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SystemHealth;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO.SystemHealth;
using BrariVan.Core.SystemHealth;
using BrariVan.Core.Localization;

namespace BrariVan.Business.Inventory.InventoryImpl
{
	public class InvalidAssetsHealthItemManager : HealthItemManager
	{
		#region Constants
		
		private const int InvalidAssetsHealthItemNameMetadataId = 7319;
		private const int HealthyStatusDescriptionMetadataId = 7320;
		private const int UnhealthyStatusDescriptionMetadataId = 7321;
		private const int StatusDetailsMetadataId = 7322;
		private const string AllowableNumberOfInvalidAssetsKey = "AllowableNumberOfInvalidAssets";
		/// <summary>
		/// A default tolerance of zero means that one invalid asset is enough to mark the item
		/// unhealthy when the property is not set.
		/// </summary>
		private readonly int AllowableNumberOfInvalidAssetsDefault = 0;
		
		#endregion
		#region Constructor
		
		public InvalidAssetsHealthItemManager(HealthItemDescriptor descriptor) : base(descriptor)
		{
		}
		
		#endregion
		#region HealthItemManager Overridden Methods/Properties
		
		protected override int? NameUIFieldId
		{
			get { return InvalidAssetsHealthItemNameMetadataId; }
		}

		protected override HealthStatus EvaluateStatusCore(DBSession dbSession)
		{
			HealthStatus healthStatus;
			
			int invalidAssetTolerance = GetProperty<int>(AllowableNumberOfInvalidAssetsKey, AllowableNumberOfInvalidAssetsDefault);
			int invalidAssetsCount = InvalidAssetDAO.Instance().GetCount(dbSession);

			LocalizedString statusDetails = new LocalizedString(StatusDetailsMetadataId,
				invalidAssetsCount.ToString(), Name, Properties.ToString());

			// The comparison is inclusive: with a tolerance of 3, a count of 3 is healthy and a
			// count of 4 is unhealthy.
			if (invalidAssetsCount <= invalidAssetTolerance)
			{
				healthStatus = base.BuildHealthyStatus(statusDetails);
			}
			else
			{
				healthStatus = base.BuildUnhealthyStatus(statusDetails);
			}
			
			return healthStatus;
		}

		protected override LocalizedStringWithNoSubstitutions GetHealthyStatusDescription()
		{
			return new LocalizedStringWithNoSubstitutions(HealthyStatusDescriptionMetadataId);
		}

		protected override LocalizedStringWithNoSubstitutions GetUnhealthyStatusDescription()
		{
			return new LocalizedStringWithNoSubstitutions(UnhealthyStatusDescriptionMetadataId);
		}
		
		#endregion
	}	
}
