using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.View
{
    /// <summary>
    /// The settings of a Cleaner rule (CleanerRuleEditorModel) as the editors show them.
    /// </summary>
    public partial class CleanerRuleEditor : UserControl
    {
        public CleanerRuleEditor()
        {
            InitializeComponent();
        }
    }
}
