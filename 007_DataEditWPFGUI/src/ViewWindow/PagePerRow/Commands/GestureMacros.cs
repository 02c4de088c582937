/*
 * Applies shortcut gestures saved in a file to the application's routed commands. LoadGestures
 * reads the file into a gesture set and hands it to GestureItemSet.ToCommands. The command list it
 * applies them to comes from ListCommands, which joins the application-wide commands with those
 * that CommandHelper.GetCommands returns for PagePerRowCommands.
 */
using DataApp.Shared.WPFGUI.Helper;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.WPFGUI.Command.Model;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Commands {

    /// <summary>
    /// This is the list of application shortcut gestures.
    /// </summary>
    public static class GestureMacros {

        public static void LoadGestures(string gesturesPath) {
            try {
                // A null, empty or missing path leaves the default gestures untouched, and any
                // failure while reading or applying is swallowed by the catch below.
                if (string.IsNullOrEmpty(gesturesPath)) return;
                if (!File.Exists(gesturesPath)) return;
                var lst = GestureItemSet.FromFile(gesturesPath);
                GestureItemSet.ToCommands(lst, ListCommands());
            } catch { //Suppress all errors.
            }
        } //Method ~ End

        public static IList<RoutedCommand> ListCommands() {
            var lst = new List<RoutedCommand>();
            lst.AddRange(LocalCommandHelper.ListAppCommands());
            lst.AddRange(CommandHelper.GetCommands(typeof(PagePerRowCommands)));
            return lst;
        } //Method ~ End

    } //Class ~ End
} //Namespace ~ End
