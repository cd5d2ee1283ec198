/*
 * Records one running component instance; every field, the process id and port included, is a
 * string that the constructor sets once.
 */
namespace BrariVan.Framework.Component
{
    /// <summary>Describes a running component instance.</summary>
    public class InstanceInformation
    {
        /// <summary>
        /// Values are stored as given, with no parsing, checks or defaults, so null or empty
        /// strings pass through unchanged.
        /// </summary>
        public InstanceInformation(string instanceId, string componentName, string componentType, string processId,
            string host, string port, string url, string implementationClassName, string instanceType, string version)
        {
            InstanceId = instanceId;
            ComponentName = componentName;
            ComponentType = componentType;
            ProcessId = processId;
            Host = host;
            Port = port;
            Url = url;
            ImplementationClassName = implementationClassName;
            InstanceType = instanceType;
            Version = version;
        }

        public string InstanceId { get; private set; }
        public string ComponentName { get; private set; }
        public string ComponentType { get; private set; }
        public string ProcessId { get; private set; }
        public string Host { get; private set; }
        public string Port { get; private set; }
        public string Url { get; private set; }
        public string ImplementationClassName { get; private set; }
        public string InstanceType { get; private set; }
        public string Version { get; private set; }
    }
}
