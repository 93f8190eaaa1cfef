/*
 * Command-line entry point that either validates game config and resources or exports XSD schemas
 * for config fields. The constructor points AppConfig.path_context at the Windows standalone paths
 * that both modes read from. Validate loads the boot config, turns on config and resource
 * validation, and loads the external XML config and locale folders. It then runs
 * ResourceValidation and prints the logged warnings. GenerateXSDFiles runs the xsd tool once per
 * tagged Config field and hands each schema it produces to XSDTransformer.
 */
using Dravonix;
using Dravonix.Unity;
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;

public class GameConfigValidator
{
	/// <summary>
	/// Cap on how many matching log lines FormatLogs prints.
	/// </summary>
	const int MAX_LINE = 1000;

	public GameConfigValidator()
	{
		AppConfig.path_context = ConfPathContext.CreateAndSetOsSettingByOs(Path.GetFullPath(AppPathInit.externalStandaloneWindows),
			null, "zhcn", "StandaloneWindows", string.Empty, "save");
	}
	
	public static void Main(string[] args)
	{
		GameConfigValidator validator = new GameConfigValidator();
		// Only an exact first argument of export selects schema export; any other argument, or
		// none, runs validation.
		if(args.Length > 0 && args[0] == "export")
		{
			validator.GenerateXSDFiles();
		}
		else
		{
			validator.Validate();
		}
	}

	private void Validate()
	{
		// Boot config is read into AppConfig first, because the folders used by the next steps are
		// read from AppConfig.path.
		ConfigSerializer.ReadStaticFields(typeof(AppConfig), new string[]{AppConfig.path.BootConfigFolder},
			DravonixDataFormat.DATA_FORMAT_XML, true);
		// Both flags are set before Config and the locales are loaded, so those reads and
		// ResourceValidation run with validation on.
		AppConfig.validation.validate_config = AppConfig.validation.validate_resource = true;
		ConfigSerializer.ReadStaticFields(typeof(Config), AppConfig.path.ExternalXMLConfigFolders, DravonixDataFormat.DATA_FORMAT_XML, true);
		LocaleReader.AddLocaleFromFolder(AppConfig.path.ExternalLocaleFolder);
		ResourceValidation rValidation = new ResourceValidation();
		rValidation.ValidateConfigs();

		FormatLogs(LogMan.Tag.Warning, MAX_LINE);
	}

	private void FormatLogs(LogMan.Tag tagFilter, int maxLine)
	{
		var logLines = LogMan.CopyCurrentMemoryLog();
		int count = 0;
		for(int i = 0; i < logLines.Length; ++i)
		{
			// Tags are tested as bit flags: a line passes if it shares any bit with tagFilter.
			if((logLines[i].tag & tagFilter) != 0)
			{
				Console.WriteLine(logLines[i].msg);
				// count rises only for matching lines, so at most maxLine of them print, which is
				// 1000 from Validate.
				if(++count >= maxLine)
				{
					break;
				}
			}
		}
	}

	private void GenerateXSDFiles()
	{
		foreach(FieldInfo field in TypeUtil.GetTagedFields(typeof(Config), typeof(ODataAttribute)))
		{
			bool isList = false;
			Type type = field.FieldType;
			// Collections and arrays are reduced to their element type and flagged isList; a
			// collection whose element is itself a collection is skipped below.
			if(TypeUtil.IsCollection(field.FieldType))
			{
				type = TypeUtil.GetCollectionValueType(field.FieldType);
				isList = true;
			}
			else if(field.FieldType.IsArray)
			{
				type = type.GetElementType();
				isList = true;
			}
			if(TypeUtil.IsCollection(type))
			{
				continue;
			}
			try
			{
				OperatingSystem os = Environment.OSVersion;
				PlatformID pid = os.Platform;
				// Uses sh on Unix and macOS and cmd.exe otherwise. The xsd command and then exit
				// are typed into the shell's standard input.
				bool isUnix = pid == PlatformID.Unix || pid == PlatformID.MacOSX;
				Process process = new Process();
				process.StartInfo.FileName = isUnix ? "sh" : "cmd.exe";
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardInput = true;
				process.StartInfo.RedirectStandardOutput = true;
				process.Start();
				string outputPath = Path.GetDirectoryName(typeof(GameConfigValidator).Assembly.Location) + "/xsd/";
				process.StandardInput.WriteLine("xsd \"{0}\" /outputdir:\"{1}\" /type:{2}",
					typeof(GameConfigValidator).Assembly.Location, outputPath, type.FullName);
				process.StandardInput.WriteLine("exit");
				process.StandardInput.Flush();
				process.WaitForExit();
				process.Close();
				// The expected output name depends on the platform. If that file is missing, the
				// field is skipped without a message.
				string source = outputPath + (isUnix ? "schema.xsd" : "schema0.xsd");
				if(File.Exists(source))
				{
					// An existing schema for the field is deleted first, the transformed one is
					// written under the field name, and the raw output is removed.
					string dist = outputPath + field.Name + ".xsd";
					if(File.Exists(dist))
					{
						File.Delete(dist);
					}
	
					XSDTransformer transformer = new XSDTransformer(source, field.Name, type);
					transformer.TransformXSD(dist, isList);
					File.Delete(source);
				}
			}
			catch(Exception e)
			{
				// A failure for one field is printed, and the loop continues with the next field.
				Console.WriteLine(e.ToString());
			}
		}
	}

}
