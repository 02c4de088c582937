namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared
{
    /// <summary>The outcome a task completes its monitor with.</summary>
    public abstract class ResultBase
    {
        public abstract bool Successful { get; }
    }
}
