/*
 * Finds a task's protocol handlers by reflection. A handler is an instance method with exactly one
 * parameter, whose type derives from Protocol, and whose name is "On" followed by that type's
 * name. For example, OnFoo(Foo p) handles Foo. Each match is wrapped in a delegate bound to the
 * task instance, and NetworkTaskMan registers it by protocol type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LANRAREL.IO;

namespace Dravonix
{
	public class NetworkTaskParser
	{
		public NetworkTaskParser()
		{
		}

		public static List<ProtocolCallback> ListHandlers(NetworkTask task)
		{
			List<ProtocolCallback> handlers = new List<ProtocolCallback>();

			// Non-public instance methods are included, so handlers can be private.
			MethodInfo[] methods = task.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy);
			for (int index = 0; index < methods.Length; ++index)
			{
				Type protocolType;
				if (IsProtocolHandler(methods[index], out protocolType))
				{
					System.Action<Protocol> action = WillCallProtocolHandler(task, methods[index]);
					handlers.Add(new ProtocolCallback(protocolType, action));
				}
			}

			return handlers;
		}

		private static bool IsProtocolHandler(MethodInfo method, out Type protocolType)
		{
			protocolType = null;

			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length != 1)
			{
				return false;
			}

			Type protocol = parameters[0].ParameterType;
			// IsSubclassOf excludes Protocol itself, so a method taking the base Protocol type is
			// never a handler.
			if (!protocol.IsSubclassOf(typeof(Protocol)))
			{
				return false;
			}

			// A method with the right parameter but a different name is ignored.
			if (method.Name != "On" + protocol.Name)
			{
				return false;
			}

			protocolType = protocol;
			return true;
		}

		private static System.Action<Protocol> WillCallProtocolHandler(NetworkTask task, MethodInfo method)
		{
			// MethodInfo.Invoke wraps any exception from the handler in TargetInvocationException,
			// which ProcessProtocol's catch turns into FailedInternalError.
			return (o) => method.Invoke(task, new object[] { o });
		}
	}
}
