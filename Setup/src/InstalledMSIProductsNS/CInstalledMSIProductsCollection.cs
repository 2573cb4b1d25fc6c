using System;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Threading;
using GeneralUtilsNS;
using NativeMethodsNS;


namespace InstalledMSIProductsNS
{
  /// <summary>
  /// Snapshot of one product reported by Windows Installer. The version is normalised by
  /// CGenUtils.FormatProductVersionStr when the object is built.
  /// </summary>
  public class CInstalledMSIProduct : ICloneable
  {
    private int    m_Language;
    /// <summary>
    /// These defaults equal CGlobalConsts.PRODUCT_NOT_INSTALLED, the value the lookups return for a
    /// missing product.
    /// </summary>
    private string m_ProductCode     = "ProductNotInstalled";
    private string m_MSIProductName  = "ProductNotInstalled";
    private string m_ProductVersion  = "ProductNotInstalled";
   
    public CInstalledMSIProduct(string ProductCode, string MSIProductName, 
      string ProductVersion, int LangNum)
    {
      m_ProductCode = ProductCode;
      m_MSIProductName = MSIProductName;
      CGenUtils.FormatProductVersionStr(ref ProductVersion);
      m_ProductVersion = ProductVersion;
      m_Language = LangNum;
    }
    public string ProductCode
    {
      get{return m_ProductCode;}
    }
    public string MSIProductName
    {
      get{return m_MSIProductName;}
    }
    public string ProductVersion
    {
      get{return m_ProductVersion;}
    }
    
    public int Language
    {
      get{return m_Language;}
    }
    
    #region ICloneable Members
    public object Clone()
    {
      // Passes the already formatted version back through the constructor, so the clone formats it
      // a second time.
      return new CInstalledMSIProduct(ProductCode, MSIProductName, 
        ProductVersion, Language);
    }
    #endregion
  }

  // CInstalledMSIProductsCollection implements a collection class that inherits from the Collection base class.
  public class CInstalledMSIProductsCollection :CollectionBase 
  {
    /// <summary>
    /// Shared list of installed products. The static lookups below read m_Instance directly, so
    /// GetInstance must have run first.
    /// </summary>
    private static CInstalledMSIProductsCollection m_Instance;

    private CInstalledMSIProductsCollection()
    {}

    public static CInstalledMSIProductsCollection GetInstance()
    {
      return GetInstance(false);
    }


    public static CInstalledMSIProductsCollection GetInstance(bool ForceCreateNew)
    {
      // Re-enumerates the machine's products. The old instance is emptied first, so any caller
      // still holding it sees an empty list.
      if (ForceCreateNew)
      {
        if (m_Instance != null)
        {
          m_Instance.Clear();
        }
        m_Instance = new CInstalledMSIProductsCollection();
        FillList();
      }
      else
      {
        if(m_Instance == null)
        {
          m_Instance = new CInstalledMSIProductsCollection();
          FillList();
        }
      } // End if ForceCreateNew
      return m_Instance;
    }


    public CInstalledMSIProduct this[int index]
    {
      get { return (CInstalledMSIProduct)List[index]; }
    }
    
    
    /// <summary>
    /// Product code match ignores case. Returns "ProductNotInstalled" when nothing matches.
    /// </summary>
    public static string GetInstalledProductName(string ProductCode)
    {
      string Rtn = "ProductNotInstalled";

      foreach (CInstalledMSIProduct MSIProd in m_Instance.List)
      {
        if (0 == string.Compare(MSIProd.ProductCode, ProductCode, true, 
          CultureInfo.InvariantCulture))
        {
          Rtn = MSIProd.MSIProductName;
          break;
        }
      }
      return Rtn;
    }


    public static string GetInstalledProductVersion(string ProductCode)
    {
      string Rtn = "ProductNotInstalled";
      
      foreach (CInstalledMSIProduct MSIProd in m_Instance.List)
      {
        if (0 == string.Compare(MSIProd.ProductCode, ProductCode, true, 
          CultureInfo.InvariantCulture))
        {
          Rtn = MSIProd.ProductVersion;
          break;
        }
      }
      return Rtn;
    }


    /// <summary>
    /// -1 means no match and equals CGlobalConsts.INSTALLER_NO_LANGUAGE.
    /// </summary>
    public static int GetInstalledProductLanguage(string ProductCode)
    {
      int Rtn = -1;
      
      foreach (CInstalledMSIProduct MSIProd in m_Instance.List)
      {
        if (0 == string.Compare(MSIProd.ProductCode, ProductCode, true, 
          CultureInfo.InvariantCulture))
        {
          Rtn = MSIProd.Language;
          break;
        }
      }
      return Rtn;
    }


    /// <summary>
    /// A product counts as installed only when it was found and its version string is not empty.
    /// </summary>
    public static bool ProductCodeIsInstalled(string ProductCode)
    {
      bool Rtn = false;
      string Version = GetInstalledProductVersion(ProductCode);
      if ((string.Compare(Version, "ProductNotInstalled", true, 
        CultureInfo.InvariantCulture) != 0) &&
            (Version.Length > 0))
      {
        Rtn = true;
      }
      return Rtn;
    }


    // Retrieve the list of normal self-installed product codes that match
    // a specified i.e. MSIProductName.
    public static string[] GetRelatedInstalledProductCodes(string[] 
      AllMSIProductNames)
    {
      ArrayList ListTemp = new ArrayList();
      
      if (AllMSIProductNames != null)
      {
        foreach (string MSIName in AllMSIProductNames)
        {
          // Search through the self-installed product codes on the machine.
          foreach (CInstalledMSIProduct MSIProd in m_Instance.List)
          {
            // Perform a case sensitive comparison
            if (0 ==  string.Compare(MSIName, MSIProd.MSIProductName,
                false, CultureInfo.InvariantCulture))
            {
              // The name match is case-sensitive, unlike the product code lookups. Every match is
              // added, so repeated names in the input give repeated codes.
              ListTemp.Add(MSIProd.ProductCode);
            }
          }
        }
      }
      // Returns an empty array, never null, when the input is null or nothing matches.
      string[] Rtn = new string[0]; // Empty list
   
      if (ListTemp.Count > 0)
      {
        Rtn = (string[])ListTemp.ToArray(System.Type.GetType("System.String"));
      }
      return Rtn;
    }


    #region Private Functions
    /// <summary>
    /// Enumerates products by index until MsiEnumProducts reports no more items or an error. A
    /// product whose name, version or language query fails is not added.
    /// </summary>
    private static void FillList()
    {
      uint iMsiIndex = 0;
      
      // Need to add space for NULL char for interface
      StringBuilder ProductCode = new StringBuilder(39);
      uint MsiResult = 0;
      while (MsiResult == 0) // Loop until no more products or an enumeration error
      {
        // A product code is a 38-character braced GUID plus the terminating null, giving 39.
        ProductCode.EnsureCapacity(39); // Need 38+1 chars
        // Get the self-installed product codes found in registry
        MsiResult = CNativeMethods.MsiEnumProducts(iMsiIndex, ProductCode);  
        if (MsiResult == 0)
        {
          // Retrieve installed product name
          StringBuilder UIProdName = new StringBuilder(1024);
          UIProdName.EnsureCapacity(1024);
          uint BufSz = 1024;
          uint QResult = CNativeMethods.MsiGetProductInfo(
            ProductCode.ToString(), "InstalledProductName", UIProdName, 
            ref BufSz);
          if (QResult == 0)
          {
            StringBuilder Version = new StringBuilder(30);
            Version.EnsureCapacity(30);
            BufSz = 30;     
            QResult = CNativeMethods.MsiGetProductInfo(ProductCode.ToString(), 
              "VersionString", Version, ref BufSz);
            if (QResult == 0)
            {        
              // Search for language
              StringBuilder LangStrBuilder = new StringBuilder(30);
              LangStrBuilder.EnsureCapacity(30);
              BufSz = 30;     
              QResult = CNativeMethods.MsiGetProductInfo(ProductCode.ToString(), 
                "Language", LangStrBuilder, ref BufSz);
              if (QResult == 0)
              {        
                // Used when the Language property comes back empty.
                int Language = 1033; // English (United States)
                if ((LangStrBuilder.Length > 0) && (LangStrBuilder != null))
                {
                  // Retrieve the current thread's culture information.
                  // Make sure to provide the culture format info in the parse() method below
                  CultureInfo CurThreadCultureInfo = Thread.CurrentThread.CurrentCulture;
                  // Parse the given language string into an integer, honoring the variances 
                  // for different cultures.
                  Language = int.Parse(LangStrBuilder.ToString(), CurThreadCultureInfo);
                }                
                CInstalledMSIProduct ProdInfo =
                  new CInstalledMSIProduct(ProductCode.ToString(),
                  UIProdName.ToString(), Version.ToString(), Language);
                // GetInstance() returns the m_Instance already set by the caller, so this does not
                // start another fill.
                GetInstance().List.Add(ProdInfo);                
              }
            }
          }
          // Advances even when a detail query failed, so a skipped product does not stall the
          // enumeration.
          iMsiIndex++;  // Go to next one
        }
      }
    }
    #endregion
  }    
}
