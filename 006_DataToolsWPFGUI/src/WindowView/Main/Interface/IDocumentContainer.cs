/*
 * Contract for a document view model that raises property changes and starts processing a named
 * source with an operation executor, returning a tracker.
 */
using System;
using System.ComponentModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;

using DataTools.Engine.Operation.Interface;

namespace DataTools.WPFGUI.WindowView.Main.Interface
{
  public interface IDocumentContainer: IViewModel, INotifyPropertyChanged
  {
    DataCleanTracker StartProcessing(Type typeSource, IOperationExecutor operationExecutor, String sourceName);
  }
}
