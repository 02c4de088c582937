/*
 * View model for the instruction operation panel. It holds no operation definition, and its
 * DisposeObject override is empty, so base.DisposeObject is not reached from here.
 */
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using System.ComponentModel;

namespace DataTools.WPFGUI.WindowView.Main.PanelOperation
{
    public class OperationPanel_InstructionModel : BaseComponentViewModel, IPanelOperation, INotifyPropertyChanged
    {
        public OperationPanel_InstructionModel(IViewModel zoneArea)
            : base(zoneArea)
        {

        }

        protected override void DisposeObject()
        {

        }
    }
}
