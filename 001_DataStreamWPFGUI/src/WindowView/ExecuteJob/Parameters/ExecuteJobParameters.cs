/*
 * Carries what the job-execution window needs: a document container fixed at construction through
 * the primary constructor, and a job container that callers may set or replace afterwards.
 */
using DataStream.WPFGUI.WindowView.Main.Interface;

namespace DataStream.WPFGUI.WindowView.ExecuteJob.Parameters;
public class ExecuteJobParameters(IDocumentContainer documentContainer)
{
    #region Fields

    private readonly IDocumentContainer _documentContainer = documentContainer;

    private IJobContainer _jobContainer;

    #endregion

    #region Property

    public IDocumentContainer Document
    {
        get { return _documentContainer; }
    }

    public IJobContainer JobContainer
    {
        get { return _jobContainer; }
        set { _jobContainer = value; }
    }

    #endregion
}
