using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.

// Review the values of the assembly attributes

[assembly: AssemblyTitle("ObsaNor")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("Example Signing Company")]
[assembly: AssemblyProduct("ObsaNor")]
[assembly: AssemblyCopyright("Copyright © Example Signing Company 2012")]
[assembly: AssemblyTrademark("")]

[assembly: ComVisible(false)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.PdfTests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.CertificateTests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.XmlTests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.OfficeTests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.SettingsTests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.BatchTests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaNor.PlacementTests")]

//The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("72344d23-6db3-4d02-921a-24fb09799e09")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("2.0.45.0")]
[assembly: AssemblyFileVersion("2.0.45.0")]
