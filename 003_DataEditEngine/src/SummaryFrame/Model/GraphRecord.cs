using System;

namespace DataEdit.Engine.SummaryFrame.Model
{
    /// <summary>
    /// Holds the value of a column
    /// </summary>
    public class GraphRecord
    {
        #region "Private fields"

        private readonly IComparable _value;

        #endregion

        #region "Constructor"

        /// <summary>
        /// The value is fixed at construction and becomes the group's identity. Counts start at
        /// zero and the aggregates start as null so that the first value seen in the group can seed
        /// them.
        /// </summary>
        public GraphRecord(IComparable value)
        {
            _value = value;

            // Set defaults
            Count = 0;
            // Filled and Empty are tallied apart from Count, so Filled plus Empty is expected to
            // equal Count once every row has been added.
            Filled = 0;
            Empty = 0;
            Minimum = null;
            Maximum = null;
            Average = null;
            Total = null;
        }

        #endregion

        #region "Public properties"

        /// <summary>
        /// Gets the value of the data column
        /// </summary>
        /// <value>The value of the data column</value>
        public IComparable Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets or sets the label of the data column value
        /// </summary>
        /// <value>The label of the data column value</value>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the number of rows in the group
        /// </summary>
        /// <value>Number of rows in the group</value>
        public long Count { get; set; }

        /// <summary>
        /// Gets or sets the number of rows with data
        /// </summary>
        /// <value>The number of rows with data</value>
        public long Filled { get; set; }

        /// <summary>
        /// Gets or sets the number of rows without data
        /// </summary>
        /// <value>The number of rows without data</value>
        public long Empty { get; set; }

        /// <summary>
        /// Gets or sets the minimum value in the group
        /// </summary>
        /// <value>The minimum value in the group</value>
        public object Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum value in the group
        /// </summary>
        /// <value>The maximum value in the group</value>
        public object Maximum { get; set; }

        /// <summary>
        /// Gets or sets the average with the group
        /// </summary>
        /// <value>The average within the group</value>
        public object Average { get; set; }

        /// <summary>
        /// Gets or sets the total within teh group
        /// </summary>
        /// <value>The total of values contained within the group</value>
        public object Total { get; set; }

        #endregion

        #region "Public methods"

        /// <summary>
        /// A group counts as having data only when at least one row in it was filled; a group made
        /// up entirely of empty rows returns false even when Count is above zero.
        /// </summary>
        internal bool HasData()
        {
            return Filled > 0;
        }

        #endregion
    }
}
