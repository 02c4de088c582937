/*
 * Carries the document container that a preview works on; the reference is given once to the
 * constructor and exposed read-only through Document.
 */
using WelmeLio.Core.MVVM.Helper;
using DataStream.WPFGUI.WindowView.Main.Interface;

namespace DataStream.WPFGUI.WindowView.Preview.Parameters
{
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
