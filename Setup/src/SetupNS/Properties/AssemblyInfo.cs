using System.Reflection;
using System.Runtime.InteropServices;
using AssemblyRCInfoNS;

// The version resource of Setup.exe: CStartup reads its product name for every caption and message.
[assembly: AssemblyTitle("Setup")]
[assembly: AssemblyProduct("Brimerel Scientific Setup")]
[assembly: AssemblyCompany(CAssemblyRCInfo.COPYRIGHT_COMPANYNAME)]
[assembly: AssemblyCopyright("Copyright (c) " + CAssemblyRCInfo.FIRST_COPYRIGHT_DATE + "-" + CAssemblyRCInfo.LAST_COPYRIGHT_DATE + " " + CAssemblyRCInfo.COPYRIGHT_COMPANYNAME + " " + CAssemblyRCInfo.COPYRIGHT_ALL_RIGHTS_RESERVED)]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
