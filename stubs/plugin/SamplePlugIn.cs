// Sample Setup plug-in (what a media maker hands in beside Setup.exe): implements each plug-in interface of
// SetupNS (CInstallerPlugIns.cs) and appends a line for each hook Setup runs to SamplePlugIn.log in the
// user's temp folder. As the setup plug-in of Sample Beta it hands Beta's installer the property
// PLUGINMEDIA=<media folder> for its msiexec command line. Built by stubs/media/make-media.sh with mcs.
using System;
using System.IO;
using System.Windows.Forms;
using InstallersNS;
using SetupInitNS;
using SetupNS;

namespace SamplePlugIn
{
	public class CSamplePlugIn : ISetupPreInitializePlugin, ISetupPostSelfDiscoveryPlugin, IPreInstallCleanUp,
		IPostInstallCleanUp, ISetupPreExitPlugin, ISetupPlugIn
	{
		private static void Log(string Hook, string Folderspec, string Detail)
		{
			File.AppendAllText(Path.Combine(Path.GetTempPath(), "SamplePlugIn.log"),
				Hook + " " + Folderspec + (Detail.Length > 0 ? " " + Detail : "") + Environment.NewLine);
		}

		public void RunPreInitialization(string Folderspec, Form BackWin, string AppTitle)
		{
			Log("PreInitialization", Folderspec, AppTitle);
		}

		public bool RunPostSelfDiscovery(string Folderspec, Form BackWin, string AppTitle, ref CSetupInit SetupInit,
			ref CNormalInstallersCollection AllNormalInstallers, ref CPatchInstallersCollection AllPatchInstallers)
		{
			Log("PostSelfDiscovery", Folderspec, AllNormalInstallers.Count + " installers, " + AllPatchInstallers.Count + " patches");
			return true;
		}

		public void RunPreInstallCleanup(string Folderspec, Form BackWin, string AppTitle)
		{
			Log("PreInstallCleanup", Folderspec, "");
		}

		public void RunPostInstallCleanup(string Folderspec, Form BackWin, string AppTitle)
		{
			Log("PostInstallCleanup", Folderspec, "");
		}

		public void RunPreExit(string Folderspec, Form BackWin, string AppTitle)
		{
			Log("PreExit", Folderspec, "");
		}

		public string RunSetupPlugIn(string Folderspec, Form BackWin, string AppTitle)
		{
			Log("SetupPlugIn", Folderspec, GetUIProductName());
			return "PLUGINMEDIA=" + Folderspec.TrimEnd('/', '\\');
		}

		public string GetProductCode()
		{
			return "{B2B2B2B2-0000-4000-8000-000000000001}";
		}

		public string GetUIProductName()
		{
			return "Sample Beta";
		}

		public string GetMSIProductName()
		{
			return "Sample Beta";
		}

		public IPluginRtnStatus GetISetupPluginRtnStatus()
		{
			return IPluginRtnStatus.ContinueNormal;
		}
	}
}
