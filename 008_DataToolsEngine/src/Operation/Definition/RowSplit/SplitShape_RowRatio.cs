/*
 * Defines a split shape that fills each block of RowsPerBlock rows across named buckets, keeping
 * the bucket sizes summing to the block size. Changing RowsPerBlock, or any bucket size, calls
 * RecalculateSpread, which adjusts the other side so the totals match. A guard flag stops the
 * setters it calls from re-entering the calculation. CreateNamer hands the buckets and the
 * allocation choice to TargetNamer_RowRatio.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.RowSplit;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.RowSplit;

public class SplitShape_RowRatio : SplitShape_Base
{
    #region Fields

    private int _rowsPerBlock;
    private AllocationType _allocationType;
    /// <summary>
    /// Buckets owned by this shape, so each bucket finds this shape as its Parent's Parent when it
    /// rebalances.
    /// </summary>
    private readonly RatioBucketCollection _spreadBuckets;
    #endregion //Fields

    #region Constructors

    public SplitShape_RowRatio()
    {
        _rowsPerBlock = 100;
        _allocationType = AllocationType.EvenSpread;
        _spreadBuckets = new(this);
    }

    private SplitShape_RowRatio(SplitShape_RowRatio ruleCopy) : base(ruleCopy)
    {
        _rowsPerBlock = ruleCopy._rowsPerBlock;
        _allocationType = ruleCopy._allocationType;
        _spreadBuckets = new(this, ruleCopy.Buckets);
    }

    [XmlIgnore]
    public override string TypeName => "Split Output into Buckets";

    /// <summary>
    /// The total number of rows that should be in each block.
    /// </summary>
    public int RowsPerBlock
    {
        get => _rowsPerBlock;
        set
        {
            // Negative block sizes are stored as zero, which CanExecute rejects.
            value = Math.Max(0, value);
            if (this.SetAndNotifyChanging(ref _rowsPerBlock, value, nameof(RowsPerBlock), NotifyBeforeChange, NotifyAfterChange))
            {
                // Passing this rather than a bucket tells RecalculateSpread that the block size is
                // fixed and the buckets must adjust.
                RecalculateSpread(this);
            }
        }
    }

    /// <summary>
    /// Get or set the method that should be used to allocate leftover rows not having a
    /// predefined target bucket.
    /// </summary>
    public AllocationType Allocation
    {
        get => _allocationType;
        set => this.SetAndNotifyChanging(ref _allocationType, value, nameof(Allocation), NotifyBeforeChange, NotifyAfterChange);
    }

    public RatioBucketCollection Buckets => _spreadBuckets;
    #endregion //Constructors

    #region SplitShape_Base Methods

    public override bool CanExecute()
    {
        // A block needs at least one row and at least one bucket; bucket sizes are not checked
        // here.
        if (_rowsPerBlock <= 0) return false;
        if (_spreadBuckets.Count <= 0) return false;

        return true;
    }

    /// <summary>
    /// Copies the rule by calling the copy constructor
    /// </summary>
    /// <returns>A copy of the rule.</returns>
    public override object Clone()
    {
        return new SplitShape_RowRatio(this);
    }

    internal override ITargetNamer CreateNamer()
    {
        // Only EvenSpread sets Spread to true; TopDown sets it to false.
        return new TargetNamer_RowRatio(_spreadBuckets) { Spread = _allocationType == AllocationType.EvenSpread };
    }

    #endregion //SplitShape_Base Methods

    #region BubbleUp changes

    /// <summary>
    /// Set while rebalancing, because the BucketSize and RowsPerBlock setters called below would
    /// otherwise call back into this method.
    /// </summary>
    private bool _inReCalc = false;
    internal void RecalculateSpread(IOperationDefinitionElement sender)
    {
        // A shape not yet attached to a parent does no rebalancing.
        if (Parent == null) return;

        if (_inReCalc) return;
        if (_spreadBuckets.Count == 0) return;

        try
        {
            _inReCalc = true;

            var bucket = sender as RatioBucket;

            // With one bucket, bucket and block size are simply kept equal, copying from whichever
            // side changed.
            if (_spreadBuckets.Count == 1)
            {
                if (bucket == null)
                {
                    _spreadBuckets[0].BucketSize = RowsPerBlock;
                }
                else
                {
                    RowsPerBlock = _spreadBuckets[0].BucketSize;
                }
            }
            else
            {
                // When a bucket changed, it is left out and the rest absorb the difference; when
                // the block size changed, every bucket takes part.
                var changedBuckets = _spreadBuckets.Where(buk => buk != bucket).ToList();
                var total = _spreadBuckets.TotalSize();

                // Example: RowsPerBlock set to 100 with three buckets of 10 gives left = 100 - 30
                // = 70.
                var left = _rowsPerBlock - total;

                var last = changedBuckets.Count - 1;
                // Integer division: 70 / 3 gives 23, and the remainder is handled by the first
                // bucket.
                var spokeOut = left / changedBuckets.Count;

                // Walks from the last adjustable bucket down to index 1: the buckets at index 2
                // and 1 each become 33, and left drops to 24.
                while (last > 0)
                {
                    var toChange = changedBuckets[last];
                    toChange.BucketSize += spokeOut;
                    left -= spokeOut;
                    last--;
                }

                var toGo = changedBuckets[0];
                // The first adjustable bucket takes what is left, here 10 + 24 = 34, so the sizes
                // sum to 100. When a bucket drives the change, a negative left shrinks the others
                // instead: sizes 34, 43, 33 against 100 move the last bucket to 28 and the first
                // to 29.
                toGo.BucketSize += left;
                total = _spreadBuckets.TotalSize();

                // Sizes clamp at zero, so a large shrink can leave the sum off the block size.
                if (total != _rowsPerBlock)
                {
                    if (bucket == null)
                    {
                        // Sums every bucket except the first, so the first can be sized to close
                        // the gap exactly, as far as the zero clamp allows.
                        var sum = _spreadBuckets
                            .Select((item, index) => (item, index))
                            .Where(pair => pair.index > 0)
                            .Sum(pair => pair.item.BucketSize);
                        _spreadBuckets[0].BucketSize = _rowsPerBlock - sum;
                    }
                    else
                    {
                        // When a bucket drove the change and the others cannot absorb it, the
                        // block size is set to the new total.
                        RowsPerBlock = total;
                    }
                }
            }
        }
        finally
        {
            _inReCalc = false;
        }
    }

    #endregion //BubbleUp changes

    #region Enumerations

    public enum AllocationType
    {
        EvenSpread,
        TopDown
    }
    #endregion //Enumerations
}
