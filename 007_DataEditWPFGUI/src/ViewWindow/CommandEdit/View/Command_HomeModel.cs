/*
 * Guide panel model that only sets its title to "Guide"; it overrides none of the base hooks, so
 * the add, delete and move commands stay disabled.
 */
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.Text.Helper;

using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.View
{
	#region Command_HomeModel
	public class Command_HomeModel : Command_BaseModel
	{
		#region Constructors

		public Command_HomeModel(IGestureContainer parentModel) :
				base(parentModel)
		{
			Title = "Guide";
		}

		#endregion Constructors
	}
	#endregion Command_HomeModel
}
