/*
 * Runs one cleaning pass by joining a DataCleanExecutor and a DataStage through one shared
 * ProcessorContext. Initialise loads the source schema and runs the column-name actions and then
 * the column actions. ProcessRow is then called once for each row to stage it and run the row and
 * cell actions. Finalise ends the pass on the executor.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.DataCleanContext.Specific;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;


namespace DataEdit.Engine.DataCleanContext
{
    public class DataBroker
    {
        private readonly DataCleanExecutor _processorExecutor;
        private readonly DataStage _dataStage;
        private readonly ProcessorContext _processorContext;


        public StageColumns SourceColumns
        {
            get { return _dataStage.SourceColumns; }
        }

        public DataStage Stage
        {
            get { return _dataStage; }
        }

        public ChangeMonitorCount? Monitor
        {
            get { return _processorContext.Monitor as ChangeMonitorCount; }
            set { _processorContext.Monitor = value; }
        }

        public DataBroker(DataCleanExecutor? processorExecutor)
        {
            // A null argument gets a new executor, so the context always has one to call.
            _processorExecutor = processorExecutor ?? new DataCleanExecutor();
            _dataStage = new DataStage();
            _processorContext = new ProcessorContext(_processorExecutor, _dataStage);
        }

        public void Initialise(StageColumns sourceSchema)
        {
            _dataStage.UpdateSourceColumns(sourceSchema);
            _processorExecutor.Initialise(_processorContext);
            _processorExecutor.ExecuteColumnNameActions(_processorContext);
            // Runs after the name actions and receives the stage's ColumnMap as it stands after
            // the earlier steps.
            _processorExecutor.ExecuteColumnActions(_processorContext, sourceSchema, _dataStage.ColumnMap);
        }

        public void ProcessRow(SourceData rowDataSource)
        {
            _dataStage.SetSourceRow(rowDataSource);
            // Selectors are reset once per row, before any row action runs.
            _processorExecutor.ResetRowSelectors();
            _processorExecutor.ExecuteRowActions(_processorContext);
            _processorExecutor.ExecuteCellActions(_processorContext);
            // The context's row counter moves on only after every action for this row has run.
            _processorContext.IncrementRow();
        }

        public void Finalise(bool bSuccessful)
        {
            _processorExecutor.Finalize(_processorContext);
        }
    }
}
