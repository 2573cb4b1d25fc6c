/*
 * Defines the contracts that installer collections share. One filter removes installers whose OS
 * bitness makes them ineligible, and a single installer run reports a global completion status.
 * The base collection covers logging, adding, running, selecting, counting selected installers and
 * setting the maximum priority order.
 */
using System.Text;
using System.Windows.Forms;
using System.Management; // New to 4.0
using LocalStrNS;
using AppExceptionsNS;
using GeneralUtilsNS;
using GlobalConstantsNS;
using SetupInitNS;
using StatusProgressBarNS;
using BackgroundWinNS;
using InstalledMSIProductsNS;
using SetupNS;

namespace InstallersNS
{
  public interface IInstallerCollectionOSBitnessFilter
  {
    void RemoveOSBitsIneligibleInstallers();
  }

  public interface IRunInstaller
  {
    CGlobalConsts.InstallationCompleteStatus RunInstallProcess();
  }

  public enum OSBitsInfo{None, Requires32Bit, Requires64Bit, Is32Bit, Is64Bit};

  public interface IBaseInstallersCollection
  {
    /// <summary>
    /// AllData is passed by ref, so an implementation may append to the caller's builder or replace
    /// it outright.
    /// </summary>
    void LogAllInstallersInCollection(ref StringBuilder AllData, bool SelectedOnly);
    void Add(object Installer);
    CGlobalConsts.InstallationCompleteStatus RunAllInstallersInCollection(bool UpdateStatusBar);
    void SetAllInstallersSelected(bool Status);
    int GetTotalNumSelectedInstallers(bool IncludeChildren);
    int GetTotalNumSelectedInstallers();
    void SetMaxPriorityOrder();
  }
}
