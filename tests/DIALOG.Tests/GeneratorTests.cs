/*
 * Runs the framework generator against a new Northwind database file in a temporary folder. It
 * then checks that three generated classes match the same classes in src/Northwind_C_.cs token for
 * token, and that the generated file compiles without errors together with every source file under
 * src/Framework. The folder is deleted afterwards, whether the checks pass or not.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using DIALOG.Framework;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Xunit;

namespace DIALOG.Tests
{
	public class GeneratorTests
	{
		[Fact]
		public void BuildDataFrameworkWritesTheClassesOfSrcNorthwindAndAFileThatCompiles()
		{
			string root = AppContext.BaseDirectory;
			// Climbs from the test output folder until it reaches a folder holding DIALOG.slnx,
			// which is taken as the repository root.
			while(!File.Exists(Path.Combine(root, "DIALOG.slnx")))
				root = Path.GetDirectoryName(root);
			string folder = Path.Combine(Path.GetTempPath(), "dialog-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);

			try
			{
				new FrameworkGenerator("Data Source=" + Path.Combine(folder, "Northwind.db"), folder, Provider.SQLServer).BuildDataFramework();

				SyntaxTree generated = CSharpSyntaxTree.ParseText(File.ReadAllText(Path.Combine(folder, "Northwind_C_.cs")));
				SyntaxTree given = CSharpSyntaxTree.ParseText(File.ReadAllText(Path.Combine(root, "src", "Northwind_C_.cs")));
				// Token text leaves out comments and white space, so only the code itself has to
				// match.
				foreach(string name in new string[] {"SuppliersCollection", "TerritoriesCollection", "TerritoriesItem"})
					Assert.Equal(Code(given, name), Code(generated, name));

				List<SyntaxTree> trees = new List<SyntaxTree>();
				trees.Add(generated);
				foreach(string file in Directory.GetFiles(Path.Combine(root, "src", "Framework"), "*.cs", SearchOption.AllDirectories))
					trees.Add(CSharpSyntaxTree.ParseText(File.ReadAllText(file)));
				List<MetadataReference> references = new List<MetadataReference>();
				// The runtime's trusted platform assemblies supply the base libraries, and the
				// SqlClient and configuration assemblies are added on top of them.
				foreach(string assembly in ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator))
					references.Add(MetadataReference.CreateFromFile(assembly));
				references.Add(MetadataReference.CreateFromFile(typeof(SqlConnection).Assembly.Location));
				references.Add(MetadataReference.CreateFromFile(typeof(ConfigurationManager).Assembly.Location));

				CSharpCompilation compilation = CSharpCompilation.Create("Generated", trees, references, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
				// Only errors fail the test; warnings are ignored.
				Assert.Empty(compilation.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>The tokens of the class, without comments and white space.</summary>
		private static string Code(SyntaxTree tree, string name)
		{
			// Single throws when no class has the name or when more than one does.
			ClassDeclarationSyntax declaration = tree.GetRoot().DescendantNodes().OfType<ClassDeclarationSyntax>().Single(c => c.Identifier.Text == name);
			return string.Join(" ", declaration.DescendantTokens().Select(t => t.Text));
		}
	}
}
