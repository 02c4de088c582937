/*
 * Read-only snapshot of an output delimiter rule, used while writing the output file. The
 * constructor passes the rule to the base Delimeters for the shared settings, then copies the
 * quoting, skipped-line and encoding choices into private fields.
 */
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataTools.Engine.Operation.Executor.Shared
{
	///
	/// Delimiter settings used when writing an output text file
	///

	public class DelimetersOutput : Delimeters
	{
		// Delimeters standards

		private CSVQuoteMode _alwaysSurroundField;
		private bool _keepSkippedLines;
		private bool _useSourceEncoding;
		private TextFileEncoding.EncodingSupported _fileEncoding;
		private string _encodingSpecific;

		///
		/// Constructor copying the settings of an output delimiter rule
		///

		internal DelimetersOutput(DelimitersRuleOutput delimetersCopy)
			: base(delimetersCopy)
		{
			// Delimeters standards

			_alwaysSurroundField = delimetersCopy.AlwaysSurroundField;
			// Values are copied at construction, so later edits to the rule do not reach an
			// existing snapshot. A new instance must be built to pick them up.
			_keepSkippedLines = delimetersCopy.KeepSkippedLines;
			_useSourceEncoding = delimetersCopy.UseSourceEncoding;
			_fileEncoding = delimetersCopy.Encoding;
			_encodingSpecific = delimetersCopy.EncodingSpecific;
		}

		#region Public properties

		// Delimeter standards

		public CSVQuoteMode AlwaysSurroundField
		{
			get { return _alwaysSurroundField; }
		}
		public bool KeepSkippedLines
		{
			get { return _keepSkippedLines; }
		}
		public bool UseSourceEncoding
		{
			get { return _useSourceEncoding; }
		}
		/// <summary>
		/// Both the encoding and UseSourceEncoding are kept as given, and this class does not
		/// decide between them.
		/// </summary>
		public TextFileEncoding.EncodingSupported Encoding
		{
			get { return _fileEncoding; }
		}
		public string EncodingSpecific
		{
			get { return _encodingSpecific; }
		}

		#endregion
	}
}
