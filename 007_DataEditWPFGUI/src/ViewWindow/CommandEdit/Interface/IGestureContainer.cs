using System.Collections.Generic;
using System.Windows.Input;
using DataEdit.WPFGUI.Contract;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface
{
    /// <summary>
    /// Gives the command editor access to the gestures bound to routed commands. Gestures read with
    /// GetGestures can be checked with IsUsableGesture before they are handed back through
    /// SetGestures. GetHighLight reports when a command shares a gesture with another command, so a
    /// conflict can be shown before the binding is saved. IsApplicationGesture reports whether a
    /// gesture belongs to the application or replaces a system gesture.
    /// </summary>
    public interface IGestureContainer
    {
        /// <summary>
        /// Retrieve the application facilities service
        /// </summary>
        IAppFacilitiesService AppFacilities { get; }

        /// <summary>
        /// Retrieve the highlight state of the input command indicating it has duplicates
        /// </summary>
        /// <param name="command">The routed command to test.</param>
        /// <returns>If the command has duplicates.</returns>
        bool GetHighLight(RoutedCommand command);

        /// <summary>
        /// Retrieve the gestures that have been specified for the command.
        /// </summary>
        /// <param name="command">The routed command to query.</param>
        /// <returns>The List of gestures found for the specified command.</returns>
        List<GestureItem> GetGestures(RoutedCommand command);

        /// <summary>
        /// Assign gestures to the specified command.
        /// </summary>
        /// <param name="command">The routed command to assign gestures</param>
        /// <param name="gestures">The List of gestures to assign.</param>
        /// <param name="filterUsable">If the gestures should be filtered to only acceptable ones.</param>
        void SetGestures(RoutedCommand command, IEnumerable<GestureItem> gestures, bool filterUsable);

        /// <summary>
        /// Test if the specified gesture is useable by the application.
        /// </summary>
        /// <param name="gesture">The gesture to test.</param>
        /// <returns>If the gesture can be used by the application.</returns>
        bool IsUsableGesture(GestureItem gesture);

        /// <summary>
        /// Test if the specified gesture is part of the application or replaces a system gesture.
        /// </summary>
        /// <param name="gestures">The gesture to test.</param>
        /// <returns>If the gesture belongs to the application.</returns>
        bool IsApplicationGesture(GestureItem gestures);
    }
}
