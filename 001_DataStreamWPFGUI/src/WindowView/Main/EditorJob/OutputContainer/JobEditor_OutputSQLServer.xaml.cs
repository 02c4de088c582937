/*
 * Code-behind for the SQL Server output editor view. It also carries the password between the rule
 * and a PasswordBox, keeping the rule's copy encrypted.
 */
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using Fluent;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Encrypt;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_OutputSQLServer.xaml
    /// </summary>
    public partial class JobEditor_OutputSQLServer : UserControl, IJobEditor
    {
        public JobEditor_OutputSQLServer()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        public JobEditorModel_OutputSQLServer ViewModel
        {
            get { return ((JobEditorModel_OutputSQLServer)DataContext); }
        }

        #region IEditor

        Engine.Job.Rules.JobRule_Base IJobEditor.Rule => ViewModel.Rule;

        #endregion

        #region Events

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }

        /// <summary>
        /// PasswordBox.Password is not a bindable property, so the stored password is decrypted and
        /// pushed into the box whenever the data context changes. The null check skips this when
        /// the context is cleared.
        /// </summary>
        private void StackPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                pwbServerPassword.Password = PasswordHelper.DecryptString(ViewModel.Rule.UserPassword);
            }
        }

        /// <summary>
        /// Re-encrypts the box text on every change and stores it on the rule, so what reaches the
        /// rule from here is encrypted. This also runs when the DataContextChanged handler fills
        /// the box.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Rule.UserPassword = PasswordHelper.EncryptString(pwbServerPassword.Password);
            }
        }
        #endregion
    }
}
