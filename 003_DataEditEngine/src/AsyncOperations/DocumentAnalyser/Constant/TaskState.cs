/*
 * Lifecycle stages of an analysis task, from queued to finished or failed.
 */
namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Constant
{
    public enum TaskState
    {
        Queued,
        Executing,
        Complete,
        Abandoned,
        Error
    }
}
