/*
 * Base view model for the command-edit panels. It holds the parent gesture container and a panel
 * title, and exposes add-shortcut, delete-shortcut and move commands whose execute and can-execute
 * delegate to virtual hooks. By default those hooks do nothing and report false, so a panel that
 * overrides none of them shows all three commands disabled. Two protected helpers set a property
 * by name through a setter from LamdaExtensions: one sets a single property from many values, the
 * other gives one value to many objects.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.MVVM.Helper;
using System.Windows.Input;
using System.Linq;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.Extensions;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.View
{
	public class Command_BaseModel : BaseViewModel
	{
		private IGestureContainer _parentModel;
		private string _strPanelTitle;
		private RelayCommand _relayCmdAddShortcut = null;
		private RelayCommand _relayCmdDeleteShortcut = null;
		private RelayCommand _relayCmdMove = null;

		public Command_BaseModel(IGestureContainer parentModel)
		{
			_parentModel = parentModel;
		}

		protected override void DisposeObject()
		{
			// Disposal only drops the reference to the parent; the parent is not disposed here.
			_parentModel = null; // just release the pointer

			base.DisposeObject();
		}


		public IGestureContainer ParentModel
		{
			get { return _parentModel; }
		}

		public string Title
		{
			get { return _strPanelTitle; }
			protected set { SetAndNotify(ref _strPanelTitle, value, nameof(Title)); }
		}



		#region AddShortcut

		public ICommand CommandAddShortcut
		{
			get
			{
				// Each relay command is created on first access and cached, so every binding
				// receives the same instance.
				return (_relayCmdAddShortcut ?? (_relayCmdAddShortcut =
						new RelayCommand(p => ActionAddShortcut(p), p => ActionCanAddShortcut(p))));
			}
		}

		#endregion AddShortcut

		#region DeleteShortcut

		public ICommand CommandDeleteShortcut
		{
			get
			{
				return (_relayCmdDeleteShortcut ?? (_relayCmdDeleteShortcut =
						new RelayCommand(p => ActionDeleteShortcut(p), p => ActionCanDeleteShortcut(p))));
			}
		}

		#endregion DeleteShortcut

		#region Move

		public ICommand CommandMove
		{
			get
			{
				return (_relayCmdMove ?? (_relayCmdMove =
						new RelayCommand(p => ActionMove(p), p => ActionCanMove(p))));
			}
		}

		#endregion Move

		#region Private Methods

		#region AddShortcut

		protected virtual void ActionAddShortcut(object objParam)
		{
		}

		/// <summary>
		/// Reporting false by default keeps the command disabled in panels that leave it
		/// unimplemented.
		/// </summary>
		protected virtual bool ActionCanAddShortcut(object objParam)
		{
			return false;
		}

		#endregion AddShortcut

		#region DeleteShortcut

		protected virtual void ActionDeleteShortcut(object objParam)
		{
		}

		protected virtual bool ActionCanDeleteShortcut(object objParam)
		{
			return false;
		}

		#endregion DeleteShortcut

		#region Move

		protected virtual void ActionMove(object objParam)
		{
		}

		protected virtual bool ActionCanMove(object objParam)
		{
			return false;
		}

		#endregion Move

		#endregion Private Methods

		#region Protected methods


		/// <summary>
		/// Sets the named property on container to the one distinct value in values, or to
		/// multiValue when they differ. For example, {A, A} sets A, {A, B} sets multiValue, and an
		/// empty sequence leaves the property and its setter lookup untouched.
		/// </summary>
		protected void UpdateMultiField<T, TProperty>(T container, string propertyName,
				IEnumerable<TProperty> values, TProperty multiValue)
		{
			// The HashSet drops duplicates using the default equality of TProperty, which makes
			// Count the number of distinct values.
			HashSet<TProperty> setKinds = new HashSet<TProperty>(values);
			if (setKinds.Count == 0)
			{
				return;
			}

			Action<T, TProperty> actionSetProperty = LamdaExtensions.GetPropertySetter<T, TProperty>(propertyName);

			if (setKinds.Count == 1)
			{
				actionSetProperty(container, setKinds.First());
			}
			else if (setKinds.Count > 1)
			{
				actionSetProperty(container, multiValue);
			}
		}

		/// <summary>
		/// Writes the same value to the named property of every container, with no change
		/// detection.
		/// </summary>
		protected void UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, string propertyName, TProperty value)
		{
			Action<T, TProperty> actionSetProperty = LamdaExtensions.GetPropertySetter<T, TProperty>(propertyName);

			foreach (T container in containers)
			{
				actionSetProperty(container, value);
			}
		}

		#endregion Protected methods
	}
}
