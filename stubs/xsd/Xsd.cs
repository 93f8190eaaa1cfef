// Stand-in for the xsd tool (XML Schema Definition tool), which .NET 10 does not ship. It does the
// one job GameConfigValidator asks of it: `xsd <assembly> /outputdir:<dir> /type:<full type name>`
// writes the XML schema of that type, as XmlSerializer reads it, to <dir>/schema.xsd
// (schema0.xsd on Windows). .NET's XmlSchemaExporter does the work.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

public static class Xsd
{
    public static int Main(string[] args)
    {
        string assemblyFile = null, outputDir = ".", typeName = null;
        foreach (var arg in args)
        {
            if (arg.StartsWith("/outputdir:", StringComparison.OrdinalIgnoreCase))
                outputDir = arg.Substring("/outputdir:".Length);
            else if (arg.StartsWith("/type:", StringComparison.OrdinalIgnoreCase))
                typeName = arg.Substring("/type:".Length);
            else
                assemblyFile = arg;
        }
        if (assemblyFile == null || typeName == null)
        {
            Console.Error.WriteLine("Usage: xsd <assembly> /outputdir:<dir> /type:<type>");
            return 1;
        }

        // The type may live in the assembly or in one it references from the same folder.
        string folder = Path.GetDirectoryName(Path.GetFullPath(assemblyFile));
        AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
        {
            string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        };
        var assembly = Assembly.LoadFrom(Path.GetFullPath(assemblyFile));
        var type = assembly.GetType(typeName) ?? assembly.GetReferencedAssemblies()
            .Select(name => Assembly.Load(name).GetType(typeName)).FirstOrDefault(t => t != null);
        if (type == null)
        {
            Console.Error.WriteLine("Error: type {0} not found in {1} or its references", typeName, assemblyFile);
            return 1;
        }

        var schemas = new XmlSchemas();
        var exporter = new XmlSchemaExporter(schemas);
        exporter.ExportTypeMapping(new XmlReflectionImporter().ImportTypeMapping(type));
        schemas.Compile(null, false);

        Directory.CreateDirectory(outputDir);
        string file = Path.Combine(outputDir, Path.DirectorySeparatorChar == '\\' ? "schema0.xsd" : "schema.xsd");
        using (var writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
        {
            schemas[0].Write(writer);
        }
        Console.WriteLine("Writing file '{0}'.", file);
        return 0;
    }
}
