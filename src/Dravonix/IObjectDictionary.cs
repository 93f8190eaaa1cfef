/*
 * A non-generic dictionary view whose keys and values are objects, enumerated as
 * IDictionaryEnumerator entries.
 */
using System.Collections;

namespace Dravonix
{
public interface IObjectDictionary
{
	bool ContainsObjectKey(object key);

    void AddObjectKeyAndValue(object key, object value);

	void Clear();

	int Count { get; }

	ICollection Keys { get; }

	ICollection Values { get; }

	IDictionaryEnumerator GetEnumerator();
}
}
