/*
 * Code-behind for the column edit panel, giving typed access to the model bound as its data
 * context.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.View
{
    /// <summary>
    /// Interaction logic for Schema_Edit.xaml
    /// </summary>
    public partial class Schema_Edit : UserControl
        {
        #region Constructors

        public Schema_Edit()
            {
            InitializeComponent();
            }

        #endregion

        #region Properties

        /// <summary>
        /// Casts DataContext directly: it is null when no context is set and throws when the
        /// context is another type.
        /// </summary>
        public Schema_EditModel     ViewModel {
            get { return (Schema_EditModel) DataContext; }
            }

        #endregion       
        }
    }
