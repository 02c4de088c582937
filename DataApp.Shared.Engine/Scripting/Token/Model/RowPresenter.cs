using System;

namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    /// <summary>The row being worked on, as templates see it ("&lt;%Row.Index%&gt;").</summary>
    public class RowPresenter
    {
        public Int32 Index { get; set; }
    }
}
