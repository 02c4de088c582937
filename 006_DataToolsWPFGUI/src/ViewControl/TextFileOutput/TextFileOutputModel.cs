/*
 * Wraps a DelimitersRuleOutput for the output settings view. Its single UseSourceEncoding flag
 * becomes two opposite bool properties, and enable flags are derived for the two encoding
 * dropdowns. Encoding choices come from DropDownLists.GetTextFileEncoding(true) and the .NET
 * encoding list sorted by name. Any change on the rule re-raises all four derived properties, and
 * disposal detaches the handler.
 */
using DataApp.Shared.WPFGUI.Helper;
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.Text.Helper;
using static WelmeLio.Core.Text.Helper.TextFile.TextFileEncoding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DataTools.WPFGUI.ViewControl.TextFileOutput
{
	public class TextFileOutputModel
		: BaseViewModel
	{
		private DelimitersRuleOutput _delimeters;
		private readonly ListEntryCollection<EncodingSupported> _listEndodings;
		private readonly ListEntryCollection<string> _listEndodingsSpecific;

		public TextFileOutputModel(DelimitersRuleOutput delimeters)
			: base()
		{
			_delimeters = delimeters;
			_delimeters.PropertyChanged += _textFile_PropertyChanged;

			_listEndodings = new ListEntryCollection<EncodingSupported>(() => DropDownLists.GetTextFileEncoding(true));
			_listEndodingsSpecific = new ListEntryCollection<string>(GetEncodings);
		}

		protected override void DisposeObject()
		{
			if(_delimeters != null)
			{
				_delimeters.PropertyChanged -= _textFile_PropertyChanged;
				_delimeters = null;
			}

			base.DisposeObject();
		}

		public DelimitersRuleOutput Delimeters => _delimeters;

		/// <summary>
		/// These setters write straight to the rule and raise nothing themselves; bound views
		/// refresh only through the rule's PropertyChanged reaching _textFile_PropertyChanged.
		/// </summary>
		public bool UseSourceEncoding { get => _delimeters.UseSourceEncoding; set => _delimeters.UseSourceEncoding = value; }
		/// <summary>
		/// Both properties read the same flag, so they are always opposites: setting
		/// UseSpecificEncoding to true stores UseSourceEncoding as false.
		/// </summary>
		public bool UseSpecificEncoding { get => !_delimeters.UseSourceEncoding; set => _delimeters.UseSourceEncoding = !value; }

		public ListEntryCollection<EncodingSupported> EncodingsSupported => _listEndodings;

		public bool EnableEncodings => !_delimeters.UseSourceEncoding;

		public ListEntryCollection<string> EncodingsSpecific => _listEndodingsSpecific;

		/// <summary>
		/// Both conditions must hold: UseSourceEncoding false with Encoding Custom gives true,
		/// while UseSourceEncoding true gives false whatever the encoding.
		/// </summary>
		public bool EnableEncodingsSpecific => !_delimeters.UseSourceEncoding && _delimeters.Encoding == EncodingSupported.Custom;

		/// <summary>
		/// None of these four properties has a backing field, so re-raising them on every rule
		/// change is how the view learns they moved.
		/// </summary>
		private void _textFile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(nameof(UseSourceEncoding));
			RaisePropertyChanged(nameof(UseSpecificEncoding));
			RaisePropertyChanged(nameof(EnableEncodings));
			RaisePropertyChanged(nameof(EnableEncodingsSpecific));
		}
		private IEnumerable<ListEntry<string>> GetEncodings()
		{
			IEnumerable<EncodingInfo> encodings = Encoding.GetEncodings().OrderBy(ei => ei.Name);

			foreach (EncodingInfo ei in encodings)
			{
				yield return new ListEntry<string>($"{ei.Name.ToUpper()} - {ei.DisplayName}", ei.Name);
			}
		}

	}
}
