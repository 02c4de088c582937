using System;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Model
{
    /// <summary>A table an SQL table profile reads.</summary>
    public class TableMarker : JobRuleItem
    {
        /// <summary>How a table name is matched.</summary>
        public enum NameCompareType
        {
            Exact,
            StartsWith,
            Contains
        }

        private String _tableName;

        public String TableName
        {
            get => _tableName;
            set => SetProperty(ref _tableName, value);
        }
    }
}
