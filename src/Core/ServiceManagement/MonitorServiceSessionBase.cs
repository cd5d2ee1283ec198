/*
 * Run does all the work on the caller's thread: sign-in and licence check first, then the cycle
 * loop, which sits between Register and Unregister. WakeUp is the hook that ServiceManagement
 * calls from other threads to cut a wait short. The auto-reset event is the only state that those
 * threads share with the loop.
 */
using System;
using System.Globalization;
using System.Threading;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.Licensing;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// A monitor service: it signs in, registers with ServiceManagement and runs a cycle at once
    /// and then after each interval (the CycleIntervalMinutes of its parameter in the
    /// ServiceManagement settings section, never under MinimumMonitorCycleSleepInterval), or
    /// earlier when ServiceManagement.BeginMonitoringCycle wakes it. A failed cycle is logged and
    /// the service goes on. A service with a LicenseKey runs only under a valid licence.
    /// </summary>
    public abstract class MonitorServiceSessionBase
    {
        /// <summary>
        /// Auto-reset: one Set releases one wait and then clears itself, so several WakeUp calls
        /// during a cycle cause only one early cycle.
        /// </summary>
        private readonly AutoResetEvent _wakeUp = new AutoResetEvent(false);
        private LoggingCategory _serviceLoggingCategory;

        public abstract string ServiceName { get; }

        public SecurityCredentials Credentials { get; set; }

        public string LicenseKey { get; set; }

        protected abstract string MonitorLoginName { get; }

        protected abstract string MonitorLoginPassword { get; }

        protected abstract TimeSpan MinimumMonitorCycleSleepInterval { get; }

        protected LoggingCategory ServiceLoggingCategory
        {
            get { return _serviceLoggingCategory ?? (_serviceLoggingCategory = new LoggingCategory(ServiceName)); }
        }

        public abstract void ExecuteMonitorCycleCore();

        /// <summary>Runs cycles until the token is cancelled.</summary>
        public void Run(CancellationToken cancellationToken)
        {
            // Credentials set before Run is called skip the sign-in.
            if (Credentials == null)
            {
                using (Security.Security security = SecurityFactory.GetInstance())
                {
                    Credentials = (SecurityCredentials)security.Authenticate(new ComponentName(MonitorLoginName, MonitorLoginPassword));
                }
                Log.InfoForce(ServiceLoggingCategory, "Signed in as " + Credentials.LoginName);
            }
            if (!string.IsNullOrEmpty(LicenseKey))
            {
                using (Licensing.Licensing licensing = LicensingFactory.GetInstance(Credentials))
                {
                    if (!licensing.GetLicense().IsValid)
                    {
                        Log.WarnForce(ServiceLoggingCategory, null, "{0} is not licensed and does not run.", ServiceName);
                        // This returns before Register, so BeginMonitoringCycle answers
                        // ServiceNotRunning for this service.
                        return;
                    }
                }
            }

            // The interval is read once, so a changed CycleIntervalMinutes takes effect only on
            // the next Run. A value that is not a number throws here, before the service
            // registers.
            TimeSpan interval = CycleInterval;
            // The entry is keyed by ServiceName, so another instance with the same name replaces
            // it.
            ServiceManagement.Register(this);
            try
            {
                // Cancellation is checked only between cycles, so a cycle that has started always
                // runs to its end.
                for (int cycle = 1; !cancellationToken.IsCancellationRequested; cycle++)
                {
                    Log.InfoForce(ServiceLoggingCategory, string.Format(CultureInfo.InvariantCulture, "Monitor cycle {0} started", cycle));
                    try
                    {
                        ExecuteMonitorCycleCore();
                        Log.InfoForce(ServiceLoggingCategory, string.Format(CultureInfo.InvariantCulture, "Monitor cycle {0} completed", cycle));
                    }
                    catch (Exception ex)
                    {
                        // Catching every exception keeps one bad cycle from ending the loop.
                        Log.Error(ServiceLoggingCategory, ex, "Monitor cycle {0} failed", cycle);
                    }
                    // The wait ends on whichever comes first: a WakeUp, cancellation or the
                    // interval. Its return value is not needed, because the loop condition checks
                    // the token again.
                    WaitHandle.WaitAny(new[] { _wakeUp, cancellationToken.WaitHandle }, interval);
                }
            }
            finally
            {
                // Because this is in finally, the entry is removed even when a log call throws out
                // of the loop.
                ServiceManagement.Unregister(this);
            }
        }

        internal void WakeUp()
        {
            _wakeUp.Set();
        }

        private TimeSpan CycleInterval
        {
            get
            {
                ConfigurationParameter parameter = ConfigurationSection.Load("ServiceManagement").GetParameter(ServiceName);
                ConfigurationAttribute minutes = parameter == null ? null : parameter.GetAttribute("CycleIntervalMinutes");
                // "15" gives 15 minutes, for example; a missing parameter or attribute gives zero,
                // which the next line raises to the minimum.
                TimeSpan configured = minutes == null ? TimeSpan.Zero : TimeSpan.FromMinutes(double.Parse(minutes.Value, CultureInfo.InvariantCulture));
                // With a 5-minute minimum, a configured 2 gives 5 and a configured 15 stays 15.
                return configured > MinimumMonitorCycleSleepInterval ? configured : MinimumMonitorCycleSleepInterval;
            }
        }
    }
}
