/*
 * Code-behind for the guide panel of the schema editor; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.View
{
    /// <summary>
    /// Interaction logic for Schema_Home.xaml
    /// </summary>
    public partial class Schema_Home : UserControl
        {
        #region Constructors

        public Schema_Home()
            {
            InitializeComponent();
            }

        #endregion
        }
    }
