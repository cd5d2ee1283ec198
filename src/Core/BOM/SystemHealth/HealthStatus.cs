/*
 * Carries the result of a health check: whether it passed, a description without substitutions,
 * and a details message that may carry substitutions.
 */
using BrariVan.Core.Localization;

namespace BrariVan.Core.BOM.SystemHealth
{
    /// <summary>The outcome of evaluating a health item.</summary>
    public class HealthStatus
    {
        /// <summary>
        /// All three values are fixed here, because the setters are private, so a status cannot
        /// change after it is built.
        /// </summary>
        public HealthStatus(bool isHealthy, LocalizedStringWithNoSubstitutions description, LocalizedString details)
        {
            IsHealthy = isHealthy;
            Description = description;
            Details = details;
        }

        public bool IsHealthy { get; private set; }

        public LocalizedStringWithNoSubstitutions Description { get; private set; }

        public LocalizedString Details { get; private set; }
    }
}
