using DataEdit.Engine.SummaryFrame.Constant;

namespace DataEdit.Engine.SummaryFrame.Model
{
    /// <summary>
    /// Holds the value of a column
    /// </summary>
    public class SummaryRecord
    {
        #region "Constructor"

        /// <summary>
        /// Every counter and percentage starts at zero and every aggregate starts as null, so a
        /// record that never receives a row reads as empty rather than as a zero total.
        /// </summary>
        public SummaryRecord()
        {
            // Set defaults
            Count = 0;
            // The percentage fields are held on a 0 to 100 scale, not 0 to 1. For example, 25
            // filled rows out of 200 gives FilledPer = 12.5.
            CountPer = 0.0m;
            Filled = 0;
            FilledPer = 0.0m;
            Empty = 0;
            EmptyPer = 0.0m;
            Minimum = null;
            Maximum = null;
            Average = null;
            Total = null;
        }

        #endregion

        #region "Public properties"

        /// <summary>
        /// Gets or sets the number of rows in the group
        /// </summary>
        /// <value>Number of rows in the group</value>
        public long Count { get; set; }

        /// <summary>
        /// Gets or sets the number of rows as a percentage
        /// </summary>
        /// <value>The percentage (0 to 100)</value>
        public decimal CountPer { get; set; }

        /// <summary>
        /// Gets or sets the number of rows with data
        /// </summary>
        /// <value>The number of rows with data</value>
        public long Filled { get; set; }

        /// <summary>
        /// Gets or sets the number of rows with data as a percentage
        /// </summary>
        /// <value>The percentage (0 to 100)</value>
        public decimal FilledPer { get; set; }

        /// <summary>
        /// Gets or sets the number of rows without data
        /// </summary>
        /// <value>The number of rows without data</value>
        public long Empty { get; set; }

        /// <summary>
        /// Gets or sets the number of rows without data as a percentage
        /// </summary>
        /// <value>The percentage (0 to 100)</value>
        public decimal EmptyPer { get; set; }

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
    }
}
