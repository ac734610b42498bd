/*
 * Owns one DbConnection, opens it on demand, and closes and disposes it when the manager is
 * disposed. The static factories build a SqlConnection or an OracleConnection from server,
 * database and credentials. CreateDbExecuteCommand hands the opened connection to a
 * DbExecuteCommand that shares it, so the manager must stay undisposed while any command it
 * created is in use.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;


namespace NETCommon.DataAccess
{
    public class DbConnectionManager : IDisposable
    {
        /// <summary>
        /// the actual connection object
        /// </summary>
        DbConnection connection;
        public DbConnectionManager(DbConnection connection)
        {
            this.connection = connection;
        }
        /// <summary>
        /// Opens the connection if open is true and returns the connection object.
        /// </summary>
        /// <param name="open"></param>
        /// <returns></returns>
        public DbConnection GetConnection(bool open)
        {
            if (connection == null)
                return null;

            // Open is called only when the state is not Open, so repeated calls reuse the one
            // connection.
            if (open && connection.State != ConnectionState.Open)
                connection.Open();
            
            return connection;
        }

        /// <summary>
        /// Opens the connection first so the command can run at once; disposing the returned
        /// command does not close the connection.
        /// </summary>
        public DbExecuteCommand CreateDbExecuteCommand()
        {
            return new DbExecuteCommand(GetConnection(true));
        }

        /// <summary>
        /// Close errors are swallowed so that the finally block still disposes the connection,
        /// which happens even if it was never opened.
        /// </summary>
        public void Dispose()
        {

            try
            {
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                        connection.Close();
                }
            }
            catch
            {
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            }
        }

        /// <summary>
        /// Uses integrated security; no user name or password is set.
        /// </summary>
        public static DbConnectionManager CreateSQLServer(string server, string initialCatalog)
        {
            return CreateSQLServer(server, initialCatalog, true, null, null);
        }

        public static DbConnectionManager CreateSQLServer(string server, string initialCatalog, string userName, string password)
        {
            return CreateSQLServer(server, initialCatalog, false, userName, password);
        }


        /// <summary>
        /// User ID and Password are set only when integrated security is off.
        /// </summary>
        public static DbConnectionManager CreateSQLServer(string server, string initialCatalog, bool integratedSecurity, string userName, string password)
        {
            System.Data.SqlClient.SqlConnectionStringBuilder sqlcs = new System.Data.SqlClient.SqlConnectionStringBuilder();
            sqlcs.DataSource = server;
            sqlcs.InitialCatalog = initialCatalog;
            sqlcs.IntegratedSecurity = integratedSecurity;
            if (!sqlcs.IntegratedSecurity)
            {
                sqlcs.UserID = userName;
                sqlcs.Password = password;
            }
            SqlConnection conn = new SqlConnection(sqlcs.ToString());
            return new DbConnectionManager(conn);
        }
        /// <summary>
        /// Builds the same TCP descriptor as DbConnectionConfig.ToConnectionString, on port 1521
        /// with initialCatalog as the service name.
        /// </summary>
        public static DbConnectionManager CreateOracle(string server, string initialCatalog, string userName, string password)
        {
            string conString
            = "Data Source=(DESCRIPTION=\r\n                         "
            + "(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST="+server+")(PORT=1521)))\r\n                         "
            + "(CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME="+initialCatalog +")));\r\n                         "
            + "User Id="+userName+";Password="+password+";";

            OracleConnection con = new OracleConnection(conString);
            return new DbConnectionManager(con);
        }

        /// <summary>
        /// Returns null for a connection type other than SQLServer or Oracle; for Oracle,
        /// integratedSecurity is not used.
        /// </summary>
        public static DbConnectionManager CreateConnection(ConnectionType connectionType, string server, string initialCatalog, bool integratedSecurity, string userName, string password)
        {
            if(connectionType == ConnectionType.SQLServer)
                return CreateSQLServer(server,initialCatalog,integratedSecurity,userName,password);
            else if(connectionType == ConnectionType.Oracle)
                return CreateOracle(server,initialCatalog,userName,password);

            return null;
        }

        public static DbConnectionManager CreateConnection(DbConnectionConfig connectionConfig)
        {
            return CreateConnection(connectionConfig.ConnectionType,
                connectionConfig.Server,
                connectionConfig.Database,
                connectionConfig.IntegratedSecurity,
                connectionConfig.UserName,
                connectionConfig.Password);
        }
    }
}
