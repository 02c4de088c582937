/*
 * Writes each source into a table of a single SQLite database file inside a directory output.
 * CreateDescriptor expands Job variables in FileName and combines the result with the output
 * directory. It then passes SQLTargetContainer a delegate to Open, not an open connection. Table
 * writing goes to a SQL table instance built from MissingAction and ExistsAction, and Split adds
 * the split-output settings. TargetName and the empty FileExtension make each table name the bare
 * source name.
 */
using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using Microsoft.Data.Sqlite;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>
    /// Writes each source to a table (named as the source without extension) of a SQLite
    /// database file FileName in a directory output.
    /// </summary>
    public class RuleFormat_SQLiteDb : RuleFormat_Base
    {
        public RuleFormat_SQLiteDb()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_SQLiteDb(JobDefaultValues defaultValues)
            : this()
        {
        }

        /// <summary>
        /// May contain Job variables; they are expanded in CreateDescriptor.
        /// </summary>
        private String _fileName = "output.sqlite";

        public String FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        /// <summary>
        /// Passed to RuleFormat_SQLTable.CreateInstance together with ExistsAction.
        /// </summary>
        public RuleFormat_SQLTable.TableMissingAction MissingAction { get; set; } = RuleFormat_SQLTable.TableMissingAction.Create;

        public RuleFormat_SQLTable.TableExistsAction ExistsAction { get; set; } = RuleFormat_SQLTable.TableExistsAction.Append;

        public override String FileExtension => String.Empty;

        public override Boolean CanExecute()
        {
            // A null, empty or blank FileName stops the rule from running.
            return !String.IsNullOrWhiteSpace(FileName);
        }

        public override String TargetName(ProcessorContext context, String sourceName)
        {
            // The directory part is dropped as well as the extension, so "in/orders.csv" becomes
            // the table "orders".
            return Path.GetFileNameWithoutExtension(sourceName);
        }

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            if (container is not DirectoryTargetContainer directory)
            {
                // Any other kind of output container, such as a non-directory one, is rejected
                // here.
                throw new NotSupportedException("A SQLite database format needs a directory output");
            }
            // If the expanded FileName is rooted, Path.Combine returns it alone and the directory
            // is not used.
            String file = Path.Combine(directory.DirectoryPath, context.ExpandVariables(FileName));
            // The database container keeps the output's ContainerID.
            SQLTargetContainer database = new SQLTargetContainer(() => Open(file)) { ContainerID = container.ContainerID };
            // The database file path is the location; the source-derived name is the table.
            return Split(new SQLTableTargetDescriptor(database, RuleFormat_SQLTable.CreateInstance(ID, MissingAction, ExistsAction), file, name));
        }

        private static SqliteConnection Open(String file)
        {
            // GetFullPath runs first so that a bare relative file name still yields a directory to
            // create; CreateDirectory does nothing if it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // With pooling off, closing the connection releases the file rather than keeping it in
            // a pool.
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            // Returned already open; whoever calls the delegate owns the connection.
            connection.Open();
            return connection;
        }
    }
}
