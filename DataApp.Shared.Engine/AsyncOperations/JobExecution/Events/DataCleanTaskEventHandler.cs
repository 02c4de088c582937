/*
 * Signature of JobExecuteManager's TaskStarting and TaskComplete events.
 */
namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Events
{
    public delegate void DataCleanTaskEventHandler(JobExecuteManager sender, DataCleanTaskEventEventArgs args);
}
