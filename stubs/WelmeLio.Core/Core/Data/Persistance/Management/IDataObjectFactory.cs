// Replacement for the framework's database client factory contract (WelmeLio.Core.Data); called members only.
using System;
using System.Data.Common;

namespace WelmeLio.Core.Data.Persistance.Management
{
    /// <summary>Makes the connections of one kind of database server.</summary>
    public interface IDataObjectFactory
    {
        DbConnection CreateConnection(DataSource dataSource);
    }
}
