/*
 * Builds view models for operation definitions from two static registries filled once in the
 * static constructor, one for operation panels and one for edit panels. Each registry maps a
 * concrete definition type to a view model type. A caller passes a parent view model and a
 * definition, the matching registry creates the object from those arguments, and the result is
 * cast to the requested type.
 */
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

using WelmeLio.Core.MVVM.Mapper;

using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.Shared;

using DataTools.WPFGUI.WindowView.Main.PanelEdit;
using DataTools.WPFGUI.WindowView.Main.PanelOperation;

namespace DataTools.WPFGUI.Mapper
{
  // status: non-interactive model, static preferred
  public static class OperationViewMapper
  {
    /// <summary>
    /// Registry read by CreateOperationViewModel, keyed by the four concrete definition types
    /// registered below.
    /// </summary>
    private static readonly TypeToConstructorMapper s_objectMapOperationToOperationModel;
    private static readonly TypeToConstructorMapper s_objectMapOperationToEditModel;

    #region Setup mapping: required per type, registers creation of UI layer class types

    static OperationViewMapper()
    {
      // note: the TKey used for checking, may not be base class
      s_objectMapOperationToOperationModel = new TypeToConstructorMapper();
      // A new operation type needs a Register call here and in the edit registry, or that type has
      // no entry in the registry used for it.
      s_objectMapOperationToOperationModel.Register<OperationDefinition_DeduplicateRow, OperationPanel_DeduplicateRowModel>();
      s_objectMapOperationToOperationModel.Register<OperationDefinition_MergeColumn, OperationPanel_MergeColumnModel>();
      s_objectMapOperationToOperationModel.Register<OperationDefinition_MergeRow, OperationPanel_MergeRowModel>();
      s_objectMapOperationToOperationModel.Register<OperationDefinition_SplitRow, OperationPanel_SplitRowModel>();

      // note: the TKey used for checking, may not be base class
      s_objectMapOperationToEditModel = new TypeToConstructorMapper();
      s_objectMapOperationToEditModel.Register<OperationDefinition_DeduplicateRow, EditPanel_DeduplicateRowModel>();
      s_objectMapOperationToEditModel.Register<OperationDefinition_MergeColumn, EditPanel_MergeColumnModel>();
      s_objectMapOperationToEditModel.Register<OperationDefinition_MergeRow, EditPanel_MergeRowModel>();
      s_objectMapOperationToEditModel.Register<OperationDefinition_SplitRow, EditPanel_SplitRowModel>();
    }
    #endregion

    // Operation Panel
    public static TViewModel CreateOperationViewModel<TViewModel>(IViewModel modelZone, OperationDefinition_Base tRule)
      where TViewModel: class
    {
      // The definition is Create's first argument and appears again after modelZone; the as cast
      // returns null instead of throwing when the result is not a TViewModel.
      return s_objectMapOperationToOperationModel.Create(tRule, modelZone, tRule) as TViewModel;
    }

    // Edit Panel
    public static TViewModel CreateEditorViewModel<TViewModel>(IViewModel modelZone, OperationDefinition_Base tRules)
      where TViewModel : class
    {
      // Same pattern against the edit-panel registry, so an operation panel and its editor receive
      // identical arguments.
      return s_objectMapOperationToEditModel.Create(tRules, modelZone, tRules) as TViewModel;
    }
  }
}
