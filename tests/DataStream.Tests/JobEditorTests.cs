/*
 * Checks the move operation behind the Job editor's buttons on a list of four directory rules.
 * Each rule is named by one letter, so the list order reads as a string like "ABCD". Each MoveItem
 * swaps one rule with its neighbour, a move past the end changes nothing, and undo reverses moves
 * one step at a time.
 */
using System.Linq;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>The engine calls behind the Job editor's move buttons.</summary>
    public class JobEditorTests
    {
        /// <summary>Move Up / Move Down call MoveItem(index, -1 / 1) on the rule's list: one place, undone in place.</summary>
        [Fact]
        public void MoveUpAndDownMoveOnePlace()
        {
            JobRules jobRules = JobRules.CreateNew(true);
            // The four rules get DirectoryPath "A", "B", "C" and "D" in turn.
            RuleSource_Directory[] rules = Enumerable.Range(0, 4).Select(index => new RuleSource_Directory { DirectoryPath = "ABCD"[index].ToString() }).ToArray();
            foreach (RuleSource_Directory rule in rules)
            {
                jobRules.SourceContainers.Add(rule);
            }
            string Order() => string.Concat(jobRules.SourceContainers.Select(rule => ((RuleSource_Directory)rule).DirectoryPath));

            // The call goes through the list that holds rules[2]. Moving index 2 up turns ABCD
            // into ACBD.
            rules[2].GetContainer().MoveItem(2, -1);
            Assert.Equal("ACBD", Order());
            // From ACBD, moving index 1 down gives ABCD again, then moving index 2 down gives
            // ABDC.
            rules[2].GetContainer().MoveItem(1, 1);
            rules[2].GetContainer().MoveItem(2, 1);
            Assert.Equal("ABDC", Order());
            // Index 0 cannot move up, so the order stays ABDC.
            rules[0].GetContainer().MoveItem(0, -1);
            Assert.Equal("ABDC", Order());
            // A single undo leads back to ABCD, which reverses the last real move. This shows that
            // the move at the edge left nothing on the undo stack.
            jobRules.UndoBroker.UndoStack.Undo();
            Assert.Equal("ABCD", Order());
        }
    }
}
