// Stand-in for the NGUI 2 toolkit (not the real library): BetterList<T>, NGUI's growable list with a public size.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null) buffer = new T[32];
		else if (size == buffer.Length) System.Array.Resize(ref buffer, size << 1);
		buffer[size++] = item;
	}

	// Keeps the storage, as NGUI does, so refills reuse it.
	public void Clear() { size = 0; }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
