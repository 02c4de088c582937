/*
 * Read-only snapshot of a source delimiter rule, used while reading the input file. The shared
 * settings go to the base Delimeters, and the line-skip, header, cell-size and encoding settings
 * are copied into fields.
 */
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataTools.Engine.Operation.Executor.Shared
{
	/// <summary>
	///  Provides delimeter support
	/// </summary>
	public class DelimetersSource : Delimeters
	{
		private int _linesToSkip;
		private bool _firstRowIsHeader;
		private int _maxCellSize;

		// Standard property set
		private TextFileEncoding.EncodingSupported? _fileEncoding;

		public DelimetersSource(DelimitersRuleSource delimetersCopy)
			: base(delimetersCopy)
		{
			_linesToSkip = delimetersCopy.LinesToSkip;
			_firstRowIsHeader = delimetersCopy.FirstRowIsHeader;
			_maxCellSize = delimetersCopy.MaxCellSize;
			// Stays nullable, so a rule that sets no encoding is still seen as unset by the
			// reader.
			_fileEncoding = delimetersCopy.Encoding;
		}

		#region Public properties

		public int LinesToSkip
		{
			get { return _linesToSkip; }
		}

		public bool FirstRowIsHeader
		{
			get { return _firstRowIsHeader; }
		}

		public int MaxCellSize
		{
			get { return _maxCellSize; }
		}

		public TextFileEncoding.EncodingSupported? Encoding
		{
			get { return _fileEncoding; }
		}

		#endregion
	}
}
