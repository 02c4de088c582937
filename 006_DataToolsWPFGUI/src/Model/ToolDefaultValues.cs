/*
 * Holds default text-output settings: encoding, cell and line separators, whether to append an
 * extra line, and a maximum cell size. Properties are publicly readable but settable only inside
 * this assembly, so other callers get a read-only view.
 */
using System;
using System.Text;

using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Extensions;

namespace DataTools.WPFGUI.Model
{
  public class ToolDefaultValues
  {
    private TextFileEncoding.EncodingSupported _encoding;
    private LineBreak.Format _cellSeparator;
    private LineBreak.Format _lineSeparator;
    private Boolean _appendExtraLine;
    private Int32 _maxCellSize;

    public TextFileEncoding.EncodingSupported Encoding { get => _encoding; internal set => _encoding = value; }
    public LineBreak.Format CellSeparator { get => _cellSeparator; internal set => _cellSeparator = value; }
    public LineBreak.Format LineSeparator { get => _lineSeparator; internal set => _lineSeparator = value; }
    public Boolean AppendExtraLine { get => _appendExtraLine; internal set => _appendExtraLine = value; }
    public Int32 MaxCellSize { get => _maxCellSize; internal set => _maxCellSize = value; }
  }
}
