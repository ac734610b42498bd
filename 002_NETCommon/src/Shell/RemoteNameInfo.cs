/*
 * An immutable holder of a network path split into three parts: the universal name, the connection
 * name and the remaining path. The values are fixed when the object is constructed and can only be
 * read afterwards. The parameterless constructor sets all three to empty strings rather than null.
 */
namespace NETCommon.Shell
{
    /// <summary>
    /// RemoteNameInfo - holds the remote name in several parts
    ///				     to allow retrieving through API
    /// </summary>
    public class RemoteNameInfo
    {
        private string universalName;
        private string connectionName;
        private string remainingPath;

        public RemoteNameInfo(
            string universalName,
            string connectionName,
            string remainingPath
        )
        {
            // Arguments are stored as given, null included; no checks or trimming are applied.
            this.universalName = universalName;
            this.connectionName = connectionName;
            this.remainingPath = remainingPath;
        }

        public RemoteNameInfo()
            : this("", "", "")
        {
        }

        public string UniversalName
        {
            get { return universalName; }
        }

        public string ConnectionName
        {
            get { return connectionName; }
        }

        public string RemainingPath
        {
            get { return remainingPath; }
        }
    }
}
