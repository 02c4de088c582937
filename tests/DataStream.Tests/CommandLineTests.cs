/*
 * These tests run whole Jobs through CommandLineRunner and check both the printed text and the
 * files written. Each test builds its own input tree in a TestFolder, writes or saves a .datajob,
 * runs it, and reads the outputs back. The tests cover usage and a missing Job,
 * directory-to-directory runs, Jobs saved by the engine, variable overrides from options,
 * cleaners, the Lite file limit, output-name conflicts, batch files and saved cleaners.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>The command line running Jobs of CSV files from a directory to a directory.</summary>
    public class CommandLineTests
    {
        [Fact]
        public void NoArgumentOrHelpPrintsUsage()
        {
            // Usage is printed both with no arguments at all and with "/?".
            Assert.Contains("usage:", CommandLineRunner.Run());
            Assert.Contains("[Job Path]", CommandLineRunner.Run("/?"));
        }

        [Fact]
        public void MissingJobIsReported()
        {
            using TestFolder folder = new TestFolder();
            // The path names a Job that is never written, so the program has to report it as not
            // found instead of running it.
            String job = folder.Combine("missing.datajob");

            Assert.Contains("Job '" + job + "' not found", CommandLineRunner.Run(job));
        }

        [Fact]
        public void DirectoryOfCsvFilesIsWrittenOneOutputPerInput()
        {
            using TestFolder folder = new TestFolder();
            // The rows hold a quoted comma and doubled quotes, so reading and writing the CSV must
            // keep quoting intact, not just split on commas.
            folder.Write("in/a.csv", "Name,Note\nann,\"x, y\"\nbob,\"say \"\"hi\"\"\"\n");
            folder.Write("in/b.csv", "Name,Note\ncid,z\n");
            // The .txt file sits in the same directory, but the output listing below expects only
            // a.csv and b.csv, so the Job's filter leaves it out.
            folder.Write("in/skip.txt", "not,read\n");
            String job = folder.Write("job.datajob", folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("\ta.csv - Processed 2 rows", output);
            Assert.Contains("\tb.csv - Processed 1 rows", output);
            Assert.Equal(new[] { "a.csv", "b.csv" }, Directory.GetFiles(folder.Combine("out")).Select(Path.GetFileName).OrderBy(n => n));
            // The input uses \n and the output is expected with \r\n, while the quoted fields come
            // back quoted exactly as they went in.
            Assert.Equal("Name,Note\r\nann,\"x, y\"\r\nbob,\"say \"\"hi\"\"\"\r\n", File.ReadAllText(folder.Combine("out", "a.csv")));
        }

        [Fact]
        public void JobSavedByTheEngineRunsFromTheCommandLine()
        {
            using TestFolder folder = new TestFolder();
            String input = folder.Write("in/people.csv", "Name\nann\n");
            folder.Write("in/other.csv", "Name\nbob\n");
            // The Job is made from one file only, so its sibling other.csv is not run, and the
            // output goes to an Output directory beside the input.
            DataStream.Engine.Job.JobRules jobRules = DataStream.Engine.Job.Helper.JobCreation.FromFile(input, false);
            String job = folder.Combine("people.datajob");
            jobRules.SaveAs(job);

            String output = CommandLineRunner.Run(job);

            // Only one file is processed, although in/ holds two CSV files.
            Assert.Contains("Processed 1 files:", output);
            Assert.Equal("Name\r\nann\r\n", File.ReadAllText(folder.Combine("in", "Output", "people.csv")));
        }

        /// <summary>
        /// The quick Job: a file, then a directory, set into the Job's first rules (no rules
        /// added), saved and run.
        /// </summary>
        [Fact]
        public void QuickJobSetFromAFileThenADirectoryRunsTheDirectory()
        {
            using TestFolder folder = new TestFolder();
            String file = folder.Write("one/people.csv", "Name\nann\n");
            folder.Write("two/a.csv", "Name\nbob\n");
            folder.Write("two/b.csv", "Name\ncid\n");
            // The Job starts empty. The file and then the directory are set into the same first
            // rules, so the directory takes the file's place instead of being added next to it.
            DataStream.Engine.Job.JobRules jobRules = DataStream.Engine.Job.JobRules.CreateNew(false);
            DataStream.Engine.Job.Helper.JobCreation.AddFile(jobRules, file, false);
            DataStream.Engine.Job.Helper.JobCreation.AddDirectory(jobRules, folder.Combine("two"), false);
            String job = folder.Combine("quick.datajob");
            jobRules.SaveAs(job);

            String output = CommandLineRunner.Run(job);

            // Exactly one source container and one profile show that AddDirectory replaced the
            // rules from AddFile.
            Assert.Single(jobRules.SourceContainers);
            Assert.Single(jobRules.SourceProfiles);
            // Two files means the directory "two" ran and the single file from "one" did not.
            Assert.Contains("Processed 2 files:", output);
            Assert.Equal("Name\r\nbob\r\n", File.ReadAllText(folder.Combine("two", "Output", "a.csv")));
        }

        [Fact]
        public void OptionsOverrideJobVariables()
        {
            using TestFolder folder = new TestFolder();
            folder.Write("other/c.csv", "Name\nval\n");
            // The Job's own value for Source points at a directory that does not exist. The run
            // can only succeed if the option overrides it.
            String variables = "{ \"Name\": \"Source\", \"Value\": " + TestFolder.Quote(folder.Combine("missing")) + " }";
            String job = folder.Write("job.datajob", folder.DirectoryJob("<%Source%>", folder.Combine("out"), variables: variables));

            // "/source" matches the Source variable and "/unknown" matches none, which gives the
            // printed "1 of 2 variables applied".
            String output = CommandLineRunner.Run(job, "/source:" + folder.Combine("other"), "/unknown:1");

            Assert.Contains("1 of 2 variables applied", output);
            Assert.Equal("Name\r\nval\r\n", File.ReadAllText(folder.Combine("out", "c.csv")));
        }

        [Fact]
        public void EmbeddedAndExternalCleanersChangeEveryFileAndAMissingOneIsReported()
        {
            using TestFolder folder = new TestFolder();
            // The cells carry stray spaces on purpose. "  ann  " and "bob " lose them through the
            // Trim cleaner, and "paris" and " rome" are also upper-cased to PARIS and ROME by the
            // external cleaner.
            folder.Write("in/a.csv", "Name,City\n  ann  ,paris\n");
            folder.Write("in/b.csv", "Name,City\nbob , rome\n");
            folder.Write("Upper.dataclean", "{ \"Name\": \"Upper\", \"CellOperators\": [ { \"$rule\": \"change_case\", \"Case\": \"Upper\", \"Columns\": [ \"City\" ] } ] }");
            // There are three references, in order: embedded Trim, the external Upper file, and an
            // external file that does not exist. The missing one is reported, the run still goes
            // ahead, and the names are listed as 'Trim, Upper'.
            String cleaners = "{ \"$rule\": \"embedded\", \"CleanerData\": { \"Name\": \"Trim\", \"CellOperators\": [ { \"$rule\": \"space_remove\", \"Mode\": \"Trim\" } ] } },"
                + " { \"$rule\": \"external\", \"FileName\": \"Upper.dataclean\" },"
                + " { \"$rule\": \"external\", \"FileName\": \"Gone.dataclean\" }";
            String job = folder.Write("job.datajob", folder.DirectoryJob(folder.Combine("in"), folder.Combine("out"), cleaners: cleaners));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("Could not fine Cleaner 'Gone.dataclean'", output);
            Assert.Contains("with Cleaners 'Trim, Upper'", output);
            Assert.Equal("Name,City\r\nann,PARIS\r\n", File.ReadAllText(folder.Combine("out", "a.csv")));
            Assert.Equal("Name,City\r\nbob,ROME\r\n", File.ReadAllText(folder.Combine("out", "b.csv")));
        }

        [Fact]
        public void LiteModeProcessesThreeFiles()
        {
            using TestFolder folder = new TestFolder();
            // Four inputs are written, one more than the Lite limit of three, so one of them must
            // be left unprocessed.
            foreach (String name in new[] { "a", "b", "c", "d" })
            {
                folder.Write("in/" + name + ".csv", "N\n1\n");
            }
            String job = folder.Write("job.datajob", folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("maximum 3 files for Lite version", output);
            Assert.Contains("Processed 3 files:", output);
            Assert.Equal(3, Directory.GetFiles(folder.Combine("out")).Length);
        }

        [Fact]
        public void TwoInputsForOneOutputAreAConflictAndNothingRuns()
        {
            using TestFolder folder = new TestFolder();
            // With the "*.*" filter both files are read. a.csv and a.txt both map to the output
            // a.csv, which is one conflict.
            folder.Write("in/a.csv", "N\n1\n");
            folder.Write("in/a.txt", "N\n2\n");
            String job = folder.Write("job.datajob", folder.DirectoryJob(folder.Combine("in"), folder.Combine("out"), fileFilter: "*.*"));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("Cannot complete the Job because there are 1 file conflicts", output);
            // On a conflict nothing is written, not even the output directory.
            Assert.False(Directory.Exists(folder.Combine("out")));
        }

        [Fact]
        public void BatchFileRunsTheSavedJobWithTheCommandLine()
        {
            using TestFolder folder = new TestFolder();
            String input = folder.Write("in/people.csv", "Name\nann\n");
            DataStream.Engine.Job.JobRules jobRules = DataStream.Engine.Job.Helper.JobCreation.FromFile(input, false);
            jobRules.SaveAs(folder.Combine("people.datajob"));

            // The batch file is placed beside the saved Job and takes the Job's name (people.bat).
            // It calls the executable in the given bin directory.
            String batch = DataStream.Engine.Job.Helper.JobBatch.MakeBatchFile(jobRules, folder.Combine("bin"), true);

            Assert.Equal(folder.Combine("people.bat"), batch);
            // The line endings are normalised before comparing. The expected text passes extra
            // batch arguments on through %* and ends with pause.
            Assert.Equal("@echo off\n\"" + folder.Combine("bin", "DataStream.Command.exe") + "\" \"" + folder.Combine("people.datajob") + "\" %*\npause\n", File.ReadAllText(batch).Replace("\r\n", "\n"));
        }

        [Fact]
        public void NewCleanerSavedToAFileRunsFromAJob()
        {
            using TestFolder folder = new TestFolder();
            folder.Write("in/a.csv", "Name\nann\n");
            DataApp.Shared.Engine.DataClean.DataCleanRules cleaner = DataApp.Shared.Engine.DataClean.DataCleanRules.CreateNew(true);
            // InitialiseNew gives the new cleaner its default name, which the run later prints as
            // 'New Cleaner'.
            DataApp.Shared.Engine.DataClean.Macro.CleanerCreation.InitialiseNew(cleaner);
            // The ChangeCase rule lists no columns, yet the output shows the Name column
            // upper-cased ("ann" becomes "ANN").
            cleaner.CellOperators.Add(new DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules.RuleOperationCell_ChangeCase { Case = DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules.TextCase.Upper });
            cleaner.SaveAs(folder.Combine("new.dataclean"));
            String job = folder.Write("job.datajob", folder.DirectoryJob(folder.Combine("in"), folder.Combine("out"), cleaners: "{ \"$rule\": \"external\", \"FileName\": \"new.dataclean\" }"));

            String output = CommandLineRunner.Run(job);

            Assert.Contains("with Cleaners 'New Cleaner'", output);
            Assert.Equal("Name\r\nANN\r\n", File.ReadAllText(folder.Combine("out", "a.csv")));
        }
    }
}
