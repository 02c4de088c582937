/*
 * Pairs a cleaner reference with the clean rule behind a cell change, both as settable properties.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataStream.Engine.Job.CleanerManagement;

namespace DataStream.WPFGUI.WindowView.Preview.Model
{
    public class CellChange
    {
        /// <summary>
        /// Identifies the change
        /// </summary>
        public CleanerReference Reference { get; set; }

        public CleanRule_Base Rule { get; set; }
    }
}
