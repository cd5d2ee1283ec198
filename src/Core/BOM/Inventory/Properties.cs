/*
 * Enumerates names of asset properties. Near-identical spellings such as SerialNo, SerialNo1,
 * SerialNumber and SerialNumber1 are separate members with distinct values, so code that matches
 * one never matches another. Values follow declaration order.
 */
namespace BrariVan.Core.BOM.Inventory
{
    public enum Properties
    {
        AquisitionCost,
        CurrentDepartment,
        CurrentLocation,
        CurrentUser,
        Hostname,
        Manufacturer,
        Manufacturer1,
        Manufacturer2,
        ManufacturerVendor,
        ModelModified,
        ModelName,
        ModelNumber,
        OperatingSystem,
        Operator,
        SerialNo,
        SerialNo1,
        SerialNumber,
        SerialNumber1,
        TransferLocation,
    }
}
