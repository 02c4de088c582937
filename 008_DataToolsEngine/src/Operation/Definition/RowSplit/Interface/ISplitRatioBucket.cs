/*
 * Names a bucket and gives its size for splitting rows by ratio.
 */
namespace DataTools.Engine.Operation.Definition.RowSplit.Interface
{
    public interface ISplitRatioBucket
    {
        string BucketName { get; }
        int BucketSize { get; }
    }
}
