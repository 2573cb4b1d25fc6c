using System.Windows.Forms;
using System.Collections.Generic;

// DRANONO_IFF - Setup plugin
//           Due to nature of the setup process, this Installer Plugin 
//           concept, despite its recursive language may also be executed by 
//           the program before any Listing of the various Collections occurs.
//           Because the collections do not yet exist, this class should
//           NOT have a link to the Installers namespace (would cause winforms
//           to break that the namespace was not found/resolved.
namespace SetupNS
{
  /// <summary>
  /// Tells setup whether to continue, or to exit with or without an error dialog.
  /// </summary>
  public enum IPluginRtnStatus {ContinueNormal, ExitNoErrorDlg, ExitWithErrorDlg};

  /// <summary>
  /// Pre-install and post-install cleanup hooks receive the same folder, owner window and title
  /// arguments.
  /// </summary>
  public interface IPreInstallCleanUp
  {
    void RunPreInstallCleanup(string Folderspec, Form BackWin, string AppTitle);
  }

  public interface IPostInstallCleanUp
  {
    void RunPostInstallCleanup(string Folderspec, Form BackWin, string AppTitle);
  }

  public interface ISetupPreInitializePlugin
  {
    void RunPreInitialization(string Folderspec, Form BackWin, string AppTitle);
      
  }

  public interface ISetupPostSelfDiscoveryPlugin
  {
    /// <summary>
    /// The ref parameters let the plug-in replace the setup state and both installer collections,
    /// not only change their contents.
    /// </summary>
    bool RunPostSelfDiscovery(string Folderspec, Form BackWin, string AppTitle, 
      ref SetupInitNS.CSetupInit SetupInit, ref InstallersNS.CNormalInstallersCollection AllNormalInstallers,
      ref InstallersNS.CPatchInstallersCollection AllPatchInstallers);
  }
  
  public interface ISetupPreExitPlugin
  {
    void RunPreExit(string Folderspec, Form BackWin, string AppTitle);
  }

  public interface ISetupPlugIn
  {
    string RunSetupPlugIn(string Folderspec, Form BackWin, string AppTitle);
    string GetProductCode();
    string GetUIProductName();
    string GetMSIProductName();
    IPluginRtnStatus GetISetupPluginRtnStatus();
  }

  public interface ISetupPlugInSingleMedia
  {
    List<string> GetValidatingXMLFileNames();
    bool GetIsSingleMedia();
  }
  
  public interface ISetupPlugInConflicts
  {
    /// <summary>
    /// Passed by ref, so the plug-in may hand back a different collection object.
    /// </summary>
    void RetrieveConflictingInstallersCollection(
      ref InstallersNS.CNormalInstallersCollection AllConflictingInstallers);
  }
  
  // This is only called by Exe's, not assemblies.
  // The executing plugin can return a List of installers to determine if 
  // they have already been installed, and will then compare versions. 
  // This precludes the need for Group Policy Software Installation, as this 
  // is handled by the main Setup project
  public interface ISetupPlugInInstallerCollections
  {
    /// <summary>
    /// Both collections are passed by ref, so the plug-in may replace them rather than only add to
    /// them.
    /// </summary>
    void RetrieveInstallerCollections(
      ref InstallersNS.CNormalInstallersCollection AllNormalInstallers,
      ref InstallersNS.CPatchInstallersCollection AllPatchInstallers);
  }
}
