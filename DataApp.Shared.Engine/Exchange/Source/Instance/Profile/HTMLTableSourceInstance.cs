using System;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>How an HTML page is read: its table number TableIndex (from 0) gives the records.</summary>
    public class HTMLTableSourceInstance : TextSourceInstance
    {
        public Int32 TableIndex { get; set; }
    }
}
