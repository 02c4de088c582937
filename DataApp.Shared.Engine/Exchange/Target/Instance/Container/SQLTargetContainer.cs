/*
 * Holds the factory that supplies database connections for SQL table outputs. TargetSQLTable calls
 * it once in each Open and disposes the connection in Close.
 */
using System;
using System.Data.Common;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Container
{
    /// <summary>Items are tables of a database, reached through OpenConnection.</summary>
    public class SQLTargetContainer : ITargetContainerDescriptor
    {
        /// <summary>
        /// The factory must return an already open connection, because TargetSQLTable begins a
        /// transaction on it straight away.
        /// </summary>
        public SQLTargetContainer(Func<DbConnection> openConnection)
        {
            OpenConnection = openConnection;
        }

        public Guid? ContainerID { get; set; }

        public Func<DbConnection> OpenConnection { get; }
    }
}
