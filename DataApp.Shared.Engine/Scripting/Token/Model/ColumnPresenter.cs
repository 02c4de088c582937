using System;

namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    /// <summary>The column being worked on, as templates see it ("&lt;%Column.Name%&gt;", "&lt;%Column.Index%&gt;" from 1).</summary>
    public class ColumnPresenter
    {
        public Int32 Index { get; set; }

        public String Name { get; set; }
    }
}
