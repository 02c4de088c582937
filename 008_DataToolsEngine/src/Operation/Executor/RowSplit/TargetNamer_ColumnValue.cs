using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using DataTools.Engine.Operation.Definition.RowSplit.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.Shared;

namespace DataTools.Engine.Operation.Executor.RowSplit
{
	/// <summary>
	///  When the target group is determined by a set of one or more columns
	///  in the source file
	/// </summary>
	public class TargetNamer_ColumnValue : ITargetNamer
	{
		private readonly _ColumnValue[] _listColumns;
		private System.Text.StringBuilder _groupBuffer;
		// Work variables
		private readonly System.Globalization.CultureInfo _cultureInfo =
				System.Globalization.CultureInfo.CurrentCulture;

		#region Constructor

		public TargetNamer_ColumnValue(
				IEnumerable<ISplitValueColumn> enumColumns)
		{
			// The column settings are copied, so later edits to the definitions do not change this
			// namer.
			_listColumns = enumColumns
					.Select(cv => new _ColumnValue(cv))
					.ToArray();
		}
		#endregion

		#region Public methods

		/// <summary>
		///  Returns the GroupName of the select row and applies transforms
		///  to its value
		/// </summary>
		public string MakeGroupName(OperationContext operationContext,
				ITextRow row)
		{
			return BuildGroupName(row);
		}

		/// <summary>
		///  Assembles the all applicable sections of the transformed
		///  columns into the target group name
		/// </summary>
		private string BuildGroupName(ITextRow row)
		{
			if (_groupBuffer == null)
			{ _groupBuffer = new System.Text.StringBuilder(); }
			// Loop through columns and extract subsections
			string strColumnValue;
			foreach (_ColumnValue columnValue in _listColumns)
			{
				strColumnValue = GetValue(columnValue, row);
				// Empty column values add no part and no separator; for example "A", "" and "C"
				// give "A_C".
				if (!string.IsNullOrEmpty(strColumnValue))
				{
					if (_groupBuffer.Length > 0)
					{ _groupBuffer.Append("_"); }
					_groupBuffer.Append(
							ProcessString(columnValue, strColumnValue));
				}
			}
			string strResult = _groupBuffer.ToString();
			// The buffer is reused between rows and must be cleared before the next call.
			_groupBuffer.Length = 0;
			return strResult;
		}

		private string GetValue(_ColumnValue columnValue, ITextRow row)
		{
			// Case is applied before the substring is cut, so the cut positions refer to the cased
			// text.
			string strValue = row[columnValue.Column];
			if (!string.IsNullOrEmpty(strValue))
			{
				switch (columnValue.FieldCase)
				{
				case GroupTextCase.AsIs:
					return strValue;
				case GroupTextCase.Lower:
					// Lower
					return strValue.ToLower(_cultureInfo);
				case GroupTextCase.Upper:
					// Upper
					return strValue.ToUpper(_cultureInfo);
				}
			}

			// Empty values and case modes not handled here both give an empty part.
			return string.Empty;
		}

		/// <summary>
		///  Takes a piece of text and applies the assigned transforms
		/// </summary>
		/// <param name="strSource">The original value of the source column</param>
		private string ProcessString(_ColumnValue columnValue, string strSource)
		{
			string strValue = string.Empty;
			int iCutPosition;
			// Extract base string, if possible
			int iCutLength;
			switch (columnValue.FieldPart)
			{
			case GroupTextPart.AsIs:
				strValue = strSource;
				break;
			case GroupTextPart.FromStart:
				// Front
				iCutPosition = Math.Min(
						columnValue.FieldOffset,
						strSource.Length);
				iCutPosition = Math.Max(iCutPosition, 0);
				iCutLength = Math.Min(columnValue.FieldLength,
						strSource.Length - iCutPosition);
				iCutLength = Math.Max(iCutLength, 0);
				strValue = strSource.Substring(iCutPosition, iCutLength);
				break;
			case GroupTextPart.FromEnd:
				// Back
				iCutPosition = Math.Min(
						strSource.Length - columnValue.FieldOffset
						- columnValue.FieldLength,
						strSource.Length);
				iCutPosition = Math.Max(iCutPosition, 0);
				iCutLength = Math.Min(columnValue.FieldLength,
						strSource.Length - iCutPosition);
				iCutLength = Math.Max(iCutLength, 0);
				strValue = strSource.Substring(iCutPosition, iCutLength);
				break;
			}

			return strValue;
		}
		#endregion

		#region Local operation definition

		private class _ColumnValue : ISplitValueColumn
		{
			internal _ColumnValue(ISplitValueColumn columnValue)
			{
				Column = columnValue.Column;
				FieldPart = columnValue.FieldPart;
				FieldCase = columnValue.FieldCase;
				FieldOffset = columnValue.FieldOffset;
				FieldLength = columnValue.FieldLength;
			}

			public IDataColumn Column { get; private set; }

			public GroupTextPart FieldPart { get; private set; }

			public GroupTextCase FieldCase { get; private set; }

			public int FieldOffset { get; private set; }

			public int FieldLength { get; private set; }
		}
		#endregion
	}
}
