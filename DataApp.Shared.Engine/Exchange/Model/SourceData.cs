using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Model
{
    /// <summary>
    /// One record as a source reads it: its cells in schema order, and what it was read from
    /// (e.g. the line), when the source keeps that.
    /// </summary>
    public class SourceData
    {
        public IList<String> Cells { get; set; } = new List<String>();

        public Object Source { get; set; }
    }
}
