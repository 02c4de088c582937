/*
 * Represents one notification: a fixed text, level and creation time. Each constructor ties the
 * message either to a source type or to a string tag and leaves the other null. The only state
 * that can change is visibility. ShouldPurge hides a message once it is older than the age allowed
 * for its level, and a hidden message stays hidden. The display name of the source type is worked
 * out on first use, from a DisplayName attribute or from the type name, and then cached.
 */
using DataTools.Engine.Actions.Constant;
using WelmeLio.Core.Common;
using System;
using System.ComponentModel;
using System.Linq;
using WelmeLio.Core.Text.Extensions;

namespace DataTools.WPFGUI.WindowView.Main.Notification.Model
{
    public class NotificationMessage : NotificationObject
    {
        #region Constructors

        /// <summary>
        /// A message tied to a source type, with the Information level. It has no tag, so
        /// RemoveMessageTags can never remove it.
        /// </summary>
        internal NotificationMessage(Type typeSource, string message)
        {
            _typeSource = typeSource;
            _typeSourceName = null;
            _uniqueTag = null;
            _messageDisplay = message;
            _messageLevel = MessageLevel.Information;
            _dtCreated = DateTime.Now;
        }

        internal NotificationMessage(Type typeSource, string message, MessageLevel messageLevel)
        {
            _typeSource = typeSource;
            _typeSourceName = null;
            _uniqueTag = null;
            _messageDisplay = message;
            _messageLevel = messageLevel;
            _dtCreated = DateTime.Now;
        }

        /// <summary>
        /// A tagged message, with no source type. Messages sharing a tag can later be removed
        /// together through NotificationCollection.RemoveMessageTags.
        /// </summary>
        internal NotificationMessage(string uniqueTag, string message)
        {
            _typeSource = null;
            _typeSourceName = null;
            _uniqueTag = uniqueTag;
            _messageDisplay = message;
            _messageLevel = MessageLevel.Information;
            _dtCreated = DateTime.Now;
        }

        internal NotificationMessage(string uniqueTag, string message, MessageLevel messageLevel)
        {
            _typeSource = null;
            _typeSourceName = null;
            _uniqueTag = uniqueTag;
            _messageDisplay = message;
            _messageLevel = messageLevel;
            _dtCreated = DateTime.Now;
        }

        #endregion
        #region Properties

        public Type TypeSource => _typeSource;

        public string TypeSourceName
        {
            get
            {
                // ResolveSourceName returns an empty string rather than null when there is no
                // source type, so the name is computed once and the cached value is reused after
                // that.
                if (_typeSourceName == null)
                    _typeSourceName = ResolveSourceName();

                return _typeSourceName;
            }
        }

        public string UniqueTag => _uniqueTag;

        public string Message => _messageDisplay;

        public MessageLevel Level => _messageLevel;

        public DateTime Created => _dtCreated;

        /// <summary>
        /// Only the Information level counts as normal here; Success does not.
        /// </summary>
        public bool IsNormal => (Level == MessageLevel.Information);

        /// <summary>
        /// Milliseconds since creation, measured against the local clock on each read, so the value
        /// grows with every call.
        /// </summary>
        public int AgeMillSeconds => (int)(DateTime.Now - _dtCreated).TotalMilliseconds;

        /// <summary>
        /// Setting false makes the next ShouldPurge report a purge whatever the age. Setting true
        /// lets the age check run again.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        #endregion
        #region Methods

        /// <summary>
        /// The ages are milliseconds compared with AgeMillSeconds. For example, a Warning 4000 ms
        /// old with warningAge 5000 stays visible. An Information message 4000 ms old with
        /// normalAge 3000 is hidden and reported for purging.
        /// </summary>
        public bool ShouldPurge(int normalAge, int warningAge)
        {
            // A message that is already hidden, by an earlier check or by the setter, is not
            // checked again and keeps returning true.
            if (_isVisible == true)
            {
                // Further filter by the message type and age
                switch (_messageLevel)
                {
                    case MessageLevel.Warning:
                    case MessageLevel.Error:
                        _isVisible = AgeMillSeconds < warningAge;
                        break;

                    case MessageLevel.Information:
                    case MessageLevel.Success:
                    default:
                        _isVisible = AgeMillSeconds < normalAge;
                        break;
                }
            }

            // We should purge if we are no longer visible
            return (_isVisible == false);
        }

        private string ResolveSourceName()
        {
            if (_typeSource == null)
                return (string.Empty);

            string strDisplayName;

            // Generate a name to display
            var attributes =
                from attribute in _typeSource.GetCustomAttributes(typeof(DisplayNameAttribute), true)
                where (attribute as DisplayNameAttribute) != null
                select attribute;

            var nameAttribute = attributes.FirstOrDefault() as DisplayNameAttribute;

            // Use an explicitly set name if there is one
            if (nameAttribute != null)
                strDisplayName = nameAttribute.DisplayName;
            else
            {
                // Otherwise we need to generate a title
                strDisplayName = _typeSource.Name;

                // A type named FooCmdAction, for example, leaves Foo before AddSpace is applied.
                strDisplayName = strDisplayName.Replace("CmdAction", string.Empty);

                // Attempt to create a readable title
                strDisplayName = strDisplayName.AddSpace();
            }

            // Set the title
            return strDisplayName;
        }

        #endregion
        #region Member Variables

        private readonly Type _typeSource;
        private string _typeSourceName;
        private readonly string _uniqueTag;

        private readonly string _messageDisplay;
        private readonly MessageLevel _messageLevel;
        private readonly DateTime _dtCreated;
        private bool _isVisible = true;

        #endregion
    }
}
