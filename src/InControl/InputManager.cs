/*
 * Defines log messages, typed as info, warning or error, and their handler delegate.
 */
namespace InControl
{
	using UnityEngine;


	public delegate void LogMessageHandler( LogMessage logMessage );

	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}


	public struct LogMessage
	{
		public LogMessageType type;
		public string text;
	}
}
