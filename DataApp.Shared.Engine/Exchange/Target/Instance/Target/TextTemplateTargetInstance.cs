using System;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>
    /// How text is written from templates: Header once, Row per row, Footer once. In Row,
    /// "&lt;%Name%&gt;" is the row's value of column Name and "&lt;%RowNumber%&gt;" its number; in
    /// Footer "&lt;%RowCount%&gt;" is the number of rows.
    /// </summary>
    public class TextTemplateTargetInstance : TextTargetInstance
    {
        public String Header { get; set; } = String.Empty;

        public String Row { get; set; } = String.Empty;

        public String Footer { get; set; } = String.Empty;
    }
}
