using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using DataTools.Engine.Operation.Definition.RowSplit.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Executor.RowSplit
{
	/// <summary>
	///  When the target group is determined by distributing rows over a set
	///  of named buckets, each with a fixed size
	/// </summary>
	/// <example>
	/// Source:        Target Groups
	///
	/// 1              A
	/// 2              A
	/// 3              B
	/// 4              A
	/// 5              A
	/// 6              B
	/// </example>

	public class TargetNamer_RowRatio : ITargetNamer
	{
		private bool _spreadBuckets;
		private readonly _Bucket[] _listBuckets;
		// Work settings
		private int _currentBucket;

		#region Constructor

		public TargetNamer_RowRatio(IEnumerable<ISplitRatioBucket> enumColumns)
		{
			_listBuckets = enumColumns
					.Select(bk => new _Bucket(bk))
					.ToArray();
		}
		#endregion

		#region Public properties

		/// <summary>
		///  When set to TRUE, you'll get AAABAAAABAAAAB patterns; FALSE, AAABBAAAABBAAAA; has no effect with one bucket
		/// </summary>
		public bool Spread
		{
			get { return _spreadBuckets; }
			set { _spreadBuckets = value; }
		}
		#endregion

		#region Public methods

		/// <summary>
		///  Returns the GroupName of the select row and applies transforms
		///  to its value
		/// </summary>
		public string MakeGroupName(OperationContext operationContext, ITextRow row)
		{
			// With no buckets every row gets an empty group name.
			if (_listBuckets == null)
			{ return string.Empty; }
			if (_listBuckets.Length == 0)
			{ return string.Empty; }

			// Null means every bucket is full; the counts are reset and a new cycle starts.
			string strGroupName = NextBucketName();
			if (strGroupName == null)
			{
				ResetBuckets();
				strGroupName = NextBucketName();
			}
			else if (_spreadBuckets)
			{ _currentBucket++; }
			return strGroupName;
		}

		/// <summary>
		///  Checks if the current bucket has space for another item.
		///  When there is space in a bucket, its name is returned. Otherwise,
		///  cycle through buckets until one is reached. If none have capacity,
		///  then return null to trigger a reset.
		/// </summary>
		private string NextBucketName()
		{
			int ii = 0;
			// Each bucket is checked at most once per call, so the loop ends even when all are
			// full.
			while (ii < _listBuckets.Length)
			{
				// Loop back around?
				if (_currentBucket >= _listBuckets.Length)
				{ _currentBucket = 0; }
				// Check if this bucket has more capacity
				_Bucket bucket = _listBuckets[_currentBucket];
				if (bucket.MoveNext())
				{ return bucket.BucketName; }
				// Make sure to check each bucket
				ii++;
				_currentBucket++;
			}

			// Nothing found
			return null;
		}

		private void ResetBuckets()
		{
			// Only the counts are reset; _currentBucket keeps its place, so the next cycle
			// continues from there.
			for (int ii = 0; ii < _listBuckets.Length; ii++)
			{ _listBuckets[ii].BucketCount = 0; }
		}
		#endregion

		#region Local operation definition

		private class _Bucket : ISplitRatioBucket
		{
			internal _Bucket(ISplitRatioBucket copy)
			{
				BucketName = copy.BucketName;
				BucketSize = copy.BucketSize;
				BucketCount = 0;
			}

			public string BucketName { get; private set; }

			public int BucketSize { get; private set; }

			internal int BucketCount { get; set; }

			internal bool MoveNext()
			{
				// A bucket whose size is zero or less never accepts a row; if all are like that,
				// the row after a reset gets a null name.
				if (BucketCount < BucketSize)
				{
					BucketCount++;
					return true;
				}
				return false;
			}
		}
		#endregion
	}
}
