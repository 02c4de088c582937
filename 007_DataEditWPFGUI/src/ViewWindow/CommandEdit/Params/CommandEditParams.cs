/*
 * Holds the state a command-editing window works on. That state is the page container it was
 * opened for, a selected routed command, a gesture set built from the macro command list, and a
 * cleaner command collection. The first Save pushes the gesture set back onto that command list
 * and then writes it to the gestures file. The other overload hands the valid entries of a given
 * collection to the resource service's cleaner commands.
 */
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using DataEdit.WPFGUI.Commands.Macro;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.EditorDataCleaner;
using WelmeLio.Core.Architecture.EntityRelationship;
using DataApp.Shared.Engine.Constant;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Params
{
	public class CommandEditParams
	{
		private readonly IPageContainer _documentEdit;

		private RoutedCommand _routedCommand;
		private GestureItemSet _commandsSource;
		private CleanerCommandCollection _cleanerCommands;

		public CommandEditParams(IPageContainer documentEdit)
		{
			_documentEdit = documentEdit;
			// The gesture set is built once, when the params are created, so edits collect here
			// until Save applies them back to CommandMacros.CommandList.
			_commandsSource = GestureItemSet.FromCommands(CommandMacros.CommandList);
		}

		public IPageContainer DocumentEdit
		{
			get { return _documentEdit; }
		}

		public RoutedCommand Command
		{
			get { return _routedCommand; }
			set { _routedCommand = value; }
		}

		public GestureItemSet CommandsSource
		{
			get { return _commandsSource; }
			set { _commandsSource = value; }
		}

		public CleanerCommandCollection CleanerCommands
		{
			get { return _cleanerCommands; }
			set { _cleanerCommands = value; }
		}

		internal bool Save()
		{
			// CommandsSource can be set to null through its property; Save then reports false and
			// touches neither the commands nor the file.
			if (_commandsSource == null)
			{
				return false;
			}

			IAppEnvironmentService appEnvService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();

			// The gestures are applied to the live command list before the same set is written to
			// the path that FilePath derives from the app environment service.
			GestureItemSet.ToCommands(_commandsSource, CommandMacros.CommandList);
			GestureItemSet.ToFile(_commandsSource, FilePath.Gestures_GetPath(appEnvService), false);

			return true;
		}

		internal bool Save(CleanerCommandCollection newCollection)
		{
			IDataEditResourceService resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
			// Only entries returned by ValidCommands reach the service collection, and this
			// overload always reports true.
			resourceService.CleanerCommands.SetFromCopy(newCollection.ValidCommands());
			return true;
		}
	}
}
