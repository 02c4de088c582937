using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Process
{
    /// <summary>A clean task that ran to its end.</summary>
    public class ResultDataClean : ResultBase
    {
        public override bool Successful => true;
    }
}
