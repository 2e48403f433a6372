Imports System.Reflection

<Assembly: AssemblyTitle("$safeprojectname$")>
