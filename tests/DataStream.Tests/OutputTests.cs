/*
 * Runs a Job over one small CSV input for each output container, output format and the file
 * logger, then reads back what was written. Files go to directories, the SQL Server and SQLite
 * outputs go to tables, and the Azure Blob output goes to a blob container. RunJob builds the Job
 * JSON from fragments and runs it through CommandLineRunner. ReadTable reads the two columns back
 * as "name=qty" pairs for the database checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Azure.Storage.Blobs;
using Microsoft.Data.Sqlite;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.Data.Persistance.Management;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>Each output container, output format and the file logger run from a Job file.</summary>
    public class OutputTests
    {
        private const String CsvProfile = "\"$rule\": \"csv\"";
        /// <summary>
        /// The "&lt;cup&gt;" value makes the HTML and XML formats escape its angle brackets.
        /// </summary>
        private const String Input = "name,qty\npen,2\n<cup>,5\n";

        /// <summary>
        /// The input file is written again on every call, so one folder can hold several runs in a
        /// row, as the SQL Server test does.
        /// </summary>
        private static String RunJob(TestFolder folder, String outputContainer, String outputFormat, String outputLoggers = "", String cleaners = null)
        {
            folder.Write("in/stock.csv", Input);
            String job = TestFolder.Job(TestFolder.DirectoryRule(folder.Combine("in")), CsvProfile, outputContainer, outputFormat, outputLoggers);
            if (cleaners != null)
            {
                // The text goes in after the first character of the Job JSON, which places
                // CleanerReferences inside the top-level object.
                job = job.Insert(1, " \"CleanerReferences\": [ " + cleaners + " ],");
            }
            return CommandLineRunner.Run(folder.Write("job.datajob", job));
        }

        /// <summary>
        /// The format picks the output name: token and text_template write .txt files. The JSON
        /// format writes every value as a string, and &lt;%NAME%&gt; in the template still finds
        /// the "name" column. RowNumber counts from 1 and RowCount is 2.
        /// </summary>
        [Theory]
        [InlineData("\"$rule\": \"token\", \"FieldSeparator\": \"|\"", "stock.txt", "name|qty\r\npen|2\r\n<cup>|5\r\n")]
        [InlineData("\"$rule\": \"html\", \"Title\": \"Stock\"", "stock.html", "<!DOCTYPE html>\r\n<html>\r\n<head><meta charset=\"utf-8\"><title>Stock</title></head>\r\n<body>\r\n<table>\r\n<tr><th>name</th><th>qty</th></tr>\r\n<tr><td>pen</td><td>2</td></tr>\r\n<tr><td>&lt;cup&gt;</td><td>5</td></tr>\r\n</table>\r\n</body>\r\n</html>\r\n")]
        [InlineData("\"$rule\": \"xml\", \"RootElement\": \"Stock\", \"RecordElement\": \"Item\"", "stock.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Stock>\r\n  <Item>\r\n    <name>pen</name>\r\n    <qty>2</qty>\r\n  </Item>\r\n  <Item>\r\n    <name>&lt;cup&gt;</name>\r\n    <qty>5</qty>\r\n  </Item>\r\n</Stock>")]
        [InlineData("\"$rule\": \"json\", \"Indented\": false", "stock.json", "[{\"name\":\"pen\",\"qty\":\"2\"},{\"name\":\"<cup>\",\"qty\":\"5\"}]\r\n")]
        [InlineData("\"$rule\": \"text_template\", \"Header\": \"Items:\", \"Row\": \" <%RowNumber%>=<%NAME%>x<%qty%>\", \"Footer\": \" (<%RowCount%>)\"", "stock.txt", "Items: 1=penx2 2=<cup>x5 (2)")]
        public void TextFormatsWriteTheRows(String format, String outputName, String expected)
        {
            using TestFolder folder = new TestFolder();

            String output = RunJob(folder, TestFolder.DirectoryRule(folder.Combine("out")), format);

            Assert.Contains(outputName + " - Processed 2 rows", output);
            Assert.Equal(expected, File.ReadAllText(folder.Combine("out", outputName)));
        }

        [Fact]
        public void TextFileSettingsShapeTheOutput()
        {
            using TestFolder folder = new TestFolder();
            // UTF16LE brings the FF FE byte-order mark. AlwaysSurround quotes every field,
            // LineFeed ends lines with \n only, and AppendExtraLine adds one more \n at the end.
            String format = "\"$rule\": \"csv\", \"FieldSeparate\": \";\", \"AlwaysSurround\": true,"
                + " \"TextFile\": { \"UseSourceEncoding\": false, \"Encoding\": \"UTF16LE\", \"LineSeperator\": \"LineFeed\", \"AppendExtraLine\": true }";

            RunJob(folder, TestFolder.DirectoryRule(folder.Combine("out")), format);

            Byte[] bytes = File.ReadAllBytes(folder.Combine("out", "stock.csv"));
            Assert.Equal(new Byte[] { 0xFF, 0xFE }, bytes.Take(2));
            // The text is decoded from byte 2 on, which skips the byte-order mark.
            Assert.Equal("\"name\";\"qty\"\n\"pen\";\"2\"\n\"<cup>\";\"5\"\n\n", Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2));
        }

        [Fact]
        public void SplitOutputWritesAFilePerGroup()
        {
            using TestFolder folder = new TestFolder();
            // The row selector matches rows whose qty is "5" and gives them the group name "five".
            // Its ID is what the format's SplitRowSelectorID refers to.
            String cleaners = "{ \"$rule\": \"embedded\", \"CleanerData\": { \"RowSelectors\": [ { \"ID\": \"33333333-3333-3333-3333-333333333333\", \"Columns\": [ \"qty\" ], \"Value\": \"5\", \"SetGroupName\": true, \"GroupName\": \"five\" } ] } }";
            String format = "\"$rule\": \"csv\", \"SplitFile\": true, \"SplitRowSelectorID\": \"33333333-3333-3333-3333-333333333333\"";

            RunJob(folder, TestFolder.DirectoryRule(folder.Combine("out")), format, cleaners: cleaners);

            // Rows outside the group stay in stock.csv, and the "<cup>" row goes to
            // stock_five.csv.
            Assert.Equal("name,qty\r\npen,2\r\n", File.ReadAllText(folder.Combine("out", "stock.csv")));
            Assert.Equal("name,qty\r\n<cup>,5\r\n", File.ReadAllText(folder.Combine("out", "stock_five.csv")));
        }

        [Fact]
        public void FileLoggerWritesTheRunsLog()
        {
            using TestFolder folder = new TestFolder();
            // The logger's ID is the one the format's LoggerID names, which links the two.
            String logger = "{ \"$rule\": \"file\", \"ID\": \"44444444-4444-4444-4444-444444444444\", \"DirectoryPath\": " + TestFolder.Quote(folder.Combine("logs")) + ", \"Encoding\": \"Custom\", \"EncodingSpecific\": \"windows-1252\" }";
            String format = "\"$rule\": \"csv\", \"LoggerID\": \"44444444-4444-4444-4444-444444444444\"";

            // The output directory is named "é", so the log must write a character outside ASCII
            // in its chosen encoding.
            RunJob(folder, TestFolder.DirectoryRule(folder.Combine("é")), format, logger);

            // windows-1252 writes 'é' as byte e9, which Latin-1 reads back as 'é'.
            String log = File.ReadAllText(folder.Combine("logs", "stock.csv.log"), Encoding.Latin1);
            // The log names each file as its directory and its file name joined by '|'.
            Assert.Contains("Reading '" + folder.Combine("in") + "|stock.csv'", log);
            Assert.Contains("Wrote 2 rows to '" + folder.Combine("é") + "|stock.csv'", log);
        }

        [Fact]
        public void SqlServerOutputWritesATableAndItsActionsHandleAMissingAndAnExistingTable()
        {
            using TestFolder folder = new TestFolder();
            DataSource.LocalStoreDirectory = folder.Combine("sql");
            String container = "\"$rule\": \"sql_server\", \"ServerName\": \"127.0.0.1\", \"DataBaseName\": \"Shop\"";

            // The table does not exist yet, so MissingAction Fail stops the run with a message.
            Assert.Contains("The table 'Stock' does not exist", RunJob(folder, container, "\"$rule\": \"sql_table\", \"TableName\": \"Stock\", \"MissingAction\": \"Fail\""));
            // With the default actions the table is created and both rows are written.
            Assert.Contains("Stock - Processed 2 rows", RunJob(folder, container, "\"$rule\": \"sql_table\", \"TableName\": \"Stock\""));
            // Clear empties the existing table before writing. That is why the table ends with two
            // rows, not four.
            RunJob(folder, container, "\"$rule\": \"sql_table\", \"TableName\": \"Stock\", \"ExistsAction\": \"Clear\"");
            // Now the table exists, so ExistsAction Fail refuses to run.
            Assert.Contains("The table 'Stock' exists already", RunJob(folder, container, "\"$rule\": \"sql_table\", \"TableName\": \"Stock\", \"ExistsAction\": \"Fail\""));

            DataSource dataSource = new DataSource(new SqlDataObjectFactory(), "127.0.0.1", "Shop");
            Assert.Equal("pen=2;<cup>=5", ReadTable(dataSource.OpenConnection(), "Stock"));
        }

        [Fact]
        public void SqliteDatabaseFormatWritesATable()
        {
            using TestFolder folder = new TestFolder();

            RunJob(folder, TestFolder.DirectoryRule(folder.Combine("out")), "\"$rule\": \"sqlite_db\", \"FileName\": \"shop.db\"");

            // Pooling is off, so disposing the connection releases the database file.
            SqliteConnection connection = new SqliteConnection("Data Source=" + folder.Combine("out", "shop.db") + ";Pooling=False");
            connection.Open();
            // The table is named after the source file, so stock.csv becomes "stock".
            Assert.Equal("pen=2;<cup>=5", ReadTable(connection, "stock"));
        }

        [Fact]
        public void AzureBlobOutputWritesBlobs()
        {
            using TestFolder folder = new TestFolder();
            using AzuriteServer azurite = new AzuriteServer();
            String container = "\"$rule\": \"azure_blob\", \"ConnectionString\": " + TestFolder.Quote(azurite.ConnectionString) + ", \"ContainerName\": \"output\"";

            RunJob(folder, container, "\"$rule\": \"csv\"");

            BlobContainerClient client = new BlobContainerClient(azurite.ConnectionString, "output");
            // The blob is named after the source file.
            Assert.Equal("name,qty\r\npen,2\r\n<cup>,5\r\n", client.GetBlobClient("stock.csv").DownloadContent().Value.Content.ToString());
        }

        /// <summary>
        /// Takes ownership of the connection and disposes it. It returns rows as "name=qty" joined
        /// by ';' in rowid order, for example "pen=2;&lt;cup&gt;=5".
        /// </summary>
        private static String ReadTable(System.Data.Common.DbConnection connection, String table)
        {
            using (connection)
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT name, qty FROM \"" + table + "\" ORDER BY rowid";
                using var reader = command.ExecuteReader();
                var rows = new System.Collections.Generic.List<String>();
                while (reader.Read())
                {
                    rows.Add(reader.GetString(0) + "=" + reader.GetString(1));
                }
                return String.Join(";", rows);
            }
        }
    }
}
