using DataApp.Shared.Engine.ExchangeEdit.Helper;
using System.IO;
using System.Net;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Helper;

/// <summary>
/// Class that takes a collection of commands and writes them as a HTML document.
/// </summary>
public class CommandHTMLCompiler
{
    #region Privates
    private TextWriter _textStorage;
    /// <summary>
    /// Counts data rows only, not the header, so the first command row gets class "RO".
    /// </summary>
    private int _rowNumber;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor 
    /// </summary>
    /// <param name="textWriter">Where the HTML documents gets written to</param>
    public CommandHTMLCompiler(TextWriter textWriter)
    {
        _textStorage = textWriter;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Backend text storage
    /// </summary>
    public TextWriter Storage => _textStorage;
    #endregion

    #region Methods
    /// <summary>
    /// Open the storage container for writes.
    /// </summary>
    public void Open()
    {
        // Columns are numbered 0 to 2 and must match the order written in WriteCommand.
        var column = 0;
        _rowNumber = 0;

        // Open must run first. It resets the row counter and writes the table header that
        // WriteCommand rows follow.
        _textStorage.WriteLine(HTMLElements.GetPageOpen());
        _textStorage.WriteLine(HTMLElements.GetPageStyle("Calibri", 11, true));
        _textStorage.WriteLine("<table>");

        ColumnsOpen();
        ColumnOutput(column++, "Name", WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment.Left);
        ColumnOutput(column++, "Description", WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment.Left);
        ColumnOutput(column++, "Shortcut(s)", WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment.Centre);
        ColumnsClose();
    }
    /// <summary>
    /// Write a single command out.
    /// </summary>
    public void WriteCommand(RoutedCommand command)
    {
        // After Close, the writer is null and further writes are ignored.
        if (_textStorage is null)
            return;

        var column = 0;

        RowOpen();
        CellOutput(column++, command.Name, false);
        CellOutput(column++, WelmeLio.Core.WPFGUI.Command.Helper.CommandHelper.GetHelpText(command), true);
        // Only KeyGesture entries are written; other gesture types are skipped.
        CellGestureOutput(column++, command.InputGestures);
        RowClose();
    }
    /// <summary>
    /// Close the backend storage.
    /// </summary>
    public void Close()
    {
        // Makes Close repeatable: a second call does nothing.
        if (_textStorage is null)
            return;

        _textStorage.WriteLine("</table>");
        _textStorage.WriteLine(HTMLElements.GetPageClose());
        _textStorage.Flush();
        // The writer is flushed but not disposed; the caller still owns it.
        _textStorage = null;
    }
    /// <summary>
    /// Open the container of columns.
    /// </summary>
    private void ColumnsOpen()
    {
        _textStorage.WriteLine("<tr>");
    }
    /// <summary>
    /// Output a column header
    /// </summary>
    private void ColumnOutput(int intColumn, string colSource, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment alignment)
    {
        _textStorage.Write("<th");
        _textStorage.Write(" ");
        _textStorage.Write(HTMLElements.Format_Alignment(alignment, false));
        _textStorage.Write(">");
        WebUtility.HtmlEncode(colSource, _textStorage);
        _textStorage.WriteLine("</th>");
    }
    /// <summary>
    /// Close the row container.
    /// </summary>
    private void ColumnsClose()
    {
        _textStorage.WriteLine("</tr>");
    }
    /// <summary>
    /// Open the row container.
    /// </summary>
    private void RowOpen()
    {
        _textStorage.Write("<tr");
        _textStorage.Write(" class=\"");
        // Rows alternate: row 0 gets "RO", row 1 gets "RE", row 2 gets "RO", and so on.
        _textStorage.Write((_rowNumber % 2 == 0) ? "RO" : "RE");
        _textStorage.Write("\"");
        _textStorage.WriteLine(">");
        _rowNumber++;
    }
    /// <summary>
    /// Output a cell.
    /// </summary>
    private void CellOutput(int intColumn, string strData, bool wrap)
    {
        const WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment alignment = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment.Left;

        // A null value becomes empty so the cell is still written.
        strData = string.IsNullOrEmpty(strData) ? string.Empty : strData;

        strData = WebUtility.HtmlEncode(strData);

        _textStorage.Write("<td");
        _textStorage.Write(" ");
        _textStorage.Write(HTMLElements.Format_Alignment(alignment, wrap));
        _textStorage.Write(">");
        _textStorage.Write(strData);
        _textStorage.WriteLine("</td>");
    }
    /// <summary>
    /// Output the gestures cell.
    /// </summary>
    private void CellGestureOutput(int intColumn, InputGestureCollection inputGestures)
    {
        var startGestures = 0;
        const WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment alignment = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.HAlignment.Centre;

        _textStorage.Write("<td");
        _textStorage.Write(" ");
        _textStorage.Write(HTMLElements.Format_Alignment(alignment, false));
        _textStorage.Write(">");

        foreach (InputGesture gestureCurrent in inputGestures)
        {
            // Check on gesture type.
            if (gestureCurrent is not KeyGesture gestureKey)
                continue;

            // Separates gestures with a line break, but never before the first written key
            // gesture.
            if (startGestures > 0)
            {
                _textStorage.Write("<br/>");
            }

            // Write gesture
            var strText = WebUtility.HtmlEncode(gestureKey.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture));
            _textStorage.Write(strText);
            startGestures++;
        }
        _textStorage.WriteLine("</td>");
    }
    /// <summary>
    /// Close the row container.
    /// </summary>
    private void RowClose()
    {
        _textStorage.WriteLine("</tr>");
    }
    #endregion
}
