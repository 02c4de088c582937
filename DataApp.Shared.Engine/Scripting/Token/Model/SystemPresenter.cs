/*
 * Gives templates the local date and time, read when asked, and the machine and user names.
 */
using System;

namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    /// <summary>System values as templates see them ("&lt;%System.Date%&gt;", "&lt;%System.Time%&gt;", "&lt;%System.MachineName%&gt;").</summary>
    public class SystemPresenter
    {
        /// <summary>
        /// Each read takes the clock afresh, so Date and Time read one after the other may straddle
        /// midnight.
        /// </summary>
        public String Date => DateTime.Now.ToString("yyyy-MM-dd");

        public String Time => DateTime.Now.ToString("HH:mm:ss");

        public String MachineName => Environment.MachineName;

        public String UserName => Environment.UserName;
    }
}
