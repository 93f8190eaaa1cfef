/*
 * Wraps one read delegate and one write delegate so that they serve both the typed
 * ICodeGenSerializer<T> and the untyped ICodeGenSerializer. A caller holding only object and a
 * caller holding T both reach the same delegates.
 */
using System;
using System.IO;

namespace Dravonix
{
  public class CodeGenSerializer<T> : ICodeGenSerializer, ICodeGenSerializer<T>
  {
    private readonly Func<BinaryReader, T> read;
    private readonly Action<BinaryWriter, T> write;

    public CodeGenSerializer(Func<BinaryReader, T> read, Action<BinaryWriter, T> write)
    {
      this.read = read;
      this.write = write;
    }

    object ICodeGenSerializer.Read(BinaryReader reader)
    {
      return read(reader);
    }

    void ICodeGenSerializer.Write(BinaryWriter writer, object data)
    {
      // This cast fails if data is not a T, before the write delegate runs.
      write(writer, (T)data);
    }

    public void Write(BinaryWriter writer, T data)
    {
      write(writer, data);
    }

    public T Read(BinaryReader reader)
    {
      return read(reader);
    }
  }
}
