/*
 * Lifecycle of the local inventory wrapper: it builds the implementation and interceptor chain,
 * forwards service calls through it and tears it down. OnInit stores the credentials and calls
 * InitializeInterceptorInstance. That method gets an InventoryImpl through a creation strategy
 * chosen from configuration, wraps it in InventorySecure and attaches it to the interceptor as its
 * secure delegator. Each wrapper method calls the observer's Pre hook, delegates to the
 * interceptor, calls the Post hook and traces the timing, so OnInit must run before any of them.
 * One static lock serialises strategy setup, reinitialisation, registration, disposal and release
 * across all instances.
 */
using System;
using System.Threading;

using BrariVan.Framework.ErrorHandling;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    public sealed partial class InventoryLocal : Inventory
    {
        /// <summary>
        /// Static, so every InventoryLocal instance shares this one lock, including across the
        /// strategy setup and the interceptor lifecycle calls.
        /// </summary>
        private static object ObjectLock = new object();
        
        #region Static fields

        /// <summary>
        /// Both flags throttle warnings. Each flag is cleared after a failure is logged and set
        /// again after the next successful call, so a run of consecutive failures logs a single
        /// warning.
        /// </summary>
        private static bool _logOnDisposeError = true;
        private static bool _logOnReleaseError = true;

        #endregion

        #region Wrapper methods
        
        /// <summary>
        /// Exceptions that already derive from BaseException propagate unchanged; any other
        /// exception is wrapped in InventoryException. If the interceptor throws, the Post hook and
        /// TraceOut are skipped, so observers see a Pre call with no matching Post call.
        /// </summary>
        public override ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(DBSession session)
        {
            ApplicationServiceInstallationCollection retval;
                
            try
            {
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetAllApplicationServiceInstallations(session);
                }
                
                // _interceptor is set by OnInit and cleared by OnDispose. Calling this method
                // before OnInit or after OnDispose fails with a NullReferenceException, which is
                // rethrown wrapped in InventoryException.
                retval = _interceptor.GetAllApplicationServiceInstallations(session);
                
                if (Observer != null)
                {
                    Observer.PostGetAllApplicationServiceInstallations(session);
                }
                Log.TraceOut(ServiceLoggingCategory, sw);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex);
            }

            return retval;
        }
        /// <summary>
        /// Follows the same Pre, delegate, Post pattern as the overload above, and passes the asset
        /// id to both observer hooks and the interceptor.
        /// </summary>
        public override ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(DBSession session, int assetId)
        {
            ApplicationServiceInstallationCollection retval;
                
            try
            {
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetAllApplicationServiceInstallations(session, assetId);
                }
                
                retval = _interceptor.GetAllApplicationServiceInstallations(session, assetId);
                
                if (Observer != null)
                {
                    Observer.PostGetAllApplicationServiceInstallations(session, assetId);
                }
                Log.TraceOut(ServiceLoggingCategory, sw);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex);
            }

            return retval;
        }
        /// <summary>
        /// This method and the two count methods below follow the same wrapper pattern and pass the
        /// id through unchanged.
        /// </summary>
        public override AssetPermission GetAssetPermission(DBSession session, object id)
        {
            AssetPermission retval;
                
            try
            {
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetAssetPermission(session, id);
                }
                
                retval = _interceptor.GetAssetPermission(session, id);
                
                if (Observer != null)
                {
                    Observer.PostGetAssetPermission(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, sw);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex);
            }

            return retval;
        }
        public override InstalledFileCount GetInstalledFileCount(DBSession session, object id)
        {
            InstalledFileCount retval;
                
            try
            {
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetInstalledFileCount(session, id);
                }
                
                retval = _interceptor.GetInstalledFileCount(session, id);
                
                if (Observer != null)
                {
                    Observer.PostGetInstalledFileCount(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, sw);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex);
            }

            return retval;
        }
        public override InstalledSoftwareCount GetInstalledSoftwareCount(DBSession session, object id)
        {
            InstalledSoftwareCount retval;
                
            try
            {
                Stopwatch sw = Log.TraceIn(ServiceLoggingCategory);
                if (Observer != null)
                {
                    Observer.PreGetInstalledSoftwareCount(session, id);
                }
                
                retval = _interceptor.GetInstalledSoftwareCount(session, id);
                
                if (Observer != null)
                {
                    Observer.PostGetInstalledSoftwareCount(session, id);
                }
                Log.TraceOut(ServiceLoggingCategory, sw);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex);
            }

            return retval;
        }

        #endregion
        #region IDisposable implementation

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated Dispose calls do nothing, although OnDispose can still
        /// be called directly.
        /// </summary>
        private void Dispose(bool disposeManagedResources)
        {
            // Process only if it is not already disposed
            if (!_disposed)
            {
                OnDispose();

                _disposed = true;
            }
        }

        #endregion

        #region Lifecycle methods

        public override void OnInit(object initData)
        {
            // initData must be SecurityCredentials or null. Any other type throws
            // InvalidCastException here, outside the try block, so that exception is not wrapped.
            _credentials = (SecurityCredentials) initData;

            try
            {
                InitializeInterceptorInstance();
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex, ErrorCode.ComponentInitializationError, "InventoryLocal");
            }
        }

        /// <summary>
        /// Only the singleton strategy shares one InventoryImpl, so only that case reinitialises
        /// it, using the stored _credentials rather than initData. With any other strategy, or
        /// before the strategy is set up, the method does nothing.
        /// </summary>
        public override void OnReinit(object initData)
        {
            InventoryImpl impl;            
            bool lockTaken = false;
            if (IsCreationStrategyInitialized && CreationStrategy is SingletonInstanceCreationStrategy)
            {
                try
                {
                    // The lockTaken form of Monitor.Enter makes sure Exit runs only if the lock
                    // was actually acquired.
                    Monitor.Enter(ObjectLock, ref lockTaken);
                    impl = (InventoryImpl)CreationStrategy.GetInstance(ImplementationClassName);
                    impl.OnReinit(_credentials);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(ObjectLock);
                    }
                }
            }
        }

        private void InitializeInterceptorInstance()
        {
            // The order matters: the implementation must exist before InventorySecure wraps it,
            // and the interceptor receives the credentials before its delegator is assigned.
            InventoryImpl impl = GetImplementationInstance();

            IInventorySecureDelegator secureDelegator = new InventorySecure(impl);

            _interceptor = InterceptorHelper.GetInterceptorInstance();
            _interceptor.OnInit(_credentials);
            _interceptor.SecureDelegator = secureDelegator;
        }

        /// <summary>
        /// Under the lock, the first caller reads the implementation class and strategy type from
        /// the deployment spec and finds the strategy class in the component framework
        /// configuration. For example, strategy type Default looks up the parameter
        /// "DefaultInstanceCreationStrategy" and instantiates the type named in its Class
        /// attribute.
        /// </summary>
        private InventoryImpl GetImplementationInstance()
        {
            InventoryImpl retval = null;

            // strategyType stays Default for every caller except the one that performs the setup,
            // so instances returned later carry Default as their CreationStrategyType whatever
            // strategy is configured.
            InstanceCreationStrategyType strategyType = InstanceCreationStrategyType.Default;

            if (!(IsCreationStrategyInitialized))
            {
                lock (ObjectLock)
                {
                    if (!(IsCreationStrategyInitialized))
                    {
                        ImplementationClassName = ConfigurationManager.DeploymentSpec.ImplementationClass;

                        strategyType = ConfigurationManager.DeploymentSpec.InstanceCreationStrategy;

                        ConfigurationSection section = RampComponentConfiguration.GetComponentFrameworkConfigurationSection();

                        string strategyClassName = section.GetParameter(Enum.GetName(typeof (InstanceCreationStrategyType),
                                                   strategyType) + "InstanceCreationStrategy").GetAttribute("Class").Value;

                        // For an unknown class name Type.GetType returns null, and
                        // Activator.CreateInstance then throws. OnInit rethrows that exception
                        // wrapped in InventoryException.
                        Type creationStrategy = Type.GetType(strategyClassName);

                        CreationStrategy = (IInstanceCreationStrategy)Activator.CreateInstance(creationStrategy);

                        Log.Debug(ServiceLoggingCategory, "Using " + CreationStrategy + " to obtain instance of InventoryImpl");
                    }

                    if (CreationStrategy == null)
                    {
                        throw new InventoryException(ErrorCode.ComponentInitializationError, "Inventory Strategy");
                    }

                    // The shared singleton is initialised here exactly once, by the thread that
                    // set up the strategy. IsCreationStrategyInitialized is still false at this
                    // point because it is set only on the next statement.
                    if (!IsCreationStrategyInitialized && CreationStrategy is SingletonInstanceCreationStrategy)
                    {
                        retval = (InventoryImpl)CreationStrategy.GetInstance(ImplementationClassName);
                        retval.OnInit(_credentials);
                    }

                    IsCreationStrategyInitialized = true;
                }
            }

            // Later callers, and every caller under a non-singleton strategy, fetch the instance
            // here. Only instances from AlwaysCreateInstanceCreationStrategy get OnInit here;
            // other non-singleton strategies return the fetched instance without calling OnInit.
            if (retval == null)
            {
                retval = (InventoryImpl)CreationStrategy.GetInstance(ImplementationClassName);

                if (CreationStrategy is AlwaysCreateInstanceCreationStrategy)
                {
                    retval.OnInit(_credentials);
                }
            }

            retval.CreationStrategyType = strategyType;

            return retval;
        }

        /// <summary>
        /// Runs under the shared lock. Failures other than BaseException are wrapped, unlike
        /// OnDispose and OnRelease, which catch and log failures instead of throwing.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                lock (ObjectLock)
                {
                    _interceptor.OnRegister();
                }
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InventoryException(ex);
            }
        }

        public override void OnDispose()
        {
            try
            {
                lock (ObjectLock)
                {
                    if (_interceptor != null)
                    {
                        _interceptor.OnDispose();
                    }

                    _logOnDisposeError = true;
                }
            }
            catch (Exception ex)
            {
                if (_logOnDisposeError)
                {
                    Log.Warn(ServiceLoggingCategory, "Problems disposing Local Wrapper. Details: " + ex.Message);
                    _logOnDisposeError = false;
                }
            }
            finally
            {
                // Cleared even when disposing the interceptor failed, so the wrapper methods
                // cannot be used again until OnInit runs.
                _interceptor = null;
                Observer = null;
            }
        }

        /// <summary>
        /// Unlike OnDispose, this method keeps the interceptor and observer, so the wrapper methods
        /// still work after release.
        /// </summary>
        public override void OnRelease()
        {
            try
            {
                lock (ObjectLock)
                {
                    if (_interceptor != null)
                    {
                        _interceptor.OnRelease();
                    }
                    
                    _logOnReleaseError = true;
                }
            }
            catch (Exception ex)
            {
                if (_logOnReleaseError)
                {
                    Log.Warn(ServiceLoggingCategory, "Problems releasing Local Wrapper. Details: " + ex.Message);
                    _logOnReleaseError = false;
                }
            }
        }

        #endregion
    }
}
