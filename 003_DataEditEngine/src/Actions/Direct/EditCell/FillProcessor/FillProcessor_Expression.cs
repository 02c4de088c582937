using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Expression.Extended;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DataEdit.Engine.Actions.Direct.EditCell.FillProcessor
{
	/// <summary>
	/// Class to use a expression to derive a value
	/// </summary>
	public class FillProcessor_Expression : IFillProcessor
	{
		#region Fields
		private readonly string _expressionText;
		private readonly TextType _textTypeFallback;
		private readonly CultureInfo _cultureInfo;
		private ExtendedExpression _expression;
		private Dictionary<string, Column> _nameCache;
		private View _viewSource;
		private Column _columnSource;
		private Row _rowSource;
		private readonly ColumnNameParser _nameParser = new ColumnNameParser();
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="expressionText">Expression text</param>
		public FillProcessor_Expression(string expressionText, CultureInfo cultureInfo)
		{
			_expressionText = expressionText;
			// Without a culture, values are parsed with the current culture of the calling thread.
			_cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Constructor providing fallback type for parameters
		/// </summary>
		/// <param name="expressionText">Expression text</param>
		/// <param name="textTypeFallback">Fallback column text type</param>
		public FillProcessor_Expression(string expressionText, TextType textTypeFallback, CultureInfo cultureInfo)
		{
			_expressionText = expressionText;
			_textTypeFallback = textTypeFallback;
			_cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
		}
		#region Properties
		/// <summary>
		/// Get the expression text
		/// </summary>
		public string ExpressionText => _expressionText;

		/// <summary>
		/// Get the text type to fall back on
		/// </summary>
		public TextType FallbackType => _textTypeFallback;
		#endregion

		#region IFillProcessor Implementation
		/// <summary>
		/// Initialise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Initialise(View viewOperate, int intStartRow, int intEndRow)
		{
			try
			{
				// The expression is parsed again on every Initialise, so one processor can be
				// reused for several fills.
				_expression = new ExtendedExpression(_expressionText);

				// If the expression has parse errors, _expression is set to null, and every
				// ProcessRow then returns null instead of throwing.
				if (_expression.HasErrors() == true)
					Finalise(viewOperate);
				else
				{
					_expression.EvaluateParameter += _expression_EvaluateParameter;
					_nameCache = new Dictionary<string, Column>();
					_viewSource = viewOperate;
					// Only ProcessRow sets the row and column, because parameter lookups read them
					// while the expression is being evaluated.
					_rowSource = null;
				}
			}
			catch
			{
				Finalise(viewOperate);
			}
		}

		/// <summary>
		/// Process a row
		/// </summary>
		/// <param name="viewOperate">View</param>
		/// <param name="columnIndex">Column</param>
		/// <param name="rowIndex">Row to process</param>
		/// <returns>The text produced at the given row or null for no text</returns>
		public string ProcessRow(View viewOperate, int columnIndex, int rowIndex)
		{
			if (_expression == null)
				return null;

			if (viewOperate.Rows.IsIndexInRange(rowIndex) == false)
				return null;
			if (viewOperate.Columns.IsIndexInRange(columnIndex) == false)
				return null;

			try
			{
				// These fields must be set before Evaluate, which calls back into
				// _expression_EvaluateParameter for each parameter.
				_columnSource = viewOperate.Columns[columnIndex];
				_rowSource = viewOperate.Rows[rowIndex];

				object result = _expression.Evaluate();
				if (result != null)
					return result.ToString();
			}
			catch (ArgumentException)
			{
				// Argument and invalid-operation errors disable the expression for all remaining
				// rows. Any other error only blanks the current row.
				Finalise(viewOperate);
			}
			catch (InvalidOperationException)
			{
				Finalise(viewOperate);
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Finalise any processing that needs access to the view
		/// </summary>
		/// <param name="viewOperate">View</param>
		public void Finalise(View viewOperate)
		{
			if (_expression != null)
			{
				_expression.EvaluateParameter -= _expression_EvaluateParameter;
				_expression = null;
			}

			_viewSource = null;
			_rowSource = null;
		}

		private void _expression_EvaluateParameter(string name, ParameterArgs args)
		{
			// A cached null means the name was looked up before and did not match a column, so it
			// is not looked up again.
			if (_nameCache.TryGetValue(name, out Column col) == false)
			{
				bool cache = true;
				int index;

				// First, try column name
				index = _viewSource.Columns.FindByName(name);
				if (index == -1)
				{
					// If not a column name, parse it as a column reference
					if (_nameParser.ProcessName(name) == true)
					{
						switch (_nameParser.ColumnDisposition)
						{
							case ColumnNameParser.Disposition.Invalid:
								break;

							case ColumnNameParser.Disposition.Folder:
								index = _viewSource.Columns.FindByName(_nameParser.ColumnName);
								break;

							case ColumnNameParser.Disposition.ColumnIndex:
								// Column references are 1-based, so reference 1 maps to index 0.
								index = _nameParser.ColumnNumber - 1;
								break;

							case ColumnNameParser.Disposition.Behind:
								// Relative references depend on the column being filled, so they
								// are never cached. For example, filling ordinal 5 with Behind 2
								// gives index 3.
								index = _columnSource.Ordinal - _nameParser.ColumnNumber;
								cache = false;
								break;

							case ColumnNameParser.Disposition.Forward:
								index = _columnSource.Ordinal + _nameParser.ColumnNumber;
								cache = false;
								break;
						}
					}
				}

				// An index that is out of range leaves col null. That null is still cached, so the
				// parameter stays unresolved.
				if (_viewSource.Columns.IsIndexInRange(index) == true)
					col = _viewSource.Columns[index];
				if (cache == true)
					_nameCache[name] = col;
			}

			if (col != null)
			{
				string cellText = _rowSource[col];
				object result = null;
				// Columns with no type use the fallback type. Text that fails to parse is passed
				// to the expression as a string, not as an error.
				if (((col.ColumnType == TextType.None) ? _textTypeFallback : col.ColumnType).TryParseValueF(_cultureInfo, cellText, ref result) == true)
					args.Result = result;
				else
					args.Result = cellText;
				args.HasResult = true;
			}
		}
		#endregion
	}
}
