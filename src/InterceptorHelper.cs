/*
 * Resolves an optional interceptor type, named in the deployment configuration, once per process,
 * and returns a new interceptor on every call. Double-checked locking guards the one-time lookup,
 * and the resolved Type is cached in a static field that later calls read without taking the lock.
 * When no class name is configured, a plain InventoryInterceptor is returned. Lookup failures
 * surface as InventoryException, while exceptions already derived from BaseException pass through
 * unchanged.
 */
using System;

using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    [System.Diagnostics.DebuggerNonUserCode]
    internal static class InterceptorHelper
    {
        /// <summary>
        /// Guards only the one-time type resolution; creating the instance further down runs
        /// outside the lock.
        /// </summary>
        private static object _interceptorCreationLock = new object();
        private static bool _interceptorClassInitialized = false;
        /// <summary>
        /// Stays null when no interceptor class is configured, so callers receive the base
        /// InventoryInterceptor.
        /// </summary>
        private static Type _interceptorClassReflectedType = null;

        public static InventoryInterceptor GetInterceptorInstance()
        {
            InventoryInterceptor retval = null;

            // The flag is set once resolution has been attempted. If resolution throws, later calls
            // skip it and fall back to the plain InventoryInterceptor instead of retrying.
            if (!_interceptorClassInitialized)
            {
                lock (_interceptorCreationLock)
                {
                    // Checked again inside the lock so that two threads which both saw false
                    // resolve the type only once.
                    if (!_interceptorClassInitialized)
                    {
                        try
                        {
                            string interceptorClassName = Inventory.ConfigurationManager.DeploymentSpec.InterceptorClass;

                            if (ValueUtility.IsNotEmptyOrNullString(interceptorClassName))
                            {
                                // This overload of Type.GetType returns null instead of throwing
                                // for an unknown name, which is why the result is checked
                                // explicitly.
                                _interceptorClassReflectedType = Type.GetType(interceptorClassName);

                                if (_interceptorClassReflectedType == null)
                                {
                                    throw new InventoryException(ErrorCode.ComponentInitializationError, "Service Interceptor type: " + interceptorClassName);
                                }
                            }
                        }
                        catch (BaseException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            throw new InventoryException(ex, ErrorCode.ComponentInitializationError, "Service Interceptor");
                        }
                        finally
                        {
                            _interceptorClassInitialized = true;
                        }
                    }
                }
            }

            if (_interceptorClassReflectedType != null)
            {
                // The configured type must derive from InventoryInterceptor and have a public
                // parameterless constructor, or this line throws. Each call builds a separate
                // instance.
                retval = (InventoryInterceptor)Activator.CreateInstance(_interceptorClassReflectedType);
            }
            else
            {
                retval = new InventoryInterceptor();
            }

            return retval;
        }
    }
}
