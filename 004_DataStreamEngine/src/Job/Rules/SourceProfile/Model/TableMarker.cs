using System;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Model
{
    /// <summary>A table an SQL table profile reads.</summary>
    public class TableMarker : JobRuleItem
    {
        private String _tableName;

        public String TableName
        {
            get => _tableName;
            set => SetProperty(ref _tableName, value);
        }
    }
}
