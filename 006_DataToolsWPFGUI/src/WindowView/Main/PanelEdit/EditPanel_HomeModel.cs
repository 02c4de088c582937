/*
 * Acts as the home panel's view model and serves as a center panel; it holds no state and its
 * dispose step releases nothing.
 */
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;


namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    public class EditPanel_HomeModel : BaseComponentViewModel, IPanelCenter
    {

        public EditPanel_HomeModel(IViewModel zoneArea)
                : base(zoneArea)
        {

        }

        protected override void DisposeObject()
        {
        }
    }
}
