/*
 * Code-behind for the SQL Server source editor, which keeps a password box in step with the rule.
 * The stored password is decrypted into the box when the data context changes, and every edit is
 * encrypted back into the rule.
 */
using DataStream.Engine.Job.Rules;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Encrypt;
using System.Windows;
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    /// <summary>
    /// Interaction logic for JobEditor_SourceSQLServer.xaml
    /// </summary>
    public partial class JobEditor_SourceSQLServer : UserControl, IJobEditor
    {
        public JobEditor_SourceSQLServer()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public JobEditorModel_SourceSQLServer ViewModel { get { return (JobEditorModel_SourceSQLServer)DataContext; } }
        JobRule_Base IJobEditor.Rule { get { return ViewModel.Rule; } }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }

        private void StackPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The view model is null until a data context is set. Once it is set, Rule is
            // dereferenced without a check.
            if (ViewModel != null)
            {
                pwbServerPassword.Password = ViewModel.Rule.UserPassword.DecryptString();
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Runs on every change to the box, so the rule holds the encrypted form of the
                // box's current text.
                ViewModel.Rule.UserPassword = pwbServerPassword.Password.EncryptString();

            }
        }
    }
}
