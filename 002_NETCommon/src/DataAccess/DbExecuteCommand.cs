/*
 * Runs SQL text or stored procedures on a connection it does not own, optionally inside one
 * transaction that every later command joins. PrepareCommand is the shared step: it creates the
 * command, binds named parameters and attaches the current transaction. The ExecuteReader,
 * ExecuteScalar and ExecuteNonQuery overloads differ only in what they run. Transactions go
 * BeginTransaction, then CommitTransaction or RollbackTransaction, then EndTransaction, which
 * Dispose also calls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace NETCommon.DataAccess
{
    public class DbExecuteCommand : IDisposable
    {
        DbConnection connection;
        DbTransaction tran;

        public DbExecuteCommand(DbConnection connection)
        {
            this.connection = connection;
        }
        /// <summary>
        /// Parameters are bound only when both arrays are non-null and of equal length; otherwise
        /// the command runs with none. Null values are sent as DBNull.Value.
        /// </summary>
        public DbCommand PrepareCommand(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = commandText;
            cmd.CommandType = commandType;
            if (paramNames != null && paramValues != null && paramNames.Length == paramValues.Length)
            {
                for (int i = 0; i < paramNames.Length; i++)
                {
                    DbParameter param = null;
                    
                    string paramName = paramNames[i];
                    // For Oracle the name is rewritten both in the command text and in the
                    // parameter: @id becomes :parid in the text, and the parameter is named parid.
                    if (cmd is OracleCommand)
                    {
                        paramName = paramName.TrimStart('@');
                        paramName = ":par" + paramName;
                        cmd.CommandText = cmd.CommandText.Replace(paramNames[i], paramName);
                        param = new OracleParameter(
                            paramName.TrimStart(':'),
                            paramValues[i] == null ? DBNull.Value : paramValues[i]
                            );
                    }
                    else
                    {
                        param = cmd.CreateParameter();
                        param.ParameterName = paramName;
                        param.Value = paramValues[i] == null ? DBNull.Value : paramValues[i];
                    }
                    cmd.Parameters.Add(param);
                }
            }
            // Each command created after BeginTransaction is enlisted here, because the
            // transaction has to be set on every command.
            if (tran != null)
                cmd.Transaction = tran;

            return cmd;
        }

        public DbReader ExecuteReader(string commandText, CommandType commandType, CommandBehavior commandBehavior, string[] paramNames, object[] paramValues)
        {
            DbCommand cmd = PrepareCommand(commandText, commandType, paramNames, paramValues);
            // The DbReader wraps the live reader and must be disposed by the caller.
            return new DbReader(cmd.ExecuteReader(commandBehavior));
        }
        public DbReader ExecuteReader(string commandText)
        {
            return ExecuteReader(commandText, CommandType.Text, CommandBehavior.Default, null, null);
        }
        public DbReader ExecuteReader(string commandText, string[] paramNames, object[] paramValues)
        {
            return ExecuteReader(commandText, CommandType.Text, CommandBehavior.Default, paramNames, paramValues);
        }
        public object ExecuteScalar(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            // ExecuteScalar and ExecuteNonQuery dispose their command once the result has been
            // read.
            using (DbCommand cmd = PrepareCommand(commandText, commandType, paramNames, paramValues))
                return cmd.ExecuteScalar();
        }

        public object ExecuteScalar(string commandText, CommandType commandType)
        {
            return ExecuteScalar(commandText, commandType, null, null);
        }

        public object ExecuteScalar(string commandText)
        {
            return ExecuteScalar(commandText, CommandType.Text);
        }

        public int ExecuteNonQuery(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            using (DbCommand cmd = PrepareCommand(commandText, commandType, paramNames, paramValues))
                return cmd.ExecuteNonQuery();
        }
        public int ExecuteNonQuery(string commandText, string[] paramNames, object[] paramValues)
        {
            return ExecuteNonQuery(commandText, CommandType.Text, paramNames, paramValues);
        }
        
        /// <summary>
        /// Allows one transaction at a time: calling again before EndTransaction throws.
        /// </summary>
        public void BeginTransaction()
        {
            if(tran != null) throw new InvalidOperationException();
            tran = connection.BeginTransaction();
        }

        /// <summary>
        /// Commit and Rollback keep the transaction object, so EndTransaction is still needed
        /// before BeginTransaction can be called again.
        /// </summary>
        public void CommitTransaction()
        {
            if (tran == null) throw new InvalidOperationException();
            tran.Commit();
        }

        public void RollbackTransaction()
        {
            if (tran == null) throw new InvalidOperationException();
            tran.Rollback();
        }

        /// <summary>
        /// The field is cleared even if disposing the transaction throws, so a new transaction can
        /// be started afterwards.
        /// </summary>
        public void EndTransaction()
        {
            try
            {
                if (tran != null)
                    tran.Dispose();
            }
            finally
            {
                tran = null;
            }
        }

        public void Dispose()
        {
            EndTransaction();
        }

        /// <summary>
        /// Splits a script on lines reading go in any letter case with nothing else on the line; a
        /// line with spaces around go does not split. Each batch keeps its lines joined with CRLF,
        /// and empty batches are dropped: a, GO, GO, b gives a followed by CRLF and b followed by
        /// CRLF.
        /// </summary>
        public static string[] ParseBatch(string batch)
        {
            System.IO.StringReader sr = new System.IO.StringReader(batch);
            string bs = "";
            string line = null;
            List<string> results = new List<string>();
            while ((line = sr.ReadLine()) != null)
            {
                if (line.ToLower() == "go")
                {
                    if (bs != "")
                        results.Add(bs);
                    bs = "";
                }
                else
                    bs += line + "\r\n";
            }
            if(bs != "")
                results.Add(bs);
            return results.ToArray();
        }
    }
}
