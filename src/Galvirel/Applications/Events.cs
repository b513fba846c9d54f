/*
 * Defines the event argument classes and delegate types the application uses to report status and
 * progress, plain descriptions, renamed or changed values, edited parts of an object, log messages
 * and blog setting changes. Each argument class takes all its values in its constructor and
 * exposes them through read-only properties, so a handler sees exactly what the raiser passed.
 * Each delegate follows the usual sender plus arguments shape. The log arguments reuse the level
 * and severity enums declared in Util, so the library and the application share one scale.
 */
using System;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications
{
	#region Status
	/// <summary>
	/// A status text with a progress percentage (negative for none) and the objects it is about.
	/// </summary>
	public class StatusUpdateEventArgs : EventArgs
	{
		private string status;
		private short progress;
		private object[] contextObjects;

		/// <summary>
		/// Chains to the two-argument constructor with progress -1, meaning no progress, which in
		/// turn supplies an empty context array, so ContextObjects is not null when either short
		/// constructor is used.
		/// </summary>
		public StatusUpdateEventArgs(string status) : this(status, -1)
		{
		}

		public StatusUpdateEventArgs(string status, short progress) : this(status, progress, new object[0])
		{
		}

		/// <summary>
		/// The array reference is stored as passed, not copied, so later changes the caller makes
		/// to its elements show through ContextObjects.
		/// </summary>
		public StatusUpdateEventArgs(string status, short progress, object[] contextObjects)
		{
			this.status = status;
			this.progress = progress;
			this.contextObjects = contextObjects;
		}

		public string Status
		{
			get
			{
				return this.status;
			}
		}

		/// <summary>
		/// A percentage when zero or more; any negative value, -1 from the shorter constructors,
		/// means the status carries no progress to show.
		/// </summary>
		public short Progress
		{
			get
			{
				return this.progress;
			}
		}

		public object[] ContextObjects
		{
			get
			{
				return this.contextObjects;
			}
		}
	}

	public delegate void StatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);
	#endregion

	#region Described
	/// <summary>
	/// Carries one text saying what happened, handed to handlers unchanged from the constructor.
	/// </summary>
	public class DescribedEventArgs : EventArgs
	{
		private string description;

		public DescribedEventArgs(string description)
		{
			this.description = description;
		}

		public string Description
		{
			get
			{
				return this.description;
			}
		}
	}

	public delegate void DescribedEventHandler(object sender, DescribedEventArgs e);
	#endregion

	#region StringModified
	/// <summary>
	/// A named value that changed from OldValue to NewValue.
	/// </summary>
	public class StringModifiedEventArgs : EventArgs
	{
		private string name;
		private string oldValue;
		private string newValue;

		/// <summary>
		/// The values are stored as given; nothing checks that OldValue and NewValue actually
		/// differ.
		/// </summary>
		public StringModifiedEventArgs(string name, string oldValue, string newValue)
		{
			this.name = name;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public string OldValue
		{
			get
			{
				return this.oldValue;
			}
		}

		public string NewValue
		{
			get
			{
				return this.newValue;
			}
		}
	}

	public delegate void StringModifiedEventHandler(object sender, StringModifiedEventArgs e);
	#endregion

	#region ElementModified
	/// <summary>
	/// A part of an object (an article's title, body, ...) that changed, and how.
	/// </summary>
	public class ElementModifiedEventArgs : EventArgs
	{
		private string elementName;
		private string changeDescription;

		public ElementModifiedEventArgs(string elementName, string changeDescription)
		{
			this.elementName = elementName;
			this.changeDescription = changeDescription;
		}

		public string ElementName
		{
			get
			{
				return this.elementName;
			}
		}

		public string ChangeDescription
		{
			get
			{
				return this.changeDescription;
			}
		}
	}

	public delegate void ElementModifiedEventHandler(object sender, ElementModifiedEventArgs e);
	#endregion

	#region Log
	public class LogEventArgs : EventArgs
	{
		private string message;
		private string function;
		/// <summary>
		/// LogLevel says how much logging must be switched on for this message to appear (a message
		/// shows when its level is not above the chosen one); LogEventSeverity says how serious the
		/// event is, from Debug up to Critical.
		/// </summary>
		private BlogObjects.Utilities.Util.LogLevel logLevel;
		private BlogObjects.Utilities.Util.LogEventSeverity logEventSeverity;

		public LogEventArgs(string message, string function, BlogObjects.Utilities.Util.LogLevel logLevel, BlogObjects.Utilities.Util.LogEventSeverity logEventSeverity)
		{
			this.message = message;
			this.function = function;
			this.logLevel = logLevel;
			this.logEventSeverity = logEventSeverity;
		}

		public string Message
		{
			get
			{
				return this.message;
			}
		}

		/// <summary>
		/// The function that reports, or "".
		/// </summary>
		public string Function
		{
			get
			{
				return this.function;
			}
		}

		public BlogObjects.Utilities.Util.LogLevel LogLevel
		{
			get
			{
				return this.logLevel;
			}
		}

		public BlogObjects.Utilities.Util.LogEventSeverity LogEventSeverity
		{
			get
			{
				return this.logEventSeverity;
			}
		}
	}

	/// <summary>
	/// Handlers get the sender and a LogEventArgs and decide from its level and severity whether
	/// and how to record the message.
	/// </summary>
	public delegate void LogEventHandler(object sender, LogEventArgs e);
	#endregion

	#region BasicBlog
	/// <summary>
	/// A setting of a blog that changed to Value.
	/// </summary>
	public class BasicBlogEventArgs : EventArgs
	{
		private Blog blog;
		private string value;

		public BasicBlogEventArgs(Blog blog, string settingName, string value)
		{
			this.blog = blog;
			this.value = value;
		}

		public Blog Blog
		{
			get
			{
				return this.blog;
			}
		}

		public object Value
		{
			get
			{
				return this.value;
			}
		}
	}

	public delegate void BasicBlogEventHandler(object sender, BasicBlogEventArgs e);
	#endregion
}
