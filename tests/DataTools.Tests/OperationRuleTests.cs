/*
 * Checks the conditions operation definitions require before a run, and what a failed run leaves
 * behind. The tests use OperationRunner: Write joins lines with "\r\n", LoadTable loads a file's
 * first 100 rows so its columns can be referenced, and Column picks a ColumnRef by column name.
 * Most tests flip one condition at a time and read CanExecute or IsExecutable after each change.
 * The merge-column test deletes an input after validation and runs the definition through Execute,
 * which skips CanExecute, so the run itself meets the failure. The ratio-bucket test traces how
 * bucket sizes are rebalanced.
 */
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using Xunit;

namespace DataTools.Tests
{
    /// <summary>
    /// The checks the definitions make before a run, and what a run does when it fails.
    /// </summary>
    public class OperationRuleTests
    {
        [Fact]
        public void Definitions_RefuseToOverwriteTheirSourcesOrRunHalfSet()
        {
            using var runner = new OperationRunner();
            string source = runner.Write("data.csv", "id,name", "1,Anne");
            string other = runner.Write("other.csv", "code", "1");
            // A fresh definition's source delimiters are used only to parse the files; the loaded
            // tables supply the column references the definitions below need.
            var table = runner.LoadTable(new OperationDefinition_DeduplicateRow().DelimitersSourceSource, source);
            var tableOther = runner.LoadTable(new OperationDefinition_DeduplicateRow().DelimitersSourceSource, other);

            // The output path differs from the source only in letter case, yet CanExecute refuses
            // it, so the check treats the two paths as the same file.
            var deduplicate = new OperationDefinition_DeduplicateRow { FileNameSource = source, FileNameOutput = source.ToUpperInvariant() };
            deduplicate.ColumnsKey.Add(OperationRunner.Column(table, "id"));
            deduplicate.ColumnsOutput.Add(OperationRunner.Column(table, "id"));
            Assert.False(deduplicate.CanExecute());
            deduplicate.FileNameOutput = Path.Combine(runner.Folder, "out.csv");
            Assert.True(deduplicate.CanExecute());
            // With a nonexistent source file the definition is refused even though its output and
            // columns are otherwise valid.
            deduplicate.FileNameSource = Path.Combine(runner.Folder, "missing.csv");
            Assert.False(deduplicate.CanExecute());

            var merge = new OperationDefinition_MergeColumn { FileNameLeft = source, FileNameRight = other, FileNameOutput = Path.Combine(runner.Folder, "out.csv") };
            merge.ColumnsLeft.Add(OperationRunner.Column(table, "name"));
            merge.ColumnsRight.Add(OperationRunner.Column(tableOther, "code"));
            // A column map with only its left side set leaves the merge incomplete until its right
            // side is set.
            merge.ColumnMap.Add(new ColumnMap { ColumnLeft = OperationRunner.Column(table, "id") });
            Assert.False(merge.CanExecute());
            merge.ColumnMap[0].ColumnRight = OperationRunner.Column(tableOther, "code");
            Assert.True(merge.CanExecute());

            // The output is one of the files being merged, so the definition is refused.
            var mergeRows = new OperationDefinition_MergeRow { FileNameOutput = other };
            mergeRows.FileList.Add(new FileReference(source));
            mergeRows.FileList.Add(new FileReference(other));
            Assert.False(mergeRows.CanExecute());

            var split = new OperationDefinition_SplitRow { FileNameSource = source, FileNameOutput = Path.Combine(runner.Folder, "out.csv") };
            split.ColumnsOutput.Add(OperationRunner.Column(table, "id"));
            // A split needs a shape: none fails, a ratio shape with no buckets added still fails,
            // and a row-count shape passes.
            Assert.False(split.CanExecute());
            split.SplitShape = new SplitShape_RowRatio();
            Assert.False(split.CanExecute());
            split.SplitShape = new SplitShape_RowCount();
            Assert.True(split.CanExecute());
        }

        /// <summary>
        /// IsExecutable is read as a property after each change, without calling CanExecute.
        /// </summary>
        [Fact]
        public void Executable_FollowsChangesOfTheDefinitionsParts()
        {
            using var runner = new OperationRunner();
            string source = runner.Write("data.csv", "id,name", "1,Anne");
            var table = runner.LoadTable(new OperationDefinition_DeduplicateRow().DelimitersSourceSource, source);
            var definition = new OperationDefinition_DeduplicateRow { FileNameSource = source, FileNameOutput = Path.Combine(runner.Folder, "out.csv") };
            definition.ColumnsKey.Add(OperationRunner.Column(table, "id"));
            definition.ColumnsOutput.Add(OperationRunner.Column(table, "name"));
            // Key and output columns are both set from the loaded table, so the definition starts
            // out executable.
            Assert.True(definition.IsExecutable);

            // A new source file clears the chosen columns.
            definition.FileNameSource = Path.Combine(runner.Folder, "other.csv");
            Assert.Empty(definition.ColumnsKey);
            Assert.False(definition.IsExecutable);
        }

        [Fact]
        public void Executable_FollowsFilesAddedAndRemoved()
        {
            using var runner = new OperationRunner();
            var definition = new OperationDefinition_MergeRow { FileNameOutput = Path.Combine(runner.Folder, "all.csv") };
            // With no input files the merge is not executable, and a single file is enough to make
            // it executable.
            Assert.False(definition.IsExecutable);

            definition.FileList.Add(new FileReference(runner.Write("data.csv", "id", "1")));
            Assert.True(definition.IsExecutable);
            // Removing the only file turns IsExecutable back to false, so the property follows
            // changes to the list.
            definition.FileList.RemoveAt(0);
            Assert.False(definition.IsExecutable);
        }

        [Fact]
        public void SourceDelimiters_ComeFromTheDataProfileUnlessProfilesAreOff()
        {
            using var runner = new OperationRunner();
            string source = runner.Write("data.csv", "id;name", "1;Anne");
            var delimiters = new OperationDefinition_DeduplicateRow().DelimitersSourceSource;
            // Auto-detection is off, so only the explicit ";" separator or a profile can decide
            // the split.
            delimiters.AutoDetectEnabled = false;
            delimiters.FieldSeparate = ";";

            // The csv profile separates by commas.
            Assert.Single(runner.LoadTable(delimiters, source).Columns);

            // With profiles off, the ";" separator applies and the header splits into two columns.
            delimiters.ProfilesEnabled = false;
            Assert.Equal(new[] { "id", "name" }, runner.LoadTable(delimiters, source).Columns.Select(column => column.Name));
        }

        [Fact]
        public void MergeColumn_WithMissingRightFile_FailsAndLeavesNoOutput()
        {
            using var runner = new OperationRunner();
            string left = runner.Write("left.csv", "id,name", "1,Anne");
            string right = runner.Write("right.csv", "code,amount", "1,10");
            string output = Path.Combine(runner.Folder, "joined.csv");
            var definition = new OperationDefinition_MergeColumn { FileNameLeft = left, FileNameRight = right, FileNameOutput = output };
            // Each side is parsed with its own delimiters, taken from the definition itself.
            var tableLeft = runner.LoadTable(definition.DelimitersSourceLeft, left);
            var tableRight = runner.LoadTable(definition.DelimitersSourceRight, right);
            definition.ColumnMap.Add(new ColumnMap { ColumnLeft = OperationRunner.Column(tableLeft, "id"), ColumnRight = OperationRunner.Column(tableRight, "code") });
            definition.ColumnsLeft.Add(OperationRunner.Column(tableLeft, "name"));
            definition.ColumnsRight.Add(OperationRunner.Column(tableRight, "amount"));
            // The definition is valid when checked; the right file is deleted only afterwards, so
            // the run meets the missing file.
            Assert.True(definition.CanExecute());
            File.Delete(right);

            // Execute skips CanExecute, so the run goes ahead and fails inside the task.
            var tracker = runner.Execute(definition);

            // The tracker reads Failed with a ResultError, no joined file is written, and the
            // working directory that CreateContext made is left empty.
            Assert.Equal(ActionState.Status.Failed, tracker.Status);
            Assert.IsType<ResultError>(tracker.Result);
            Assert.False(File.Exists(output));
            Assert.Empty(Directory.EnumerateFileSystemEntries(Path.Combine(runner.Folder, "Working")));
        }

        [Fact]
        public void RatioBuckets_KeepTheirSumAtRowsPerBlock()
        {
            var shape = new SplitShape_RowRatio();
            // The three buckets start out summing to 100.
            shape.Buckets.Add(new RatioBucket { BucketName = "a", BucketSize = 50 });
            shape.Buckets.Add(new RatioBucket { BucketName = "b", BucketSize = 30 });
            shape.Buckets.Add(new RatioBucket { BucketName = "c", BucketSize = 20 });
            var definition = new OperationDefinition_SplitRow { SplitShape = shape };

            // Raising b from 30 to 50 adds 20, and the other two buckets give it back, 10 each
            // here, so a goes from 50 to 40 and c from 20 to 10, keeping the sum at 100.
            shape.Buckets[1].BucketSize = 50;
            Assert.Equal(new[] { 40, 50, 10 }, shape.Buckets.Select(bucket => bucket.BucketSize));

            // Raising the block to 130 adds 30, spread as 10 to each bucket: 40+50+10 becomes
            // 50+60+20.
            shape.RowsPerBlock = 130;
            Assert.Equal(new[] { 50, 60, 20 }, shape.Buckets.Select(bucket => bucket.BucketSize));
        }
    }
}
