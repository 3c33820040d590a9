using System.Reflection;

[assembly: AssemblyTitle("Media Services Configuration")]
[assembly: AssemblyCopyright("Copyright © Alex Sample")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
