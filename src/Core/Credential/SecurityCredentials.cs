namespace BrariVan.Core.Credential
{
    /// <summary>Who is calling: the signed-in technician.</summary>
    public class SecurityCredentials
    {
        public SecurityCredentials(int technicianId, string loginName, string fullName)
        {
            TechnicianId = technicianId;
            LoginName = loginName;
            FullName = fullName;
        }

        public int TechnicianId { get; private set; }

        public string LoginName { get; private set; }

        public string FullName { get; private set; }

        /// <summary>The name that locks and the change log show for the technician ('' for none).</summary>
        internal static string TechnicianName(SecurityCredentials credentials)
        {
            return credentials == null ? string.Empty : credentials.FullName ?? credentials.LoginName;
        }

        public override string ToString()
        {
            return LoginName;
        }
    }
}
