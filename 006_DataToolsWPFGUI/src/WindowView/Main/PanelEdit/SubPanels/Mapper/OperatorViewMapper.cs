/*
 * Static factory that pairs each split-shape rule type with the view model that edits it,
 * registering three pairs once in the static constructor. Both Create overloads hand over the rule
 * first, followed by documentContainer and the rule as constructor arguments. This matches
 * SubSplitRow_ValueModel's (IPanelEdit, SplitShape_ColumnValue) constructor.
 */
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Shared;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;
using WelmeLio.Core.MVVM.Mapper;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Mapper
{
    public static class OperatorViewMapper
    {
        #region Constructors

        static OperatorViewMapper()
        {
            s_splitOptionToModelMap =new TypeToConstructorMapper();

            s_splitOptionToModelMap.Register<SplitShape_RowCount, SubSplitRow_CountModel>();
            s_splitOptionToModelMap.Register<SplitShape_RowRatio, SubSplitRow_RatioModel>();
            s_splitOptionToModelMap.Register<SplitShape_ColumnValue, SubSplitRow_ValueModel>();

        }

        #endregion
        #region Factory

        /// <summary>
        /// Typed overload for callers that know both the rule type and the view model type at
        /// compile time.
        /// </summary>
        public static TViewModel CreateSplitOptionViewModel<TRule, TViewModel>(IPanelEdit documentContainer, TRule tRule) where TRule: SplitShape_Base where TViewModel: SubSplitRow_BaseModel<TRule>
        {
            return s_splitOptionToModelMap.Create<TRule, TViewModel>(tRule, documentContainer, tRule);
        }

        public static SubPanel_BaseModel CreateSplitOptionViewModel(IPanelEdit documentContainer, SplitShape_Base tRule)
        {
            // The as-cast gives null if the created object is not a SubPanel_BaseModel.
            return s_splitOptionToModelMap.Create(tRule, documentContainer, tRule) as SubPanel_BaseModel;
        }

        #endregion
        #region Member Variables

        private static readonly TypeToConstructorMapper s_splitOptionToModelMap;
        #endregion
    }
}
