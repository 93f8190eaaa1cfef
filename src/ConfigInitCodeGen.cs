using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Dravonix;

#if UNITY_EDITOR
using UnityEditor;
#endif

using System.IO;
using System.Text;

public class ConfigInitCodeGen
{
	public void ExportGeneratedFiles(string folder)
	{
		File.WriteAllText(folder + "/ConfigMapInit.cs", Gen("ConfigMapInit", typeof(Config)));
	}

	string Gen(string className, Type type)
	{
		var sb = new StringBuilder();
		foreach (var f in GetStaticDictionaryFields(type))
		{
			string str = string.Format("\t\t\tStaticTypeDictionary<{0}, {2}>.value = {0}.{1};\n", type.Name,
				f.Name, TypeUtil.GetTypeNameWithNest(f.FieldType));
			sb.Append(str);
		}

		return string.Format("// Auto generated code\nusing System;\nusing System.Collections.Generic;\n\nnamespace Dravonix.Generated\n{{\n\tpublic class {0}\n\t{{\n\t\tpublic static void InitTypeMap()\n\t\t{{\n{1}\t\t}}\n\t}}\n}}", className, sb);
	}

	static IEnumerable<FieldInfo> GetStaticDictionaryFields(Type type)
	{
		return type.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(o => TypeUtil.IsSubclassOfDictionary(o.FieldType) || TypeUtil.IsSubclassOfObjectDictionary(o.FieldType))
			.OrderBy(o => o.Name);
	}

}
