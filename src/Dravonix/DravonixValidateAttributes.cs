/*
 * Defines field attributes that a config checker reads to validate XML config values; each reports
 * pass or fail through Validate and a message through LastErrorStr. Value checks go through
 * ValidateUtils.CheckElements, so collections are checked per element and stop at the first
 * failure. The element being checked is stored on the attribute, so LastErrorStr names the failing
 * element only when it is read right after a failed Validate on the same instance. Resource
 * attributes check files on disk by exact name, and Compare checks one field against another field
 * of the same object.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


namespace Dravonix {
	/// <summary>
	/// Base of the config validation attributes. The default passes every value, so a subclass
	/// that only marks a field (Icon) or only checks relations (Compare) adds no failure here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ValidateAttribute : Attribute
	{
		public virtual bool Validate(object value, string path)
		{
			return true;
		}

		public virtual string LastErrorStr()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Carries a free-text note for a field and takes no part in validation.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class CommentAttribute : Attribute
	{
		public string comment;

		public CommentAttribute(string comment)
		{
			this.comment = comment;
		}
	}

	public class IDAttribute : ValidateAttribute
	{
		public IDAttribute() {}

		/// <summary>
		/// Accepts every value; only LastErrorStr mentions duplicate ids.
		/// </summary>
		public override bool Validate(object value, string path) 
		{
			return true;
		}

		public override string LastErrorStr()
		{
			return "id必须唯一，该id出现重复";
		}
	}

	public class LocaleAttribute : ResValidateAttribute
	{
		/// <summary>
		/// Matches any character above U+00FF, which marks a key entered as literal text rather
		/// than as a Locale path.
		/// </summary>
		private static readonly Regex reg = new Regex("[^\\x00-\\xff]");

		private object lastKey;

		public LocaleAttribute() { }

		public override bool Validate(object value , string path)
		{
			return ValidateUtils.CheckElements(value, ValidateElem);
		}

		/// <summary>
		/// Records the element before testing it, so after a failed Validate lastKey holds the
		/// element that failed; non-strings and keys absent from Locale.locales fail.
		/// </summary>
		public bool ValidateElem(object value)
		{
			lastKey = value;
			return value is String && Locale.locales.ContainsKey(value as String);
		}

		/// <summary>
		/// Chooses the message in order: a non-string key, then a key with characters above U+00FF
		/// (text typed in place of a Locale path), then a not-found message that names the key.
		/// </summary>
		public override string LastErrorStr()
		{
			if(!(lastKey is String))
				return "必须是字符串";
			if(reg.IsMatch(lastKey as String))
				return "应当填写Locale路径，而不是直接填写中文";

			return string.Format("找不到Locale {0}", lastKey);
		}
	}

	public class OptionalAttribute : ValidateAttribute
	{
		public OptionalAttribute() { }

		/// <summary>
		/// Accepts every value, null included.
		/// </summary>
		public override bool Validate(System.Object value, string path) 
		{
			return true;
		}
	}

	public class RangeAttribute : ValidateAttribute
	{
		private readonly double min;
		private readonly double max;

		private object lastElem;

		/// <summary>
		/// Bounds arrive as objects and are parsed from their ToString text, so RangeAttribute(1,
		/// 5) stores 1.0 and 5.0; text that double.Parse rejects throws when the attribute instance
		/// is created.
		/// </summary>
		public RangeAttribute(object min, object max) { 
			this.min = double.Parse(min.ToString());
			this.max = double.Parse(max.ToString());
		}

		public override bool Validate(System.Object value, string path) 
		{
			return ValidateUtils.CheckElements(value, ValidateElem);
		}

		/// <summary>
		/// Inclusive on both ends: with [1, 5], the values 1 and 5 pass and 5.5 fails. Each element
		/// is parsed from its text, so a non-numeric element throws FormatException and a null
		/// element throws NullReferenceException.
		/// </summary>
		public bool ValidateElem(object value)
		{
			lastElem = value;
			double data = double.Parse(value.ToString());
			return data >= min && data <= max;
		}

		public override string LastErrorStr()
		{
			return string.Format("值{0}范围应当在[{1}, {2}]之间（闭区间）", lastElem, min, max);
		}
	}

	public class MinAttribute : ValidateAttribute
	{
		private readonly double min;
		private object lastElem;

		public MinAttribute(object min) { 
			this.min = double.Parse(min.ToString());
		}

		public override bool Validate(System.Object value, string path) 
		{
			return ValidateUtils.CheckElements(value, ValidateElem);
		}

		/// <summary>
		/// Same parse as Range but with only an inclusive lower bound: MinAttribute(0) fails -1 and
		/// passes 0.
		/// </summary>
		public bool ValidateElem(object value)
		{
			lastElem = value;
			double data = double.Parse(value.ToString());
			return data >= min;
		}

		public override string LastErrorStr()
		{
			return string.Format("值{0}应当 >= {1}", lastElem, min);
		}
	}

	public class MaxAttribute : ValidateAttribute
	{
		private readonly double max;
		private object lastElem;

		public MaxAttribute(object max) { 
			this.max = double.Parse(max.ToString());
		}

		public override bool Validate(System.Object value, string path) 
		{
			return ValidateUtils.CheckElements(value, ValidateElem);
		}

		/// <summary>
		/// Mirrors MinAttribute with an inclusive upper bound.
		/// </summary>
		public bool ValidateElem(object value)
		{
			lastElem = value;
			double data = double.Parse(value.ToString());
			return data <= max;
		}

		public override string LastErrorStr()
		{
			return string.Format("值{0}应当 <= {1}", lastElem, max);
		}
	}

    public class RefIDAttribute : ValidateAttribute
    {
        /// <summary>
        /// Type of the config record that the value must refer to; when left null, every value
        /// passes.
        /// </summary>
        public Type dict;

		/// <summary>
		/// When set, a boxed int equal to 0 passes without a lookup; nonzero ints and other types
		/// are still looked up.
		/// </summary>
		public bool ignoreZero;

		object lastId;

        public RefIDAttribute() { }

        public override bool Validate(System.Object value, string path)
        {
            if (dict == null)
                return true;

            // A type with no registered dictionary fails the whole field before any element is
            // checked.
            IObjectDictionary objDict = Config.GetObjectDictForType(dict);
            if (objDict == null)
				return false;

			return ValidateUtils.CheckElements(value, o => ValidateElement(o, objDict));
        }

		private bool ValidateElement(object item, IObjectDictionary dictionary)
		{
			lastId = item;

			// Only a boxed int is exempted, so a long or string 0 is still looked up.
			if(item is int && ignoreZero)
			{
				int intitem = (int)item;
				if(intitem == 0)
					return true;
			}

			return dictionary.ContainsObjectKey(item);
		}

		public override string LastErrorStr()
		{
			// Names the table in the message: the dictionary field's ODataAttribute key when it
			// has one, otherwise the field and record type of a composite table. When no field
			// exists for the type, it reports the table as missing.
			FieldInfo fi = Config.GetDictFieldForType(dict);
			if(fi == null)
				return string.Format("配置表{0}不存在", dict.Name);
			ODataAttribute odata = TypeUtil.GetAttribute<ODataAttribute>(fi);
			if(odata != null)
			{
				return string.Format("在{0}.xml表中找不到 {1}={2}", fi.Name, odata.key, lastId);
			}
			else
			{
				return string.Format("在综合表{0}[{1}]中找不到 id={2}", fi.Name, dict.Name, lastId);
			}
		}
    }

    public class RegExpAttribute : ValidateAttribute
    {
        private string exp;

        public RegExpAttribute(string exp)
        {
            this.exp = exp;
        }

        public override bool Validate(System.Object value, string path)
        {
            if (exp == null)
                return true;
            Regex reg = new Regex(exp);
            return reg.IsMatch(value.ToString());
        }

		public override string LastErrorStr()
		{
			return "格式错误";
		}
    }

    public class RegExpExample
    {
        public const string IP_ADDRESS = @"\d+\.\d+\.\d+\.\d+";
    }

	public abstract class RelValidateAttribute : ValidateAttribute {
		protected RelValidateAttribute() {
		}

		/// <summary>
		/// In this relational form, other is the object that holds the field. This overload fails
		/// by default, while the inherited two-argument Validate still passes every value.
		/// </summary>
		public virtual bool Validate(System.Object value, System.Object other , string path) {
			return false;
		}
	}

	public class CompareAttribute : RelValidateAttribute
	{
		public enum OP
		{
			LESS,
			GREAT,
			LESS_EQUAL,
			GREAT_EQUAL,
			EQUAL,
		}

		public OP op;
		public string target;

		private object lastTargetValue;

		public CompareAttribute() : base() { }

		/// <summary>
		/// The boxed type of value decides the type used to read target, so an int field is
		/// compared with target read as int; any type other than int, float, long or double fails.
		/// Example: value 3, op LESS and a target holding 5 give 3.CompareTo(5) &lt; 0, which is
		/// true.
		/// </summary>
		public override bool Validate(System.Object value, System.Object other, string path) {
			if(other == null || target == null)
				return false;

			if(value is int)
			{
				int intValue = other.GetValueEx<int>(target);
				lastTargetValue = intValue;
				return Compare<int>((int)value, intValue, op);
			}
			else if(value is float)
			{
				float floatValue = other.GetValueEx<float>(target);
				lastTargetValue = floatValue;
				return Compare<float>((float)value, floatValue, op);
			}
			else if (value is Int64)
			{
				Int64 longValue = other.GetValueEx<Int64>(target);
				lastTargetValue = longValue;
				return Compare<Int64>((Int64)value, longValue, op);
			}
			else if (value is Double)
			{
				Double doubleValue = other.GetValueEx<Double>(target);
				lastTargetValue = doubleValue;
				return Compare<Double>((Double)value, doubleValue, op);
			}

            return false;
		}

		public override string LastErrorStr()
		{
			switch(op)
			{
			case OP.LESS: return string.Format("值应 < {0}({1})", target, lastTargetValue);
			case OP.GREAT: return string.Format("值应 > {0}({1})", target, lastTargetValue);
			case OP.LESS_EQUAL: return string.Format("值应 <= {0}({1})", target, lastTargetValue);
			case OP.GREAT_EQUAL: return string.Format("值应 >= {0}({1})", target, lastTargetValue);
			case OP.EQUAL: return string.Format("值应 = {0}({1})", target, lastTargetValue);
			default: return string.Empty;
			}
		}

		/// <summary>
		/// Maps each OP to the sign of CompareTo; an OP outside the enum fails.
		/// </summary>
		private bool Compare<T>(T a, T b, OP op) where T : IComparable
		{
			switch(op)
			{
			case OP.LESS: return a.CompareTo(b) < 0;
			case OP.GREAT: return a.CompareTo(b) > 0;
			case OP.LESS_EQUAL: return a.CompareTo(b) <= 0;
			case OP.GREAT_EQUAL: return a.CompareTo(b) >= 0;
			case OP.EQUAL: return a.CompareTo(b) == 0;
			default: return false;
			}
		}
	}

	public class RequiredAttribute : ValidateAttribute {
		public RequiredAttribute() {}

		/// <summary>
		/// Fails on null, an empty string, an int 0, and an empty array or list; every other type
		/// passes, including a float or long 0.
		/// </summary>
		public override bool Validate(System.Object value, string path) {
			if(value == null)
				return false;
			if(value is string)
				return (value as string).Length > 0;
			if(value is int)
				return (int)value != 0;
			if(value is Array)
				return (value as Array).Length > 0;

			if(value is IList)
				return (value as IList).Count > 0;

			return true;
		}

		public override string LastErrorStr()
		{
			return "本项不可为0、null、空串、空数组";
		}
	}

	public class ResAction
	{
		private Action<ValidateAttribute, string, object> mAction;

		public ResAction(Action<ValidateAttribute, string, object> action)
		{
			this.mAction = action;
		}

		/// <summary>
		/// Does nothing when the wrapped action is null.
		/// </summary>
		public void Invoke(ValidateAttribute attribute, string path, object value)
		{
            if (mAction != null)
            {
                mAction.Invoke(attribute, path, value);
            }
		}
	}

	public abstract class ResValidateAttribute : ValidateAttribute
	{
		protected ResValidateAttribute() { }

		/// <summary>
		/// Runs the attached callback with this attribute, path and value before the check, so it
		/// sees every value, failing or not. It then calls the two-argument Validate that
		/// subclasses override.
		/// </summary>
		public virtual bool Validate(System.Object value, string path, ResAction attached)
		{
			if(attached != null)
			{
				attached.Invoke(this, path, value);
			}

            return this.Validate(value, path);
		}


		/// <summary>
		/// Passes only when FileUtils returns a name and that name equals the file-name part of the
		/// path exactly, so a name that differs only in case fails.
		/// </summary>
		protected static bool IsFileExistCaseSensitive(string file)
		{
			string name = FileUtils.FindCaseSensitiveName(file);
			return name != null && name == Path.GetFileName(file);
		}
	}

	public class IconAttribute : ResValidateAttribute
	{
		/// <summary>
		/// Not read in this class; Icon adds no check of its own and inherits the pass-all
		/// Validate.
		/// </summary>
		public bool ignoreNonset;

		public IconAttribute() { }
	}

	public class PrefabAttribute : ResValidateAttribute
	{
		private string lastFile;

		public PrefabAttribute() { }

		/// <summary>
		/// Resolves the name through the BundlePath cache before checking disk; non-string values,
		/// null included, pass.
		/// </summary>
		public override bool Validate(object value, string path)
		{
			if(value is string)
			{
				var file = BundlePath.GetByName(value as string);
				lastFile = file;
				return IsFileExistCaseSensitive(file);
			}
			return true;
		}

		public override string LastErrorStr()
		{
			return "找不到Prefab文件" + lastFile;
		}
	}

	public class SceneAttribute : ResValidateAttribute
	{
		private string lastFile;

		public SceneAttribute() { }


		public override bool Validate(object value, string path)
		{
			if(value is string)
			{
				var file = AppConfig.path.GetExternalSceneFile(value as string);
				lastFile = file;
				return IsFileExistCaseSensitive(file);
			}
			return true;
		}

		public override string LastErrorStr()
		{
			return "找不到Scene文件" + lastFile;
		}
	}

	public class MusicAttribute : ResValidateAttribute
	{
        /// <summary>
        /// Only matters for an empty string, since a null value is not a string and already passes
        /// below.
        /// </summary>
        public bool IgnoreNullAndEmpty;

		public string lastFile;

		public MusicAttribute() { }

		public override bool Validate(object value, string path)
		{
			if(value is string)
			{
                if (IgnoreNullAndEmpty && string.IsNullOrEmpty(value as string)) return true;

				var file = AppConfig.path.GetExternalMusicFile(value as string);
				lastFile = file;
				return IsFileExistCaseSensitive(file);
			}
			return true;
		}

		public override string LastErrorStr()
		{
			return "找不到音乐文件" + lastFile;
		}
	}

    public class ValidateUtils
    {
        public ValidateUtils()
        {
        }

        /// <summary>
        /// Array is tested before IList, and an IDictionary contributes only its values. An empty
        /// collection passes without calling checker, and any other value, null or a string
        /// included, goes to checker once. Example: int[] {3, -1, 7} with Min(0) checks 3, fails on
        /// -1 and never reaches 7.
        /// </summary>
        public static bool CheckElements(object value, Func<object, bool> checker)
        {
            if (value is Array)
            {
                foreach (var elem in (value as Array))
                {
                    if (!checker(elem))
                        return false;
                }
            }
            else if (value is IList)
            {
                foreach (var elem in (value as IList))
                {
                    if (!checker(elem))
                        return false;
                }
            }
            else if (value is IDictionary)
            {
                foreach (var elem in (value as IDictionary).Values)
                {
                    if (!checker(elem))
                        return false;
                }
            }
            else
            {
                return checker(value);
            }
            return true;
        }
    }
}
