/*
 * Times a BinaryFormatter round trip of 2000 Data records with OProfiler. PrepareData builds them,
 * Write stores them in testdata.bin in the working directory, Read loads them back through
 * DataBinder, and IsCorrent compares each loaded record with a freshly built one. The methods
 * share the data field, so they run in that order: Read needs the file that Write made, and
 * IsCorrent needs data to be set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dravonix
{
	/// <summary>
	/// 二进制序列化的效率问题。
	/// </summary>
	public class TestBinarySerialization
	{
		const int dataSize = 2000;
		Data[] data;

		/// <summary>
		/// Dictionary implements ISerializable, so BinaryFormatter rebuilds it through the
		/// protected (SerializationInfo, StreamingContext) constructor; a subclass without that
		/// constructor cannot be deserialized.
		/// </summary>
		[Serializable]
		public class MyDicionary<Key, Value> : Dictionary<Key, Value>
		{
			public MyDicionary() { }
			protected MyDicionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx) : base(info, ctx) { }
		}

		private sealed class DataBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the type from its name and assembly and accepts it only if it lives in
			/// Data's assembly or in the core library that holds object. Any other type, or a name
			/// that does not resolve, throws SerializationException.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || (type.Assembly != typeof(Data).Assembly && type.Assembly != typeof(object).Assembly))
					throw new SerializationException("type not allowed: " + typeName);
				return type;
			}
		}

		public void PrepareData()
		{
            using (new OProfiler("prepare data"))
            {
                data = new Data[dataSize];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Data.MakeData(i);
                }
            }
		}

		public void Write()
		{
            using (new OProfiler("write"))
            {
                // FileMode.Create overwrites an existing file.
                using (FileStream fs = new FileStream("testdata.bin", FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, data);
                }
            }
		}

		public void Read()
		{
            using (new OProfiler("read"))
            {
                // FileMode.Open throws FileNotFoundException if Write has not run.
                using (FileStream fs = new FileStream("testdata.bin", FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new DataBinder();
                    data = (Data[])bf.Deserialize(fs);
                }
            }
		}


		public bool IsCorrent()
		{
            using (new OProfiler("check data"))
            {
                // Record i is checked against MakeData(i), so the order of the array matters. Any
                // exception, such as a null data array or a missing dictionary key, is logged and
                // reported as false.
                try
                {
                    int i = 0;
                    foreach (Data d in data)
                    {
                        if (!d.CheckData(i++))
                            return false;
                    }
                    return true;
                }
                catch (Exception e)
                {
                    LogMan.Error("exception: {0}", e);
                    return false;
                }
            }
		}

		[Serializable]
		public class Data
		{
			public int i0;
			public int i1;
			public List<int> ari;
			public MyDicionary<string, List<int>> dict;
			public MyDicionary<EnumType, int> dict2;
			public int[,] mat;
			public string str;

			/// <summary>
			/// Every value derives from i. For i = 3: i0 is 30, i1 is 60, ari is {90, 120, 150},
			/// str is "i[3]", "a0_3" is null, "a1_3" is {180, 210}, dict2[B] is 94 and mat[1, 2] is
			/// 3.
			/// </summary>
			public static Data MakeData(int i)
			{
				Data data = new Data();
				data.i0 = i * 10;
				data.i1 = i * 20;
				data.ari = new List<int>(){ i * 30, i * 40, i * 50 };
				data.str = string.Format("i[{0}]", i);

				data.dict = new MyDicionary<string, List<int>>();
				data.dict["a0_" + i] = null;
				data.dict["a1_" + i] = new List<int>() { i * 60, i * 70, };

				data.dict2 = new MyDicionary<EnumType, int>();
				data.dict2[EnumType.B] = i + 91;

				data.mat = new int[3, 3]
				{
					{i, i + 1, i + 10},
					{i, i + 5, i  },
					{i, i, i},
				};
				return data;
			}

			/// <summary>
			/// Compares a subset of the record: the three ari entries, the null "a0_" entry, both
			/// "a1_" entries, that dict2 lacks A, B's value, only mat[1, 2], and str.
			/// </summary>
			public bool CheckData(int i)
			{
				Data t = MakeData(i);
				return 
					t.i0 == i0 
					&& t.i1 == i1
					&& t.ari.Count == ari.Count
					&& t.ari[0] == ari[0]
					&& t.ari[1] == ari[1]
					&& t.ari[2] == ari[2]
					&& dict["a0_" + i] == null
					&& t.dict["a1_" + i][0] == dict["a1_" + i][0]
					&& t.dict["a1_" + i][1] == dict["a1_" + i][1]
					&& mat != null
					&& dict2 != null
					&& !dict2.ContainsKey(EnumType.A)
					&& t.dict2[EnumType.B] == dict2[EnumType.B]
					&& t.mat[1,2] == mat[1, 2]
					&& t.str == str;
			}
		}

		public enum EnumType
		{ 
			A, B,
		}
	}
}
