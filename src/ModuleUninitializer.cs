using System;
using System.Collections.Generic;

namespace CrtImplementationDetails
{
	/// <summary>
	/// Keeps the module's unload handlers and runs each once, last registered first, when the
	/// domain unloads or the process exits.
	/// </summary>
	internal sealed class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new();

		private readonly Stack<EventHandler> handlers = new();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
			AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (handlers)
			{
				handlers.Push(handler);
			}
		}

		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (handlers)
			{
				while (handlers.Count > 0)
				{
					handlers.Pop()(source, arguments);
				}
			}
		}
	}
}
