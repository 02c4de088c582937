// Replacement for the framework's SQL Server client factory (WelmeLio.Core.Data): SQL Server can't
// be had here, so each server and database is a local SQLite file (Microsoft.Data.Sqlite).
using System;
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;
using WelmeLio.Core.Data.Persistance.Management;

namespace WelmeLio.Core.Data.FactorySql
{
    /// <summary>Connects to a data source's database, kept in DataSource.LocalFilePath (made on first use).</summary>
    public class SqlDataObjectFactory : IDataObjectFactory
    {
        public DbConnection CreateConnection(DataSource dataSource)
        {
            String file = dataSource.LocalFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder
            {
                DataSource = file,
                Mode = SqliteOpenMode.ReadWriteCreate,
                Pooling = false
            };
            return new SqliteConnection(builder.ToString());
        }
    }
}
