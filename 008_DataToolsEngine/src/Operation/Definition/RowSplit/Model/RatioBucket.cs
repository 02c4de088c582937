/*
 * Defines one named bucket with a row size for the ratio split shape. When its size actually
 * changes, it asks the SplitShape_RowRatio two levels up (this bucket's Parent is the bucket
 * collection, whose Parent is the shape) to rebalance the other buckets against RowsPerBlock. A
 * bucket is executable only with a non-empty name and a size above zero.
 */
using System;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Definition.RowSplit.Interface;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.RowSplit.Model;

public class RatioBucket : OperationElement_Base, ISplitRatioBucket
{
    #region Constructors

    public RatioBucket() { }
    internal RatioBucket(IOperationDefinitionElement ruleElement) : base(ruleElement) { }
    /// <summary>
    /// Copies the fields directly, so building a copy raises no notifications and triggers no
    /// rebalancing.
    /// </summary>
    internal RatioBucket(IOperationDefinitionElement ruleElement, RatioBucket ruleCopy) : base(ruleElement)
    {
        _bucketName = ruleCopy.BucketName;
        _bucketSize = ruleCopy.BucketSize;
    }
    #endregion //Constructors

    #region Fields

    private string _bucketName = "New Bucket";
    private int _bucketSize = 10;
    #endregion //Fields

    #region Properties

    public string BucketName
    {
        get => _bucketName;
        set => UpdateBucketName(value);
    }

    public int BucketSize
    {
        get => _bucketSize;
        set
        {
            // Negative sizes are stored as zero.
            value = Math.Max(0, value);
            if (this.SetAndNotifyChanging(ref _bucketSize, value, nameof(BucketSize), NotifyBeforeChange, NotifyAfterChange))
            {
                // Rebalancing happens only after a real change, so setting a bucket to its current
                // size changes nothing else.
                RecalculateSpread();
            }
        }
    }
    #endregion //Properties

    #region OperationElement_Base Overrides

    public override bool CanExecute()
    {
        if (string.IsNullOrEmpty(_bucketName)) return false;
        if (_bucketSize <= 0) return false;

        return true;
    }

    public override object Clone()
    {
        // The copy keeps the same Parent as the source.
        return new RatioBucket(Parent!, this);
    }
    #endregion //OperationElement_Base Overrides

    #region Private Methods

    private void RecalculateSpread()
    {
        // If the bucket is not attached under a ratio shape, the size change stands alone.
        if (Parent?.Parent is SplitShape_RowRatio ratio)
        {
            ratio.RecalculateSpread(this);
        }
    }

    private void UpdateBucketName(string value)
    {
        value = CleanName(value);
        this.SetAndNotifyChanging(ref _bucketName, value, nameof(BucketName), NotifyBeforeChange, NotifyAfterChange);
    }

    private string CleanName(string value)
    {
        // A null name is stored as an empty string, which CanExecute rejects.
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        return value;
    }
    #endregion //Private Methods
}
