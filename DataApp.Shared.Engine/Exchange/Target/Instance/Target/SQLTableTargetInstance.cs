using System;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How rows are written to a database table (made with a text column per field when missing).</summary>
    public class SQLTableTargetInstance : ITargetInstanceDescriptor
    {
        public Guid? ProfileID { get; set; }

        /// <summary>Empties the table before writing.</summary>
        public Boolean ClearTable { get; set; }
    }
}
