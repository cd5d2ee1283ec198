/*
 * Declares the Inventory exception types. InventoryException derives from BaseException, and each
 * subclass marks one kind of failure so callers can catch it by type. Every constructor passes its
 * arguments straight to the base constructor with the same shape. The params args go along with
 * the chosen ErrorCode.
 */
using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Inventory
{
    /// <summary>An error of the Inventory component.</summary>
    public class InventoryException : BaseException
    {
        /// <summary>
        /// Wraps another exception without giving an error code.
        /// </summary>
        public InventoryException(Exception innerException)
            : base(innerException)
        {
        }

        /// <summary>
        /// The args are matched with the error code's message format; a code with no placeholders
        /// takes none.
        /// </summary>
        public InventoryException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }

        /// <summary>
        /// Carries both the cause and a coded message.
        /// </summary>
        public InventoryException(Exception innerException, ErrorCode errorCode, params object[] args)
            : base(innerException, errorCode, args)
        {
        }
    }

    /// <summary>
    /// The only subclass here besides the property-value type with two constructors; it can wrap a
    /// cause without a code.
    /// </summary>
    public class AssetDeleteException : InventoryException
    {
        public AssetDeleteException(Exception innerException)
            : base(innerException)
        {
        }

        public AssetDeleteException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }

    /// <summary>
    /// Has only the coded constructor, so a retire failure always names an ErrorCode.
    /// </summary>
    public class AssetRetireException : InventoryException
    {
        public AssetRetireException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }

    public class InvalidAssetException : InventoryException
    {
        public InvalidAssetException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }

    public class InvalidAssetPropertyDefinitionException : InventoryException
    {
        public InvalidAssetPropertyDefinitionException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }

    public class InvalidPropertyValueException : InventoryException
    {
        public InvalidPropertyValueException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }

    /// <summary>
    /// Its one constructor needs a cause, so it is raised only while wrapping another exception.
    /// </summary>
    public class ProductNotFoundException : InventoryException
    {
        public ProductNotFoundException(Exception innerException, ErrorCode errorCode, params object[] args)
            : base(innerException, errorCode, args)
        {
        }
    }

    /// <summary>
    /// Can be raised with a code alone or with a code and a wrapped cause.
    /// </summary>
    public class PropertyValueNotFoundException : InventoryException
    {
        public PropertyValueNotFoundException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }

        public PropertyValueNotFoundException(Exception innerException, ErrorCode errorCode, params object[] args)
            : base(innerException, errorCode, args)
        {
        }
    }

    public class TransferItemsException : InventoryException
    {
        public TransferItemsException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }
}
