/*
 * Represents one notification message: its text, level, creation time, and either a source type or
 * a tag that lets a group be removed together. The source type's display name is worked out on
 * first read and cached. ShouldPurge decides expiry by comparing the message's age with a limit
 * chosen by level, and marks the message hidden once it has expired.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using WelmeLio.Core.Common;
using WelmeLio.Core.Text.Extensions;
using System;
using System.ComponentModel;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Model
{
	public class NotificationMessage : NotificationObject
	{
		private readonly Type _typeSource;
		/// <summary>
		/// Cache for TypeSourceName; null means it has not been resolved yet.
		/// </summary>
		private string _typeSourceName;
		private readonly string _uniqueTag;
		private readonly string _messageDisplay;
		private readonly MessageLevel _messageLevel;
		private readonly DateTime _dtCreated;
		/// <summary>
		/// Starts true; ShouldPurge can only turn it off, though the public setter can turn it back
		/// on.
		/// </summary>
		private bool _isVisible = true;

		public Type TypeSource
		{
			get
			{
				return _typeSource;
			}
		}

		public string TypeSourceName
		{
			get
			{
				if (_typeSourceName == null)
				{
					_typeSourceName = ResolveSourceName();
				}

				return _typeSourceName;
			}
		}

		public string UniqueTag
		{
			get
			{
				return _uniqueTag;
			}
		}

		public string Message
		{
			get
			{
				return _messageDisplay;
			}
		}

		public MessageLevel Level
		{
			get
			{
				return _messageLevel;
			}
		}

		public DateTime Created
		{
			get
			{
				return _dtCreated;
			}
		}

		public bool IsNormal
		{
			get
			{
				return _messageLevel == MessageLevel.Information;
			}
		}

		/// <summary>
		/// Computed from the local clock on each read and truncated to whole milliseconds as an
		/// int.
		/// </summary>
		public int AgeMillSeconds
		{
			get
			{
				return (int) (DateTime.Now - _dtCreated).TotalMilliseconds;
			}
		}

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}

			set
			{
				_isVisible = value;
			}
		}

		/// <summary>
		/// The type-based constructors leave UniqueTag null and the tag-based ones leave TypeSource
		/// null, so TypeSourceName is empty for tagged messages.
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

		/// <summary>
		/// A hidden message is not checked again and always returns true. Otherwise Warning and
		/// Error use warningAge and every other level uses normalAge: an Information message 6000
		/// ms old with normalAge 5000 becomes hidden and is purged.
		/// </summary>
		public bool ShouldPurge(int normalAge, int warningAge)
		{
			if (_isVisible)
			{
				switch (_messageLevel)
				{
					case MessageLevel.Information:
					case MessageLevel.Success:
					case MessageLevel.None:
					default:
						_isVisible = AgeMillSeconds < normalAge;
						break;
					
					case MessageLevel.Warning:
					case MessageLevel.Error:
						_isVisible = AgeMillSeconds < warningAge;
						break;
				}
			}

			return !_isVisible;
		}

		/// <summary>
		/// Prefers a DisplayName attribute, searched with inheritance; otherwise takes the type
		/// name, removes every "CmdAction" and passes the result through AddSpace.
		/// </summary>
		private string ResolveSourceName()
		{
			if (_typeSource == null)
			{
				return string.Empty;
			}

			string strFinalName = null;

			//-- First see if the DisplayName attribute has been set.
			DisplayNameAttribute attDisplayName = _typeSource.GetCustomAttributes(typeof(DisplayNameAttribute), true)
															.FirstOrDefault() as DisplayNameAttribute;
			if (attDisplayName != null)
			{
				strFinalName = attDisplayName.DisplayName;
			}
			else
			{
				strFinalName = _typeSource.Name;
				strFinalName = strFinalName.Replace("CmdAction", string.Empty)
											.AddSpace();
			}
			

			return strFinalName;
		}
	}
}
