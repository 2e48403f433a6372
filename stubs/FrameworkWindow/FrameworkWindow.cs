// Stand-in for the window framework (DalteRia.Framework.Window.V2) that the applications the
// Windows wizard generates reference. Nothing here runs or compiles those applications, so the
// stand-in is only the assembly the wizard adds as a reference.
using System.Reflection;

[assembly: AssemblyDescription("Stand-in for the window framework referenced by generated applications")]
