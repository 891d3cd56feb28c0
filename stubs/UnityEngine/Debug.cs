// Stand-in for Unity's Debug: messages go to the host's log handler.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		/// <summary>
		/// The context object is ignored here; Unity links the logged message to it.
		/// </summary>
		public static void Log(object message, Object context = null)
		{
			Host.Log(LogType.Log, message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message, Object context = null)
		{
			Host.Log(LogType.Warning, message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message, Object context = null)
		{
			Host.Log(LogType.Error, message == null ? "Null" : message.ToString());
		}

		public static void LogException(Exception exception, Object context = null)
		{
			Host.LogException(exception);
		}
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}
}
