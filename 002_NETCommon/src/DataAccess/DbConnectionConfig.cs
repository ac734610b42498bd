/*
 * Holds the six settings of a database connection, stores them as XML and turns them into a
 * provider connection string. WriteToXml and ReadFromXml use the same child element names, so
 * ToXml followed by FromXml restores every field, and the XmlElement constructor reads the same
 * layout. ToConnectionString builds a SQL Server string with SqlConnectionStringBuilder or a fixed
 * Oracle TCP descriptor. DbConnectionManager.CreateConnection builds a connection from the same
 * properties.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Xml;

namespace NETCommon.DataAccess
{
    public class DbConnectionConfig
    {
        string server = "";
        string database = "";
        string user = "";
        string password = "";
        bool integratedSecurity = false;
        ConnectionType type;

        public ConnectionType ConnectionType
        {
            get { return type; }
            set { type = value; }
        }
        public string Server
        {
            get
            {
                return server;
            }
            set
            {
                server = value;
            }
        }

        public string Database
        {
            get { return database; }
            set { database = value; }
        }

        public bool IntegratedSecurity
        {
            get { return integratedSecurity; }
            set { integratedSecurity = value; }
        }
        public string UserName
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
            }
        }
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        /// <summary>
        /// Writes the six values as child elements. When writeElement is true they are wrapped in a
        /// Connection element; when false no wrapper is written, so the caller must already have an
        /// element open for them. The flush pushes the output through even when the caller keeps
        /// the writer open.
        /// </summary>
        public void WriteToXml(XmlWriter writer, bool writeElement)
        {
            if(writeElement)
                writer.WriteStartElement("Connection");
                writer.WriteElementString("ConnectionType", type.ToString());
                writer.WriteElementString("Server", server);
                writer.WriteElementString("Database", database);
                // bool.ToString gives True or False, which bool.Parse in ReadFromXml reads back.
                writer.WriteElementString("IntegratedSecurity", integratedSecurity.ToString());
                writer.WriteElementString("UserName", user);
                writer.WriteElementString("Password", password);
            if(writeElement)
                writer.WriteEndElement();

            writer.Flush();
        }

        /// <summary>
        /// Reads the child elements by name and ignores the parent's own name. A missing child
        /// makes the indexer return null, so InnerText throws. An unknown type name makes
        /// Enum.Parse throw, and text other than true or false makes bool.Parse throw; in each case
        /// the fields already read stay changed.
        /// </summary>
        public void ReadFromXml(XmlElement el)
        {
            type = (ConnectionType)Enum.Parse(typeof(ConnectionType), el["ConnectionType"].InnerText);
            server = el["Server"].InnerText;
            database = el["Database"].InnerText;
            integratedSecurity = bool.Parse(el["IntegratedSecurity"].InnerText);
            user = el["UserName"].InnerText;
            password = el["Password"].InnerText;
        }

        /// <summary>
        /// Returns the settings as an indented Connection element with no XML declaration, the form
        /// FromXml loads back.
        /// </summary>
        public string ToXml()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Xml.XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            settings.CloseOutput = true;
            XmlWriter writer = XmlWriter.Create(sb, settings);
            WriteToXml(writer, true);
            writer.Flush();
            writer.Close();
            return sb.ToString();
        }

        public void FromXml(string xml)
        {
            System.Xml.XmlDocument xd = new XmlDocument();
            xd.LoadXml(xml);
            ReadFromXml(xd.DocumentElement);
        }

        /// <summary>
        /// Returns null for any connection type other than SQLServer and Oracle. For SQL Server the
        /// user and password are set only without integrated security: server db1, database Sales
        /// and integratedSecurity true give a string with Data Source, Initial Catalog and
        /// Integrated Security only.
        /// </summary>
        public string ToConnectionString()
        {
            string connectionStr = null;
            switch (type)
            {
                case ConnectionType.SQLServer:
                    SqlConnectionStringBuilder sqlcs = new SqlConnectionStringBuilder();
                    sqlcs.DataSource = server;
                    sqlcs.InitialCatalog = database;
                    sqlcs.IntegratedSecurity = integratedSecurity;
                    if (!integratedSecurity)
                    {
                        sqlcs.UserID = user;
                        sqlcs.Password = password;
                    }
                    connectionStr = sqlcs.ToString();
                    break;
                case ConnectionType.Oracle:
                    // The Oracle form uses TCP on port 1521, with the database value as the
                    // service name. It always adds User Id and Password, since integratedSecurity
                    // is not read in this branch.
                    connectionStr =
                        "Data Source=(DESCRIPTION=\r\n                         "
                        + "(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=" + server + ")(PORT=1521)))\r\n                         "
                        + "(CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME=" + database + ")));\r\n                         "
                        + "User Id=" + user + ";Password="+password+";";
                    break;
            }
            return connectionStr;
        }

        /// <summary>
        /// Defaults to SQL Server with integrated security and empty strings for every other value.
        /// </summary>
        public DbConnectionConfig()
            : this(ConnectionType.SQLServer, "", "", true, "", "")
        {
        }
        public DbConnectionConfig(ConnectionType connectionType, string server, string database, bool integratedSecurity, string user, string password)
        {
            this.type = connectionType;
            this.server = server;
            this.database = database;
            this.integratedSecurity = integratedSecurity;
            this.user = user;
            this.password = password;
        }

        public DbConnectionConfig(XmlElement e)
        {
            ReadFromXml(e);
        }
    }
}
