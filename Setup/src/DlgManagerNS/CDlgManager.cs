using System;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.Collections;
using BackgroundWinNS;
using SetupInitNS;
using GlobalConstantsNS;

namespace DlgManagerNS
{
  /// <summary>
  /// Singleton that builds the ordered list of wizard dialog class names for the current execution
  /// mode and steps through it. Yes moves forward, No moves back and Cancel ends the run.
  /// </summary>
  public class CDlgManager
  {
    // DRANONO_IFF - special name used by the wizard software to differentiate between a Custom Setup
    // dialog that can be skipped for the "Minimal"
    const string CUSTOMSETUPDLG_NAME = "CCustomSetupDlg";
    
    /// <summary>
    /// Master order of the wizard. SetupDlgList only removes entries, so the order here is the
    /// order shown. Each name must match a Form type name in the executing assembly, compared
    /// without case.
    /// </summary>
    private string[] m_FullDlgNamesList =  // May be too long, based on the type of install
      new string[]{"CLicenseAgreementDlg", "CEnterLicenseDlg", "CCustomerInfoDlg", 
                   CUSTOMSETUPDLG_NAME,    "CReadyToInstallDlg"};
    private CBackgroundWin m_BackWin;
    private CSetupInit m_SetupInit;
    private static CDlgManager m_Instance;
    /// <summary>
    /// Filtered copy of the master list. m_CurrDlgIdx indexes into it.
    /// </summary>
    private string[] m_WizardDlgNames; // May be too long, based on the type of install
    /// <summary>
    /// Position is kept across calls to RunDlgWizard on the same instance. Only a new instance from
    /// GetInstance(true) starts again at the first dialog.
    /// </summary>
    private int m_CurrDlgIdx = 0;
                                                                                   
                                                           
    //**************************************************************************
    //                           Private constructor        
    //**************************************************************************                                       
    private CDlgManager()
    {
      m_BackWin = CBackgroundWin.GetInstance();
      m_SetupInit = CSetupInit.GetInstance();
      SetupDlgList();
    }
    //**************************************************************************
    //                                 GetInstance        
    //**************************************************************************                                       
    public static CDlgManager GetInstance()
    {
      return GetInstance(false);
    }


    //**************************************************************************
    //                                 GetInstance        
    //**************************************************************************                                       
    public static CDlgManager GetInstance(bool ForceCreateNew)
    {
      // ForceCreateNew rebuilds the dialog list from the current CSetupInit state and resets the
      // position to zero. Otherwise the first instance is reused as is.
      if (ForceCreateNew)
      {
        m_Instance = new CDlgManager();
      }
      else if (m_Instance == null)
      {
        m_Instance = new CDlgManager();
      }
      return m_Instance;
    }


    //**************************************************************************
    //                                 RunDlgWizard        
    //**************************************************************************                                       
    // Returns TRUE if all went well, or FALSE if the user cancelled.
    public bool RunDlgWizard()
    {
      bool Rtn = false;
      DialogResult DlgRes = DialogResult.Yes;
    
      // No need to check for 0 dialogs in collection, as App_Main ensures that 
      // the list will contain at least the App_Title
      while (DlgRes != DialogResult.Cancel && 
        m_CurrDlgIdx < m_WizardDlgNames.Length && m_CurrDlgIdx >= 0)
      {                             
        // Any result other than Yes, No or Cancel leaves the index unchanged, so the same dialog
        // is shown again.
        DlgRes = DisplayDlg(m_CurrDlgIdx);
        if (DlgRes == DialogResult.Yes)
        {
          // After moving forward, the custom setup dialog is passed over when InstallAllProducts
          // is set. The bounds check stops the name lookup from reading past the last entry.
          m_CurrDlgIdx++;

          #region "DRANONO_NOTE - Special Handling of Custom Setup dlg"
          // DRANONO_MOD - Special Handling of the "Custom Setup" dialog: User MAY be 
          //           forced to install some or All items. Must test if they 
          //           indeed DO have full control. If they don't, then continue 
          //           forward until done or not found. We only want to do this while 
          //           going forward, so do not need to check during the moving
          //           backwards.
          if (m_CurrDlgIdx < m_WizardDlgNames.Length && 
              string.Compare(m_WizardDlgNames[m_CurrDlgIdx], 
                CUSTOMSETUPDLG_NAME, true, CultureInfo.InvariantCulture) == 0 &&
                m_SetupInit.InstallAllProducts)
          {
            // Skip
            m_CurrDlgIdx++;
          }
          #endregion
        }
        else if (DlgRes == DialogResult.No)
        {
          // Moving back also passes over the custom setup dialog when InstallAllProducts is set. A
          // No on the first dialog leaves the index at -1, which ends the loop.
          m_CurrDlgIdx--;

          #region "DRANONO_NOTE - Special Handling of Custom Setup dlg"
          // DRANONO_MOD - Special Handling of the "Custom Setup" dialog: User MAY be 
          //           forced to install some or All items. Must test if they 
          //           indeed DO have full control. If they don't, then continue 
          //           backward until done or not found. 
          if (m_CurrDlgIdx >= 0 && 
              string.Compare(m_WizardDlgNames[m_CurrDlgIdx], 
                CUSTOMSETUPDLG_NAME, true, CultureInfo.InvariantCulture) == 0 &&
                m_SetupInit.InstallAllProducts)
          {
            // Backup one more
            m_CurrDlgIdx--;
          }
          #endregion
        }
      } // End While

      // Cancel exits with code 5 (EXITERROR_INSTALLATIONERROR_USERABORT). False is returned only
      // if CallProgramExit comes back.
      if (DlgRes == DialogResult.Cancel)
      {
        // If user cancels, the CBackGroundWin.ProgramExit is called and exits, 
        // so should never return here.
        // Just in case, we'll force it.
        m_BackWin.CallProgramExit(
          CGlobalConsts.EXITERROR_INSTALLATIONERROR_USERABORT);
        return Rtn;
      }
      // A negative index means the user backed out of the first dialog, which counts as not
      // completed.
      if (m_CurrDlgIdx < 0)
      {
        // Not sure how this could happen, as the backWin should catch the escape ESC
        return Rtn;
      }
      // Only stepping past the last dialog counts as success. For example, with 5 dialogs an index
      // of 5 ends the loop and returns true.
      if (m_CurrDlgIdx >= m_WizardDlgNames.Length)
      {
        // Made it to the end, report all went well
        Rtn = true;
      }
      return Rtn;
    }


    //**************************************************************************
    //                                 SetupDlgList        
    //**************************************************************************                                       
    private void SetupDlgList()
    {
      // DRANONO_MOD - modified for a specific startup requirement
      // Remove dialogs from the list below, when they are being skipped
      // because the execution mode in the SetupInit object is one 
      // of the modes flagging this.
      ArrayList TempAList = new ArrayList();
    
      // Working copy so that entries can be removed by name. ArrayList.Remove drops the first
      // match and ignores names that are absent.
      foreach (string Entry in m_FullDlgNamesList)
      {
        TempAList.Add(Entry);  // initial copy of all
      }

      // Only the first matching mode and media pair applies. Every branch drops CEnterLicenseDlg,
      // so that dialog stays only when no pair matches.
      if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey)
      {
        TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
      }
      else if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.AllCombined)
      {
        // AllCombined leaves just ["CLicenseAgreementDlg"].
        TempAList.Remove("CCustomerInfoDlg");
        TempAList.Remove(CUSTOMSETUPDLG_NAME);
        TempAList.Remove("CReadyToInstallDlg");
        TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
      }
      else if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
      {
        TempAList.Remove("CCustomerInfoDlg");
        TempAList.Remove(CUSTOMSETUPDLG_NAME);
        TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
      }
      else if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.CustomNormal && 
        m_SetupInit.MediaType == CGlobalConsts.SetupType.LibraryOnly)
      {
        TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
      }
      else if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.CustomNormal && 
        m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
      {
        // With driver-only model support, only CReadyToInstallDlg remains.
        if (true == m_SetupInit.SupportDriverOnlyModel)
        {
          TempAList.Remove("CLicenseAgreementDlg");
          TempAList.Remove("CCustomerInfoDlg");
          TempAList.Remove(CUSTOMSETUPDLG_NAME);
          TempAList.Remove("CEnterLicenseDlg"); 
        }
        else
        {
          TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
        }          
      }
      else if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.CustomNormal && 
        m_SetupInit.MediaType == CGlobalConsts.SetupType.CustomBatchNormal)
      {
        TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
      }
      else if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.CustomNormal && 
        m_SetupInit.MediaType == CGlobalConsts.SetupType.PatchOnly)
      {
        TempAList.Remove("CCustomerInfoDlg");
        TempAList.Remove(CUSTOMSETUPDLG_NAME);
        TempAList.Remove("CEnterLicenseDlg"); // the one for normal and driverOnly execution mode
      }

      // Now that the new Dlg Name collection is set up, create a copy for indexing.
      m_WizardDlgNames = new string[TempAList.Count];
      // Copied to a plain array so it can be indexed by position.
      for (int i = 0; i < TempAList.Count; i++)
      {
        m_WizardDlgNames[i] = TempAList[i].ToString();
      }
    }
    

    //**************************************************************************
    //                                 DisplayDlg        
    //**************************************************************************                                       
    // Retrieve form object and instance it. Return DialogResult to tell if we
    // should continue.
    // NOTE: For executables, this only searches inside of the executable. 
    //       To test a dialog from an assembly, need an alternative method 
    //       to discover it. 
    //       For debug, we cannot qualify the assembly with a name, because 
    //       the dlls are stored in a hierarchy with unknown path/folderspec name
    private DialogResult DisplayDlg(int Idx)
    {
      DialogResult Rtn = DialogResult.Yes;
      // Only types compiled into the executing assembly are searched.
      Assembly MyAssembly = Assembly.GetExecutingAssembly(); // Discover all types in it
      Type [] MyTypes = MyAssembly.GetTypes();

      // NOTE!! If something weird happens with 2 sets of the same
      // dlgs being drawn, check the netFrameworkXXXsetup.ini file
      // that has SetupMode = Default! This will cause the Base_App handled
      // .NET 3.5 to be inserted. Remove the line if not desired.

      while (Idx >= 0 && Idx < m_WizardDlgNames.Length)
      {
        foreach (Type MyType in MyTypes) 
        {
          // Matches the short type name without case. The first match in GetTypes order is the one
          // shown.
          if(string.Compare(m_WizardDlgNames[Idx], MyType.Name, true, CultureInfo.InvariantCulture) == 0)
          {
            // Create the object.
            using (Form FormName = (Form)Activator.CreateInstance(MyType))
            {
              // The dialog is modal and owned by the background window. The form is disposed once
              // it closes and its result has been read.
              Rtn = FormName.ShowDialog(m_BackWin);
              return Rtn;
            }
          }
        } // End foreach
      } // End While
      // Reached without showing anything when Idx lies outside the list.
      return Rtn;
    }
  } // End of Class
}
