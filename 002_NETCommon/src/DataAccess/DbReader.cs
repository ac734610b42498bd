/*
 * Wraps a DbDataReader with column-name getters that return a default for database nulls, and
 * closes and disposes the reader when it is disposed.
 */
using System;
using System.Data;
using System.Data.Common;
namespace NETCommon.DataAccess
{
    public class DbReader : IDisposable
    {
        DbDataReader dbr;
        public DbReader(DbDataReader dbr)
        {
            this.dbr = dbr;
        }

        /// <summary>
        /// Each getter resolves the ordinal from the column name, so an unknown name throws instead
        /// of returning the default.
        /// </summary>
        public string GetString(string columnName, string defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;
            return dbr.GetString(dbr.GetOrdinal(columnName));
        }

        public int GetInt32(string columnName, int defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;
            // Convert.ToInt32 also accepts other numeric column types, so a decimal 42 or a long 7
            // gives 42 or 7.
            return Convert.ToInt32(dbr.GetValue(dbr.GetOrdinal(columnName)));
        }

        public DateTime GetDateTime(string columnName, DateTime defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;
            return dbr.GetDateTime(dbr.GetOrdinal(columnName));
        }

        public bool Read()
        {
            return dbr.Read();
        }

        public bool NextResult()
        {
            return dbr.NextResult();
        }
        public void Close()
        {
            dbr.Close();
        }

        public DbDataReader Reader
        {
            get { return dbr; }
        }

        public bool IsDBNull(string columnName)
        {
            return dbr.IsDBNull(dbr.GetOrdinal(columnName));
        }

        /// <summary>
        /// Close and Dispose each swallow their own errors, and clearing the field makes a second
        /// Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            if (dbr != null)
            {
                try
                {
                    dbr.Close();
                }
                catch { }
                try
                {
                    dbr.Dispose();
                }
                catch { }
                dbr = null;
            }
        }
    }
}
