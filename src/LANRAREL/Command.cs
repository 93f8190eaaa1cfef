/*
 * Keeps a static table of prototype commands keyed by integer type, and builds new commands by
 * cloning the registered prototype. Encoding writes the type as a compact uint32, followed by the
 * marshalled body as one Octets field. Decode reads both inside a Begin/Commit stream transaction,
 * clones the prototype for that type and unmarshals the body into the clone. Types must be
 * registered before Decode meets them; otherwise it logs and returns null.
 */
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace LANRAREL
{
	public abstract class Command : Marshal
    {
		public Command(int t)
		{
			type = t;
		}

		private static readonly Dictionary<int, Command> map = new Dictionary<int, Command>();

		/// <summary>
		/// Dictionary.Add throws if the type is already present, so each type can be registered
		/// only once.
		/// </summary>
		public static void Register(int t, Command p)
		{
			map.Add(t,p);
		}
		public static Command GetStub(int type)
		{
		    Command c;
			return map.TryGetValue(type, out c) ? c : null;
		}
		public static Command Create(int type)
		{
		    Command c = GetStub(type);
		    return c != null ? (Command) c.Clone() : null;
		}

		public virtual int getCommandType()
		{
			return type;
		}

		internal void Encode(OctetsStream os)
		{
			os.compact_uint32((uint)type).marshal((Octets)new OctetsStream().marshal(this));
		}

		public Octets Encode()
		{
			OctetsStream os = new OctetsStream();
			Encode(os);
			return os;
		}

		public static Command Decode(Octets content)
		{
			Command command = null;
			int cmdType = 0;
			OctetsStream os = new OctetsStream(content);
			OctetsStream data = new OctetsStream();
			try
			{
				os.Begin();
				cmdType = (int)os.uncompact_uint32();
				os.unmarshal((Octets)data);
				os.Commit();
				if ((command = Create(cmdType)) != null)
					command.unmarshal(data);
				else
					Dravonix.LogMan.Log("Command type {0} not found", new object[] {cmdType});
			}
			catch (MarshalException)
			{
				os.Rollback();
				Dravonix.LogMan.Log("Command decode error, type {0}", new object[] {cmdType});
				command = null;
			}
			return command;
		}
      
		public abstract object Clone();
		public abstract OctetsStream marshal(OctetsStream os);
		public abstract OctetsStream unmarshal(OctetsStream os);
      
		public int				type;								// 指令类型
	}
} //namespace LANRAREL
