/*
 * Wraps a DelimitersRuleSource for the input settings view. It offers two encoding lists: the
 * supported encoding choices, given an extra "Auto Detect" label, and every encoding .NET reports,
 * sorted by name. It listens to the rule's PropertyChanged and re-raises EnableEncodingsSpecific,
 * so the specific list is enabled only while Custom is selected. Disposal detaches that handler.
 */
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Helper.TextFile;
using static WelmeLio.Core.Text.Helper.TextFile.TextFileEncoding;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace DataTools.WPFGUI.ViewControl.TextFileInput
{
	public class TextFileSourceModel
		: BaseViewModel
	{
		private DelimitersRuleSource _delimeters;
		private readonly ListEntryCollection<EncodingSupported?> _listEndodings;
		private readonly ListEntryCollection<string> _listEndodingsSpecific;

		public TextFileSourceModel(DelimitersRuleSource delimeters)
			: base()
		{
			_delimeters = delimeters;
			// The constructor dereferences the argument straight away, so a null rule throws here.
			_delimeters.PropertyChanged += _textFile_PropertyChanged;

			// Both lists take generator methods rather than finished collections, so their entries
			// come from GetEnums and GetEncodings.
			_listEndodings = new ListEntryCollection<EncodingSupported?>(GetEnums, "Auto Detect");
			_listEndodingsSpecific = new ListEntryCollection<string>(GetEncodings);
		}

		protected override void DisposeObject()
		{
			if (_delimeters != null)
			{
				// Unsubscribing stops the rule from calling back into a disposed model, and the
				// null check makes a second dispose harmless.
				_delimeters.PropertyChanged -= _textFile_PropertyChanged;
				_delimeters = null;
			}

			base.DisposeObject();
		}

		public DelimitersRuleSource Delimeters => _delimeters;
		public ListEntryCollection<EncodingSupported?> EncodingsSupported => _listEndodings;

		public ListEntryCollection<string> EncodingsSpecific => _listEndodingsSpecific;

		public bool EnableEncodingsSpecific => _delimeters.Encoding == EncodingSupported.Custom;

		private void _textFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The event name is not checked, so any change on the rule re-raises the flag.
			RaisePropertyChanged(nameof(EnableEncodingsSpecific));
		}

		private IEnumerable<ListEntry<EncodingSupported?>> GetEnums()
		{
			// Every value of the enum is yielded, Custom included, in the order
			// Enum<EncodingSupported>.GetValues returns them.
			foreach (EncodingSupported x in Enum<EncodingSupported>.GetValues())
			{
				yield return new ListEntry<EncodingSupported?>(x);
			}

		}

		private IEnumerable<ListEntry<string>> GetEncodings()
		{
			IEnumerable<EncodingInfo> encodings = Encoding.GetEncodings().OrderBy(ei => ei.Name);

			foreach (EncodingInfo ei in encodings)
			{
				// The label joins the upper-cased name with the display name, for example "UTF-8 -
				// Unicode (UTF-8)", while the stored value is the plain name "utf-8".
				yield return new ListEntry<string>($"{ei.Name.ToUpper()} - {ei.DisplayName}", ei.Name);
			}
		}
	}
}
