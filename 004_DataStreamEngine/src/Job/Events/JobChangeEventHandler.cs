/*
 * Signature of JobRules.JobChanged; the sender is the Job that changed.
 */
namespace DataStream.Engine.Job.Events
{
    public delegate void JobChangeEventHandler(JobRules sender, JobChangeEventArgs args);
}
