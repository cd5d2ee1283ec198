using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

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
