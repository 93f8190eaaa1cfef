using System;
using System.IO;
using System.Xml.Serialization;

#if UNITY_EDITOR || OPEN_BATCH
using UnityEditor;
#endif

#if UNITY_EDITOR || OPEN_BATCH || OPEN_CLIENT
using System.CodeDom.Compiler;
#endif


namespace Dravonix
{
	public class CodeGenFileReader : IDisposable
	{
		BinaryReader stream;

		/// 创建并打开一个读取指定文件的读取流
		public CodeGenFileReader(string file)
		{
			if (file == null)
				throw new NullReferenceException("file");
			stream = new BinaryReader(File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read));
		}

		/// 阅读文件头并检查md5
		public void ReadHead(Type type)
		{
			string localmd5 = CodeGenTools.GeneratorHash(type);
			if (stream != null)
			{
				string md5 = stream.ReadString();
				if (md5 != localmd5)
				{
					Dispose();
					throw new DravonixException(Result.BadConfigSerializorMD5, localmd5, md5);
				}
			}
		}

		/// 被序列化的对象读取器
		public BinaryReader Stream { get { return stream; } }

		public void Dispose()
		{
			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
		}
	}

	public class CodeGenFileWriter : IDisposable
	{
		BinaryWriter stream;

		/// 创建并打开一个将数据写入被序列化的指定文件的写入流
		public CodeGenFileWriter(string file)
		{
			if (file == null)
				throw new NullReferenceException("file");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			stream = new BinaryWriter(File.Open(file, FileMode.Create));
		}
		
		/// 写文件头
		public void WriteHead(Type type)
		{
			if (stream != null)
				stream.Write(CodeGenTools.GeneratorHash(type));
		}
		
		/// 被序列化的对象写入器
		public BinaryWriter Stream { get { return stream; } }
		
		public void Dispose()
		{
			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
		}
	}

	public class CodeGenTools
	{
		public static string GeneratorHash(Type type)
		{
			if (Generated.GeneratorVersion.typeMd5.ContainsKey(type))
				return Generated.GeneratorVersion.typeMd5[type];
			throw new Exception(string.Format("type {0} not found in code gen", type));
		}
	}

}
