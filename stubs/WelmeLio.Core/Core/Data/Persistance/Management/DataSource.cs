// Replacement for the framework's data source (WelmeLio.Core.Data). SQL Server can't be had here:
// each server and database is kept as a local SQLite file (see SqlDataObjectFactory).
using System;
using System.Data.Common;
using System.IO;
using System.Linq;

namespace WelmeLio.Core.Data.Persistance.Management
{
    /// <summary>
    /// A database on a server, with the credentials to reach it (none with integrated security).
    /// </summary>
    public class DataSource
    {
        private static String _localStoreDirectory;

        public DataSource(IDataObjectFactory factory, String serverName, String dataBaseName)
        {
            Factory = factory;
            ServerName = serverName;
            DataBaseName = dataBaseName;
        }

        /// <summary>
        /// The directory the local database files are kept in: "&lt;server&gt;/&lt;database&gt;.sqlite" below it.
        /// By default under the user's local application data.
        /// </summary>
        public static String LocalStoreDirectory
        {
            get => _localStoreDirectory ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DataApps", "SqlServer");
            set => _localStoreDirectory = value;
        }

        public IDataObjectFactory Factory { get; }

        public String ServerName { get; }

        public String DataBaseName { get; }

        public String UserName { get; set; }

        public String Password { get; set; }

        /// <summary>The local file that holds this server's database.</summary>
        public String LocalFilePath => Path.Combine(LocalStoreDirectory, CleanName(ServerName), CleanName(DataBaseName) + ".sqlite");

        /// <summary>An open connection to the database.</summary>
        public DbConnection OpenConnection()
        {
            DbConnection connection = Factory.CreateConnection(this);
            connection.Open();
            return connection;
        }

        /// <summary>Tries to connect; false with the error when it can not.</summary>
        public Boolean OpenAndCloseConnection(out Exception error)
        {
            try
            {
                using (OpenConnection())
                {
                }
                error = null;
                return true;
            }
            catch (Exception ex)
            {
                error = ex;
                return false;
            }
        }

        private static String CleanName(String name)
        {
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A server and a database name are needed");
            }
            Char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':' }).ToArray();
            return new String(name.Trim().Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
