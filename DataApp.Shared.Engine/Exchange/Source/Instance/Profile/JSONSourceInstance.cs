using System;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>How JSON is read: the array at RecordPath ("a.b"; none: the root array, or the first array of the root object) holds the records.</summary>
    public class JSONSourceInstance : TextSourceInstance
    {
        public String RecordPath { get; set; }
    }
}
