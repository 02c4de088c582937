/*
 * View model for editing the shortcut list of one command. The chosen CommandEditItem's shortcuts
 * are loaded into a GestureEditItemCollection, and every collection change is written back to the
 * item through UpdateGestures with false. While Command is being switched, _holdUpdates silences
 * that handler, and the outgoing item gets one final UpdateGestures with true. The add, delete and
 * move actions edit, select and reorder entries in the collection.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using System.Windows.Input;
using System.Linq;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.Text.Helper;

using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.View
{
	#region Command_EditModel
	public class Command_EditModel : Command_BaseModel
	{
		#region Fields

		private CommandEditItem _commandEdit;
		private readonly GestureEditItemCollection _viewGestures;
		/// <summary>
		/// Set only during the Command swap, so the Clear and Load calls do not echo back into
		/// either command.
		/// </summary>
		private bool _holdUpdates = false;
		private List<ListEntry<Key>> _listKeys = null;

		#endregion Fields


		#region Constructors

		public Command_EditModel(IGestureContainer parentModel) :
				base(parentModel)
		{
			Title = "Edit Command";

			// The factory wraps each GestureItem added to the collection in a GestureEditItem.
			_viewGestures = new GestureEditItemCollection(parentModel, (GestureItem item) =>
			{
				return new GestureEditItem(item);
			});
			_viewGestures.CollectionChanged += _viewGestures_CollectionChanged;
		}

		#endregion Constructors


		#region DisposableObject

		protected override void DisposeObject()
		{
			_viewGestures.CollectionChanged -= _viewGestures_CollectionChanged;
			Command = null;

			base.DisposeObject();
		}

		#endregion DisposableObject


		#region Properties

		public CommandEditItem Command
		{
			get { return _commandEdit; }
			set
			{
				if (!Equals(_commandEdit, value))
				{
					_holdUpdates = true;
					if (_commandEdit != null)
					{
						// The outgoing command receives the full current list before the view is
						// cleared, so edits made in the panel are not lost on switching.
						_commandEdit.UpdateGestures(_viewGestures.GetAllItems(), true);
					}

					_viewGestures.Clear();

					_commandEdit = value;
					if (_commandEdit != null)
					{
						_viewGestures.Load(_commandEdit.ShortCuts);
						// The change counter is reset right after loading, so ChangeCount starts
						// at zero for each newly selected command.
						_viewGestures.ResetChanged();
					}
					_holdUpdates = false;

					this.RaisePropertyChanged("Command");
				}
			}
		}

		public GestureEditItemCollection GestureList
		{
			get { return _viewGestures; }
		}

		public int ChangeCount
		{
			get { return _viewGestures.ChangeCount; }
		}

		public List<ListEntry<Key>> CommandKeys
		{
			get
			{
				if (_listKeys == null)
				{
					_listKeys = Enum<Key>.GetDisplayList(GestureHelper.IsUsable).ToList();
					_listKeys.Sort((ListEntry<Key> left, ListEntry<Key> right) =>
							{
								return string.Compare(left.Display, right.Display);
							});
				}
				return _listKeys;
			}
		}

		#endregion Properties


		#region Methods

		#region Private Methods

		protected override void ActionAddShortcut(object objParam)
		{
			GestureItem gestureItem = objParam.GetParameter<GestureItem>(null);
			// A copy of the parameter, or a blank gesture when none is given, is used so the
			// collection never shares the caller's object.
			gestureItem = (gestureItem == null ? new GestureItem() : new GestureItem(gestureItem));

			// Look for the gesture
			int id = _viewGestures.IndexOf(item => item.Equals(gestureItem));
			if (id == -1)
			{
				id = _viewGestures.Add(gestureItem);
			}
			_viewGestures.SetSelectedIndex(id);
		}

		protected override bool ActionCanAddShortcut(object objParam)
		{
			if (_viewGestures == null)
			{
				return false;
			}

			return true;
		}

		protected override void ActionDeleteShortcut(object objParam)
		{
			GestureEditItem item = objParam as GestureEditItem;

			if (item != null)
			{
				_viewGestures.Remove(item.Model);
			}
			else
			{
				// Without a GestureEditItem parameter, every selected entry is removed. The index
				// advances only when nothing was removed, so shifted items are not skipped. For
				// example, with entries 1 and 2 of four selected, removing 1 moves the old entry 2
				// into slot 1, where it is checked and removed.
				int intId = 0;
				while (intId < _viewGestures.Count)
				{
					if (_viewGestures[intId].IsSelected)
					{
						_viewGestures.RemoveAt(intId);
					}
					else
					{
						intId++;
					}
				}
			}
		}

		protected override bool ActionCanDeleteShortcut(object objParam)
		{
			// An explicit item parameter enables delete whatever the selection is.
			if (objParam is GestureEditItem)
			{
				return true;
			}

			if (_viewGestures == null)
			{
				return false;
			}

			return (_viewGestures.SelectedCount > 0);
		}

		protected override void ActionMove(object objParam)
		{
			// Only the strings "up" and "down" move the selection; any other parameter does
			// nothing, and the can-execute check reports false for it.
			switch (objParam as string)
			{
				case "up":
					_viewGestures.SelectionMoveUp();
					break;

				case "down":
					_viewGestures.SelectionMoveDown();
					break;
			}
		}

		protected override bool ActionCanMove(object objParam)
		{
			if (_viewGestures == null)
			{
				return false;
			}

			switch (objParam as string)
			{
				case "up":
					return _viewGestures.SelectionCanMoveUp();

				case "down":
					return _viewGestures.SelectionCanMoveDown();
			}

			return false;
		}

		#endregion Private Methods

		#region Helpers

		private void _viewGestures_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Changes raised during a Command swap are ignored here; the setter itself writes the
			// final state.
			if (_holdUpdates) return;

			if (_commandEdit != null)
			{
				_commandEdit.UpdateGestures(_viewGestures.GetAllItems(), false);
			}
		}

		#endregion Helpers

		#endregion Methods
	}
	#endregion Command_EditModel
}
