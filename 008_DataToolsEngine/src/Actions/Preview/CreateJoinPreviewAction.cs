/*
 * Builds a virtual join view for previewing how rows of a left table match rows of a right table.
 * The caller fills CreateJoinPreviewParams, and Execute indexes the right table by a key made from
 * the mapped right columns, folded by the chosen case, whitespace, punctuation and diacritic
 * flags. It then wraps the left table in a ViewVirtualJoin that keys each left row from the mapped
 * left columns with the same key constructor. The chosen left columns become table columns and the
 * chosen right columns become lookup columns, and the view is handed back through
 * CreateJoinPreviewResult.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.Index;
using DataTools.Engine.MultiView.Columns;
using DataTools.Engine.MultiView.Tables;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using System;
using System.Collections.Generic;

namespace DataTools.Engine.Actions.Preview
{
    public class CreateJoinPreviewParams
    {
        public StageTable Left { get; set; }
        public StageTable Right { get; set; }
        public Operation.Definition.Shared.ColumnRefCollection ColumnsLeft { get; set; }
        public Operation.Definition.Shared.ColumnRefCollection ColumnsRight { get; set; }
        public Operation.Definition.Shared.ColumnMapCollection ColumnMap { get; set; }
        public bool IgnoreCase { get; set; }
        public bool IgnoreWhiteSpace { get; set; }
        public bool IgnorePunctuation { get; set; }
        public bool IgnoreDiacritics { get; set; }
    }
    public class CreateJoinPreviewResult
    {
        public ViewVirtualJoin Result { get; set; }
    }

    public class CreateJoinPreviewAction : IAsynAction<CreateJoinPreviewParams, CreateJoinPreviewResult>
    {
        public void Initialise(Monitor<CreateJoinPreviewParams, CreateJoinPreviewResult> monitor)
        {
        }

        public void Execute(Monitor<CreateJoinPreviewParams, CreateJoinPreviewResult> monitor)
        {
            ViewVirtualJoin viewJoin = null;
            monitor.SetMessageTemplate("Processing");
            
            // Only the right side's mapped column IDs form the index key here; the flags decide
            // how values are folded before hashing.
            IndexConstructorBuffer indexConstructor = new IndexConstructorBuffer(new IndexDefinition()
            {
                KeyColumnsIDs = monitor.Parameter.ColumnMap.MakeRightIDs(),
                IgnoreCase = monitor.Parameter.IgnoreCase,
                IgnoreWhiteSpace = monitor.Parameter.IgnoreWhiteSpace,
                IgnorePunctuation = monitor.Parameter.IgnorePunctuation,
                IgnoreDiacritics = monitor.Parameter.IgnoreDiacritics
            }, monitor.Parameter.Right);
            // Passing monitor.Running lets a cancelled run stop index building early; the result
            // maps each key Guid to a single right row.
            Dictionary<Guid, StageRow> buffer =
                indexConstructor.BuildIndex(() => { return monitor.Running; });
            
            // The key constructor built for the right side is reused, so left keys are folded by
            // the same rules and can match right keys.
            viewJoin = new ViewVirtualJoin(monitor.Parameter.Left, monitor.Parameter.ColumnMap.MakeLeftIDs(), indexConstructor.KeyConstructor, buffer);

            // Left column IDs not found in the left table are skipped without error, so the view
            // may have fewer columns than requested.
            foreach (Operation.Definition.Shared.ColumnRef columnRef in monitor.Parameter.ColumnsLeft)
            {
                WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn dataColumn = monitor.Parameter.Left.Columns.FindID(columnRef.ID);
                if (dataColumn != null)
                {
                    viewJoin.Columns.Add(new ColumnVirtualTable(dataColumn));
                }
            }
            // Right columns are wrapped as lookup columns; IDs missing from the right table are
            // skipped the same way.
            foreach (Operation.Definition.Shared.ColumnRef columnRef in monitor.Parameter.ColumnsRight)
            {
                WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn dataColumn = monitor.Parameter.Right.Columns.FindID(columnRef.ID);
                if (dataColumn != null)
                {
                    viewJoin.Columns.Add(new ColumnVirtualLookup(dataColumn));
                }
            }

            // The result is set only after every column has been added, so a reader never sees a
            // view with a partial column list.
            monitor.Result = new CreateJoinPreviewResult()
            {
                Result = viewJoin
            };
            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }
    }
}
