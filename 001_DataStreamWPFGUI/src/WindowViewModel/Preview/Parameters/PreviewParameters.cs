using DataStream.WPFGUI.WindowViewModel.Main.Interface;

namespace DataStream.WPFGUI.WindowViewModel.Preview.Parameters;

/// <summary>
/// Defines parameters that are used to initialise a preview tab from a document.
/// </summary>
public class PreviewParameters
{
    /// <summary>
    /// The document a preview tab is opened from; never replaced after construction.
    /// </summary>
    private readonly IDocumentContainer _documentContainer;

    /// <summary>
    /// Construct parameters to start a preview tab from a tab using a <paramref name="documentContainer"/>.
    /// </summary>
    /// <param name="documentContainer">A document that should be used to get the required data.</param>
    public PreviewParameters(IDocumentContainer documentContainer) => _documentContainer = documentContainer;

    /// <summary>
    /// Gets the document that should be used to get the required data.
    /// </summary>
    public IDocumentContainer Document => _documentContainer;
}
