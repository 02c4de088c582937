using WelmeLio.Core.MVVM.Helper.Interface;
using WelmeLio.Core.Data.Model.View.Interface;
using WelmeLio.Core.Data.Model.View;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.ApplicationCore.WPF.ParameterSet.Input.Interface;
using WelmeLio.ApplicationCore.WPF.ParameterSet.Help;
using WelmeLio.ApplicationCore.WPF.ParameterSet;
using DataStream.WPFGUI.WindowView.Main.Interface;

namespace DataStream.WPFGUI.WindowView.Preview.Parameters
{
    /// <summary>
    /// Holds the document container a preview is opened for.
    /// </summary>
    public class PreviewParameters
    {
		private readonly IDocumentContainer _documentContainer;

		public PreviewParameters(IDocumentContainer documentContainer)
        {
			_documentContainer = documentContainer;
        }

        public IDocumentContainer Document { get => _documentContainer; }
	}
}
