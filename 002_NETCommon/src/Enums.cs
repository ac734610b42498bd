/*
 * Enumerations for measurement units, file or folder dialog modes, and database connection kinds
 * with fixed numeric values.
 */
namespace NETCommon
{
    public enum Unit
    {
        Inch, Cm, Mm,
    }

    public enum FileFolderBrowserExtensionType
    {
        OpenFile,
        SaveFile,
        BrowseFolder,
    }
}

namespace NETCommon.DataAccess
{
    public enum ConnectionType
    {
        SQLServer = 1,
        Oracle = 2,
        SQLServerCompact = 3,
    }
}
