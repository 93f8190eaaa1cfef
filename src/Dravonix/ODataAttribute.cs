/*
 * Marks a static field that holds an IObjectDictionary. AddToMap copies that field's entries into
 * the dictionary Config keeps for the type in map, clearing the target first when clear is true.
 */
using System;
using System.Collections;

namespace Dravonix
{
  public class ODataAttribute : Attribute
  {
    public Type map;
    public string key = "id";

    public void AddToMap(System.Reflection.FieldInfo field, bool clear)
    {
      try
      {
        IObjectDictionary dic = Config.GetObjectDictForType(map);
        // GetValue(null) reads a static field; on an instance field it throws, and the catch below
        // turns that into a warning.
        IObjectDictionary data = field.GetValue(null) as IObjectDictionary;

        if (dic != null && data != null)
        {
          if (clear)
          {
            dic.Clear();
          }

          foreach (DictionaryEntry pair in data)
          {
            // If one insertion throws, the entries after it are not copied; the entries already
            // added stay in the target.
            dic.AddObjectKeyAndValue(pair.Key, pair.Value);
          }
        }
        else
        {
          LogMan.Error("Config.AddToMap fail : Invalid DravonixXML attribute");
        }
      }
      catch (Exception e)
      {
        LogMan.Warning("Failed to read XML:" + field.Name + ": " + e.Message);
      }
    }
  }
}
