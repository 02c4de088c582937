using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using Xunit;

namespace DataTools.Tests
{
    /// <summary>
    /// Issue 20: the split by column value names its files by the part of the value chosen; AsIs
    /// (the first commit's name) is the whole value.
    /// </summary>
    public class SplitRowTests
    {
        [Theory]
        [InlineData(GroupTextPart.AsIs, "Paris,Parma,Rome")]
        [InlineData(GroupTextPart.FromStart, "Par,Rom")]
        [InlineData(GroupTextPart.FromEnd, "is,ma,me")]
        public void ByColumnValue_NamesFilesByThePartChosen(GroupTextPart part, string names)
        {
            using var runner = new OperationRunner();
            string source = runner.Write("rows.csv", "n,city", "1,Paris", "2,Rome", "3,Parma");
            var shape = new SplitShape_ColumnValue();
            var definition = Definition(runner, source, shape);
            var column = runner.LoadTable(definition.DelimitersSourceSource, source).Columns.First(c => c.Name == "city");
            shape.ColumnValues.Add(new ColumnValue { Column = column, FieldPart = part, FieldLength = part == GroupTextPart.FromEnd ? 2 : 3 });

            Assert.Equal(ActionState.Status.Succeeded, runner.Run(definition).Status);
            Assert.Equal(names.Split(','), Directory.GetFiles(runner.Folder, "part_*.csv").Select(file => Path.GetFileNameWithoutExtension(file).Substring(5)).OrderBy(name => name));
        }

        /// <summary>A split of the source's rows into part_*.csv files, every column output.</summary>
        internal static OperationDefinition_SplitRow Definition(OperationRunner runner, string source, SplitShape_Base shape)
        {
            var definition = new OperationDefinition_SplitRow
            {
                FileNameSource = source,
                FileNameOutput = Path.Combine(runner.Folder, "part.csv"),
                SplitShape = shape,
            };
            foreach (var column in runner.LoadTable(definition.DelimitersSourceSource, source).Columns)
            {
                definition.ColumnsOutput.Add(new ColumnRef(column));
            }
            return definition;
        }
    }
}
