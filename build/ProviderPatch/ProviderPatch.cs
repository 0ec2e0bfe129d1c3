// Build step of MessageDispatcherDAL, run under Mono after each build of the DAL. It writes two
// patched copies into the DAL's output, from which they are copied beside every program that
// uses the DAL:
// - System.Data.Entity.dll: Mono's own, with EF's schema resources (System.Data.Resources.*),
//   which Mono's build lacks, taken from EntityFramework.dll of the EntityFramework package.
// - System.Data.SQLite.Linq.dll: the EF4 provider services of System.Data.SQLite.Linq 1.0.115.5,
//   pointed at System.Data.SQLite 2.0.4 (its version, and the four-argument ParseConnectionString)
//   and at SQL that Debian's libsqlite3 knows (changes() for last_rows_affected()).
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace ProviderPatch
{
	class Program
	{
		/// <summary>
		/// Arguments: Mono's System.Data.Entity.dll, EntityFramework.dll, System.Data.SQLite.Linq.dll,
		/// System.Data.SQLite.dll, and the folder to write the two patched files to.
		/// </summary>
		static void Main(string[] i_args)
		{
			ModuleDefinition	l_entity = ModuleDefinition.ReadModule(i_args[0]);
			foreach (EmbeddedResource l_resource in ModuleDefinition.ReadModule(i_args[1]).Resources.OfType<EmbeddedResource>())
			{
				if (l_resource.Name.StartsWith("System.Data.Resources."))
					l_entity.Resources.Add(new EmbeddedResource(l_resource.Name, ManifestResourceAttributes.Public, l_resource.GetResourceData()));
			}
			l_entity.Write(Path.Combine(i_args[4], "System.Data.Entity.dll"));

			ModuleDefinition	l_linq = ModuleDefinition.ReadModule(i_args[2]);
			l_linq.AssemblyReferences.Single(r => r.Name == "System.Data.SQLite").Version = AssemblyDefinition.ReadAssembly(i_args[3]).Name.Version;
			foreach (MethodDefinition l_method in l_linq.GetTypes().SelectMany(t => t.Methods).Where(m => m.HasBody))
			{
				foreach (Instruction l_instruction in l_method.Body.Instructions.ToArray())
				{
					MethodReference	l_called = l_instruction.Operand as MethodReference;
					if (l_instruction.OpCode == OpCodes.Ldstr && (string)l_instruction.Operand == "WHERE last_rows_affected() > 0")
						l_instruction.Operand = "WHERE changes() > 0";
					else if (l_called != null && l_called.Name == "ParseConnectionString" && l_called.Parameters.Count == 3)
					{
						// The fourth argument of 2.0.4, strict, is passed as false.
						l_called.Parameters.Add(new ParameterDefinition(l_linq.TypeSystem.Boolean));
						l_method.Body.GetILProcessor().InsertBefore(l_instruction, Instruction.Create(OpCodes.Ldc_I4_0));
					}
				}
			}
			l_linq.Write(Path.Combine(i_args[4], "System.Data.SQLite.Linq.dll"));
		}
	}
}
