/*
 * Gives callers a handle for asking the monitor services in this process to run a cycle early, or
 * for deleting audit baseline files. Running services are found through one static map, which each
 * service's Run fills and empties. Each handle holds only the credentials used for file storage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BrariVan.Core.Credential;

namespace BrariVan.Core.ServiceManagement
{
    public static class ServicesNames
    {
        public const string AssetMonitor = "AssetMonitor";
    }

    public enum MonitorCycleBeginStatus
    {
        Success,
        ServiceNotRunning
    }

    /// <summary>The outcome of a request to a service; Exception is null when it succeeded.</summary>
    public class ServiceRequestProgress
    {
        internal ServiceRequestProgress(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    /// <summary>Requests to the monitor services that run in this process.</summary>
    public class ServiceManagement : IDisposable
    {
        /// <summary>
        /// The repository name passed to file storage for every baseline deletion.
        /// </summary>
        private const string AuditBaseLineRepository = "AuditBaseLines";

        /// <summary>
        /// Static, so every handle and every thread sees the same map, keyed by ServiceName.
        /// </summary>
        private static readonly ConcurrentDictionary<string, MonitorServiceSessionBase> _runningServices =
            new ConcurrentDictionary<string, MonitorServiceSessionBase>();

        private readonly SecurityCredentials _credentials;

        internal ServiceManagement(SecurityCredentials credentials)
        {
            _credentials = credentials;
        }

        /// <summary>Wakes the named monitor service so that it runs a cycle now.</summary>
        public MonitorCycleBeginStatus BeginMonitoringCycle(string serviceName)
        {
            MonitorServiceSessionBase service;
            if (!_runningServices.TryGetValue(serviceName, out service))
            {
                // This is also the answer for a service that was not licensed or has stopped,
                // since neither is in the map.
                return MonitorCycleBeginStatus.ServiceNotRunning;
            }
            // Success means only that the signal was set; the cycle itself runs later, on the
            // service's own thread.
            service.WakeUp();
            return MonitorCycleBeginStatus.Success;
        }

        /// <summary>Deletes the audit baseline files of that name from file storage.</summary>
        public ServiceRequestProgress RequestDeleteAuditBaseLines(IList<string> baseLineFileNames)
        {
            try
            {
                using (FileStorage.FileStorage fileStorage = FileStorage.FileStorageFactory.GetInstance(_credentials))
                {
                    fileStorage.Delete(AuditBaseLineRepository, baseLineFileNames);
                }
                return new ServiceRequestProgress(null);
            }
            catch (Exception ex)
            {
                // Failures are returned, not thrown, so callers must check Exception.
                return new ServiceRequestProgress(ex);
            }
        }

        /// <summary>
        /// There is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        internal static void Register(MonitorServiceSessionBase service)
        {
            // The indexer adds or overwrites, so a repeated name never throws.
            _runningServices[service.ServiceName] = service;
        }

        internal static void Unregister(MonitorServiceSessionBase service)
        {
            _runningServices.TryRemove(service.ServiceName, out service);
        }
    }

    public static class ServiceManagementFactory
    {
        public static ServiceManagement GetInstance(SecurityCredentials credentials)
        {
            return new ServiceManagement(credentials);
        }
    }
}
