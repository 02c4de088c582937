/*
 * Declares a target container contract that adds a directory path.
 */
namespace DataStream.Engine.Job.Processors.Interface
{
    //-----------------------------------------------------------------------
    public interface IContainerTargetFile : IContainerTarget
    {
        string DirectoryPath { get; }
    }
}
