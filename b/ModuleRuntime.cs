using System;
using System.Collections.Generic;

namespace b
{
	/// <summary>
	/// Thrown when a stage of the module's start fails; the message names the stage.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(String message) : base(message)
		{
		}

		public ModuleLoadException(String message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Thrown when the clean-up after a failed start fails too; it keeps both failures.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(String message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException { get; private set; }
	}

	/// <summary>
	/// Runs the handlers that the module registers once, when the domain unloads or the process
	/// exits, whichever comes first, the last added first.
	/// </summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += new EventHandler(RunHandlers);
			AppDomain.CurrentDomain.ProcessExit += new EventHandler(RunHandlers);
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (handlers)
			{
				handlers.Push(handler);
			}
		}

		private void RunHandlers(object source, EventArgs arguments)
		{
			EventHandler[] registered;
			lock (handlers)
			{
				// A stack enumerates from the top, so the last handler added runs first.
				registered = handlers.ToArray();
				handlers.Clear();
			}
			foreach (EventHandler handler in registered)
			{
				handler(source, arguments);
			}
		}
	}

	/// <summary>
	/// Names this module, for resolving its method tokens.
	/// </summary>
	internal class ThisModule
	{
	}
}
