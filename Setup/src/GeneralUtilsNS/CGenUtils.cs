using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Diagnostics;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Forms;
using System.Management;

using AppExceptionsNS;
using LocalStrNS;
using GlobalConstantsNS;
using AssemblyRCInfoNS;
using NativeMethodsNS;

namespace GeneralUtilsNS
{
    public sealed class CGenUtils
    {
        // *-----------------------------------------------------------------------

        // don't need these but don't want a public default ctor either
        private CGenUtils() { }


        // *-----------------------------------------------------------------------
        public static void FormatProductVersionStr(ref string FileVersionStr)
        {
            // Used by GetFileVersionInfoStr to pad and trim 'filever' to the format required for
            // <Product Version="x.x.x.x"

            if( FileVersionStr == null || 
                        string.Compare(FileVersionStr, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0)
            {
                FileVersionStr = "0.0.0.0";
                return;
            }
            if (FileVersionStr.Length <= 0 || FileVersionStr.Contains("-"))
            {
                FileVersionStr = "0.0.0.0";
                return;
            }
            // remove any blanks
            string currVersionStr = FileVersionStr;
            // The normalizing steps remove spaces, turn commas into dots, then drop every
            // character that is neither a digit nor a dot. For example, "1, 02, 3" becomes
            // "1.02.3".
            currVersionStr = currVersionStr.Replace(" ", string.Empty);
            // replace any comma with a dot
            currVersionStr = currVersionStr.Replace(",", ".");
            // trim whitespace
            currVersionStr = currVersionStr.Trim();
            // remove any non-digits, except '.'
            System.Text.StringBuilder cleanStr = new System.Text.StringBuilder();
            for (int i = 0; i < currVersionStr.Length; i++)
            {
                string currChar = currVersionStr.Substring(i, 1);
                if (char.IsDigit(currChar, 0) || currChar == ".")
                {
                    cleanStr.Append(currChar.ToString());
                }
            }
            currVersionStr = cleanStr.ToString();
            // trim any ending '.'
            if (currVersionStr.EndsWith("."))
            {
                // Removes a single trailing dot, so "1.2." is split as two parts, not three.
                currVersionStr = currVersionStr.Remove((currVersionStr.Length - 1), 1);
            }
            // Repeats until no run of dots remains, so "1...2" goes to "1..2" and then to "1.2".
            while (currVersionStr.Contains(".."))
            {
                currVersionStr = currVersionStr.Replace("..", ".");
            }

            // split the string into an array
            string[] verParts = currVersionStr.Split(".".ToCharArray());
            // fix up extraneous leading zeroes and save
            System.Text.StringBuilder fourDigitStr = new System.Text.StringBuilder();
            // At most four parts are kept; extra trailing parts, such as the 5 in "1.2.3.4.5", are
            // discarded.
            int iterations = 4;
            if (verParts.Length < 4)
            {
                iterations = verParts.Length;
            }
            for (int i = 0; i < iterations; i++)
            {
                // Parsing and reprinting drops leading zeros, so "02" becomes "2". An empty part,
                // as from an all-letter input like "abc" or a leading dot, makes Int32.Parse throw
                // FormatException; a part above Int32.MaxValue throws OverflowException.
                fourDigitStr.Append(Int32.Parse(verParts[i], System.Threading.Thread.CurrentThread.CurrentCulture).ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
                fourDigitStr.Append(".");
            }
            // remove any trailing '.'
            if (fourDigitStr.ToString().EndsWith("."))
            {
                fourDigitStr.Remove((fourDigitStr.Length - 1), 1);
            }

            if (verParts.Length < 4)
            {
                for (int i = 0; i < (4 - verParts.Length); i++)
                {
                    fourDigitStr.Append(".0");
                }
            }

            // The caller's variable is assigned only here or in the early returns, so an exception
            // thrown above leaves it unchanged.
            FileVersionStr = fourDigitStr.ToString();
        }


        // *-----------------------------------------------------------------------
        public static string CleanLeadingFolderSep(string FolderFragment)
        {
            // Null or empty input returns an empty string.
            if(string.IsNullOrEmpty(FolderFragment))
            {
                return string.Empty;
            }

            string sepChar = System.IO.Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar.ToString();
            string newFolderStr = FolderFragment;

            if (FolderFragment.Length > 0)
            {
                while (newFolderStr.StartsWith(sepChar))
                {
                    newFolderStr = newFolderStr.Replace(sepChar, Path.DirectorySeparatorChar.ToString());
                }
                // The returned value is the original fragment with every leading separator trimmed
                // and the rest left as is, so @"\\a\b" gives @"a\b". A fragment that doesn't start
                // with a separator comes back unchanged.
                if (FolderFragment.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    newFolderStr = FolderFragment.TrimStart(new Char[] { Path.DirectorySeparatorChar });
                }
            }
            return newFolderStr;
        }



        // *-----------------------------------------------------------------------
        public static void SetFilespecsArrayLowerCase(ref string [] Filespecs)
        {
            // A null array is left alone. Elements are lowercased in place with the current thread
            // culture, so a null element throws NullReferenceException.
            if(Filespecs == null)
            {
                return;
            }
            for(int i = 0; i < Filespecs.Length; i++)
            {
                Filespecs[i] = Filespecs[i].ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
        }


        // *-----------------------------------------------------------------------
        public static void SendTextBlockToLogFile(string LogFilespec, string TextBlock)
        {
            StreamWriter  exLog;

            // Opens the file in append mode and creates it if needed; WriteLine ends each block
            // with a newline, so successive blocks start on fresh lines.
            exLog = new StreamWriter(LogFilespec, true);
            exLog.WriteLine(TextBlock);
            exLog.Flush();
            exLog.Close();
        }

        // *-----------------------------------------------------------------------
        // * Sets the thread UI culture to en-US and the thread culture to match it.
        // *-----------------------------------------------------------------------
        public static void ForceThreadUICultureToRegionalSettings()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            // Because CurrentCulture also becomes en-US, the Parse, ToString and ToLower calls in
            // this class that pass the current culture follow en-US rules once this has run.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;            
        }

        // *-----------------------------------------------------------------------
        public static string GetRegSTR(   RegistryKey RegRoot, string KeyName, 
                                                                 string ValueName, string DefVal)
        {
            // A null default returns an empty string at once, without reading the registry.
            if(DefVal == null)
            {
                return string.Empty;
            }
            string resultStr = DefVal;

            // Unlike GetRegDWORD, an empty ValueName passes this check; only a null ValueName is
            // refused.
            if(RegRoot != null && !string.IsNullOrEmpty(KeyName) && ValueName != null)
            {
                string testStr = null;

                // Registry.GetValue takes a full key path, so the root key's name, such as
                // HKEY_LOCAL_MACHINE, is put in front of KeyName.
                string subKey = RegRoot.Name + "\\" + KeyName;
                // Registry.GetValue returns null when the key doesn't exist, and DefVal when the
                // key exists but the value doesn't; both cases end in DefVal.
                object keyVal = Microsoft.Win32.Registry.GetValue(subKey, ValueName, DefVal);
                if(keyVal == null)
                {
                    return DefVal;
                }

                // The cast throws InvalidCastException if the stored value isn't a string, such as
                // a DWORD.
                testStr = (string) keyVal;
                // An empty stored string falls back to DefVal; a non-empty one is returned
                // trimmed, so " C:\App " gives "C:\App".
                if(testStr != null && testStr.Length > 0)
                {
                    resultStr = testStr.Trim();
                }
                else
                {
                    resultStr = DefVal;
                }
            }
            return resultStr;
        }


        // *-----------------------------------------------------------------------
        public static int GetRegDWORD(RegistryKey RegRoot, string KeyName, string ValueName, int DefVal)
        {
            int retVal = DefVal;
            // A null root, or an empty key or value name, skips the read and returns DefVal.
            if(RegRoot != null && !string.IsNullOrEmpty(KeyName) && !string.IsNullOrEmpty(ValueName))
            {
                string subKey = RegRoot.Name + "\\" + KeyName;

                object keyVal = Microsoft.Win32.Registry.GetValue(subKey, ValueName, DefVal);
                if(keyVal != null)
                {
                    // Unboxing to int succeeds only for an int value such as a REG_DWORD; a string
                    // or 64-bit value makes it throw InvalidCastException. A missing value comes
                    // back as the boxed DefVal, and a missing key as null, which keeps DefVal.
                    retVal = (int) keyVal;
                }
            }
            return retVal;
        }


        // *-----------------------------------------------------------------------
        public static bool SetRegDWORD(RegistryKey RegRoot, string KeyName, string ValueName, int Val)
        {
            // issues becomes true once the write is made; false means an argument check failed and
            // nothing was written.
            bool issues = false;

            if(RegRoot != null && 
                        KeyName != null && string.Compare(KeyName, string.Empty, true, CultureInfo.InvariantCulture) != 0 &&
                        ValueName != null && string.Compare(ValueName, string.Empty, true, CultureInfo.InvariantCulture) != 0 )
            {
                string subKey = RegRoot.Name + "\\" + KeyName;

                // Registry.SetValue creates the key path if it doesn't exist yet and stores Val as
                // a REG_DWORD.
                Microsoft.Win32.Registry.SetValue(subKey, ValueName, Val, Microsoft.Win32.RegistryValueKind.DWord);
                issues = true;
            }
            return issues;
        }

        // *-----------------------------------------------------------------------
        public static bool SetRegSTR(RegistryKey RegRoot, string KeyName, 
                                                                string ValueName, string Val)
        {
            bool issues = false;

            // The checks cover RegRoot, KeyName and Val, so an empty Val is never written; true is
            // returned once the write is made.
            if(RegRoot != null && 
                        KeyName != null && string.Compare(KeyName, string.Empty, true, CultureInfo.InvariantCulture) != 0 &&
                        Val != null && string.Compare(Val, string.Empty, true, CultureInfo.InvariantCulture) != 0 )
            {
                string subKey = RegRoot.Name + "\\" + KeyName;

                Microsoft.Win32.Registry.SetValue(subKey, ValueName, Val,Microsoft.Win32.RegistryValueKind.String);
                issues = true;
            }
            return issues;
        }

        // *-----------------------------------------------------------------------
        public static bool DeleteRegVal(RegistryKey RegRoot, string KeyName, string ValueName)
        {
            bool issues = false;

            if(RegRoot != null && 
                        KeyName != null && string.Compare(KeyName, string.Empty, true, CultureInfo.InvariantCulture) != 0 &&
                        ValueName != null && string.Compare(ValueName, string.Empty, true, CultureInfo.InvariantCulture) != 0 )
            {
                try
                {
                    // The using block disposes RegRoot when it ends, so the caller's key object
                    // must not be used after this call.
                    using (RegRoot)
                    {
                        // OpenSubKey returns null when the subkey is missing; in that case nothing
                        // is deleted and false is returned.
                        RegistryKey KeyToUpdate = RegRoot.OpenSubKey(KeyName,Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                        if(KeyToUpdate != null)
                        {
                            // With throwOnMissingValue set to false, a missing value is not an
                            // error, so true is returned whenever the subkey opened.
                            KeyToUpdate.DeleteValue(ValueName, false);
                            KeyToUpdate.Flush();
                            KeyToUpdate.Close();
                            issues = true;
                        }
                    }
                }
                catch(Exception Excp)
                {
                    // Any exception is appended to GeneralExceptions.log and false is returned,
                    // since issues is set only after Close succeeds.
                    CExceptionHandler.LogGeneralException(Excp);
                }
            }
            return issues;
        }




        // *-----------------------------------------------------------------------
        public static string FixPath(string PathStr)
        {
            string FixedPathStr = string.Empty;
            // Null or empty input returns an empty string.
            if(string.IsNullOrEmpty(PathStr))
            {
                return FixedPathStr;
            }

            // The lowercase copy is used only to test the ending; the returned path keeps the case
            // of PathStr.
            FixedPathStr = PathStr.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);
            if(FixedPathStr.Length > 0)
            {
                // Adds the separator when it is missing, then collapses doubled separators outside
                // a UNC prefix, so "C:\Temp" gives "C:\Temp\" and "C:\\Temp" also gives
                // "C:\Temp\".
                if(FixedPathStr.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    FixedPathStr = PathStr;
                }
                else
                {
                    FixedPathStr = PathStr + System.IO.Path.DirectorySeparatorChar.ToString();  
                }
                FixedPathStr = PathRemoveDoubleSeparators(FixedPathStr);
            }
            return FixedPathStr;
        }

        // *-----------------------------------------------------------------------
        public static string PathRemoveDoubleSeparators(string PathStr)
        {
            // A null argument throws NullReferenceException at the Length check; strings of two
            // characters or fewer are returned unchanged.
            string resultStr = PathStr;
            if(resultStr.Length > 2)
            {    
                string double_dir_separator;
                string temp_dir_separator;
                string source_str;

                double_dir_separator = Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar.ToString();
                temp_dir_separator = Path.DirectorySeparatorChar.ToString();
                if((resultStr.Substring(0, 1) == temp_dir_separator)
                                            && (resultStr.Substring(1, 1) == temp_dir_separator))
                {
                    // keep the leading double separator of a UNC path
                    source_str =  resultStr.Substring(2, (resultStr.Length - 2));
                    // Inside the UNC body, doubled separators are collapsed, so @"\\srv\\share"
                    // becomes @"\\srv\share".
                    source_str = source_str.Replace(double_dir_separator, temp_dir_separator);
                    resultStr = double_dir_separator + source_str;
                }
                else
                {
                    // For a non-UNC path, every doubled separator pair is replaced, so @"C:\a\\b"
                    // gives @"C:\a\b".
                    resultStr = resultStr.Replace(double_dir_separator, temp_dir_separator);
                }
            }
            return resultStr;
        }


         // *-----------------------------------------------------------------------
        public static void GetPrivateProfileStr(string SectionName, string ValueName,
                                                string DefStr, ref System.Text.StringBuilder RtnStr, string FileName)
        {
            // If either RtnStr or DefStr is null, the builder is left untouched.
            if (RtnStr != null && DefStr != null)
            {
                // RtnStr is reset to DefStr first, so the caller sees the default when the lookup
                // is skipped for an empty section, key or file name.
                RtnStr.Remove(0, RtnStr.Length);
                RtnStr.Append(DefStr);

                if (!string.IsNullOrEmpty(SectionName)
                                        && !string.IsNullOrEmpty(ValueName)
                                            && !string.IsNullOrEmpty(FileName) )
                {
                    // The buffer's capacity of 2048 characters is passed as its size, which bounds
                    // the length of the value read.
                    System.Text.StringBuilder resString = new System.Text.StringBuilder(2048);
                    CNativeMethods.GetPrivateProfileString(SectionName, ValueName, DefStr, resString,
                                                            (uint)resString.Capacity, FileName);

                    string tempStr = resString.ToString();
                    // Only a non-empty result replaces the default, and it is trimmed first.
                    if (tempStr != null && tempStr.Length > 0)
                    {
                        RtnStr.Remove(0, RtnStr.Length);
                        RtnStr.Append(tempStr.Trim());
                    }
                }
            }
        }


        // *-----------------------------------------------------------------------
        public static int SetPrivateProfileStr(string SectionName, string ValueName,
                                                string Value, string IniFilespec)
        {
            // Returns 0 without writing when the section, key or file name is null or empty, or
            // when Value is null; an empty Value is passed through. Otherwise it returns whatever
            // CNativeMethods.WritePrivateProfileString returns.
            if(SectionName == null || SectionName.Length <= 0 || ValueName == null || ValueName.Length <= 0 
                                || Value == null || IniFilespec == null || IniFilespec.Length <= 0)
            {
                return 0;
            }

                    return CNativeMethods.WritePrivateProfileString(SectionName, ValueName, Value, IniFilespec);
        }


        // *-----------------------------------------------------------------------
        public static void DeleteFile(string Filespec)
        {
            // A missing file is not an error; nothing happens.
            if(System.IO.File.Exists(Filespec))
            {
                // Attributes are reset to Normal first because File.Delete refuses read-only
                // files.
                System.IO.File.SetAttributes(Filespec, FileAttributes.Normal);
                System.IO.File.Delete(Filespec);
            }
        }
   

        // *-----------------------------------------------------------------------
        public static string GetUserTempFolder()
        {
            // FixPath guarantees a trailing separator, so callers such as the log writers append
            // file names directly.
            return FixPath(System.IO.Path.GetTempPath());
        }

        // *-----------------------------------------------------------------------
        // * Compares all four parts of two version strings.  Returns 0 when equal,
        // * +1 when the first is higher and -1 when the second is higher.
        // *-----------------------------------------------------------------------
        public static int CompareVersionStrings(string VerStr1, string VerStr2)
        {
            int comparison = 0;

            string FieldData2, FieldData1 = VerStr1;
            if(string.Compare(FieldData1, "ProductNotInstalled", true, CultureInfo.InvariantCulture) == 0 
                        || FieldData1.Length == 0 || string.Compare(FieldData1, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0 )
            {
                FieldData1 = "0.0.0.0";
            }
            FieldData2 = VerStr2;
            if(string.Compare(FieldData2, "ProductNotInstalled", true, CultureInfo.InvariantCulture) == 0 
                || FieldData2.Length == 0 || string.Compare(FieldData2, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0 )
            {
                FieldData2 = "0.0.0.0";
            }
            // Each string needs at least four dot-separated integer parts. Fewer parts make the
            // indexing throw IndexOutOfRangeException, non-numbers make Int32.Parse throw, and
            // parts past the fourth are ignored.
            string[] fieldData1Bits = FieldData1.Split(".".ToCharArray());
            string[] fieldData2Bits = FieldData2.Split(".".ToCharArray());
            int data1Maj = Int32.Parse(fieldData1Bits[0], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data1Minor = Int32.Parse(fieldData1Bits[1], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data1Build = Int32.Parse(fieldData1Bits[2], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data1QFE = Int32.Parse(fieldData1Bits[3], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data2Maj = Int32.Parse(fieldData2Bits[0], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data2Minor = Int32.Parse(fieldData2Bits[1], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data2Build = Int32.Parse(fieldData2Bits[2], System.Threading.Thread.CurrentThread.CurrentCulture);
            int data2QFE = Int32.Parse(fieldData2Bits[3], System.Threading.Thread.CurrentThread.CurrentCulture);

            if(data1Maj == data2Maj && data1Minor == data2Minor && data1Build == data2Build && data1QFE == data2QFE)
            {
                comparison = 0;
            }
            else if (data1Maj > data2Maj)
            {
                comparison = +1;
            }
            else if (data1Maj == data2Maj)
            {
                if (data1Minor > data2Minor)
                {
                    comparison = +1;
                }
                else if (data1Minor == data2Minor)
                {
                    if (data1Build > data2Build)
                    {
                        comparison = +1;
                    }
                    else if(data1Build == data2Build)
                    {
                        if(data1QFE > data2QFE)
                        {
                            comparison = +1;
                        }
                        else if(data1QFE == data2QFE)
                        {
                            comparison = 0;
                        }
                        else
                        {
                            comparison = -1;
                        }
                    }
                    else
                    {
                        comparison = -1; //data1Build < data2Build
                    }
                }
                else
                {
                    comparison = -1; //data1Minor < data2Minor
                }
            }
            else
            {
                comparison = -1; //data1Maj < data2Maj
            } 
            return comparison;
        }


        // *-----------------------------------------------------------------------
        public static string GetWindowsFolder()
        {
            string winFolder = @"C:\Windows\";
            // Uses the parent of the system folder; where the platform names no system folder
            // (Mono on Linux), the windir environment variable, which Windows itself sets.
            if (Environment.SystemDirectory.Length > 0)
                winFolder = FixPath(System.IO.Directory.GetParent(Environment.SystemDirectory).FullName);
            else if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("windir")))
                winFolder = FixPath(Environment.GetEnvironmentVariable("windir"));
            // Every branch yields a path ending in a separator, either through FixPath or from the
            // fallback literal.
            return winFolder;
        }


        // *-----------------------------------------------------------------------
        public static bool ProductIsInstalled(string ProductCode)
        {
            bool isInstalled = false;

            System.Text.StringBuilder productName = new System.Text.StringBuilder(1024);
            productName.EnsureCapacity(1024);
            // MsiGetProductInfo takes the buffer size in characters by reference, together with
            // the 1024-character buffer.
            UInt32 prodBufferSize = 1024;

            // Asks MSI for the product's InstalledProductName. Any nonzero return code counts as
            // not installed, as does an empty name.
            UInt32 err = CNativeMethods.MsiGetProductInfo(ProductCode, "InstalledProductName", productName, ref prodBufferSize);
            if (err == 0 && productName.Length > 0)
            {
                isInstalled = true;
            }
            return isInstalled;
        }


        // *-----------------------------------------------------------------------
        public static int WaitForMSISetupExit(string ClassName, string WindowName)
        {
            // 1625 is returned unchanged when no window matching ClassName and WindowName yields a
            // usable process within the wait; otherwise the process's exit code replaces it.
            int msiExitCode = 1625;
            IntPtr wHndl = IntPtr.Zero;
            int processID = -1;
            TimeSpan forceExitInMSWaited;
            TimeSpan MaxWaitTimeSpan;
            DateTime startTime; 

            startTime = DateTime.Now;
            // Elapsed time starts at zero; the loop polls every 100 ms until a window is found or
            // one minute passes.
            forceExitInMSWaited = startTime.Subtract(startTime);
            MaxWaitTimeSpan = TimeSpan.FromMinutes(1);

            while (wHndl == IntPtr.Zero &&  forceExitInMSWaited < MaxWaitTimeSpan)
            {
                // Get a Window with the right title
                wHndl = CNativeMethods.FindWindow(ClassName, WindowName);
                if (wHndl != IntPtr.Zero)
                {
                    int threadID = CNativeMethods.GetWindowThreadProcessId(wHndl, ref processID);
                    // If the window's thread or process id can't be read, polling continues rather
                    // than returning.
                    if (threadID > 0 && processID > 0)
                    {
                        Process MSI_UI_Process = Process.GetProcessById(processID);
                        MSI_UI_Process.Refresh();

                        // wait till the process is terminated
                        CNativeMethods.WaitForSingleObject(MSI_UI_Process.Handle, UInt32.MaxValue);

                        // get the terminated exit code
                        CNativeMethods.GetExitCodeProcess(MSI_UI_Process.Handle, ref msiExitCode);

                        // The Process object is disposed before the exit code read above is
                        // returned.
                        MSI_UI_Process.Dispose();
                        return msiExitCode;
                    }
                }
                System.Threading.Thread.Sleep(100);
                forceExitInMSWaited = DateTime.Now.Subtract(startTime);
            }
            return msiExitCode;
        }


        // *-----------------------------------------------------------------------
        public static string ExtractExpandEnvStrInPath(string Path)
        {
            // Inside this method, Path names the string parameter, not System.IO.Path; a null
            // input is returned as null.
            string expandedStr = Path;

            if (Path != null)
            {
                int firstIdx = Path.IndexOf("%");
                if (firstIdx >= 0)
                {
                    var remStrLen = Path.Length - (firstIdx + 1);
                    if (remStrLen > 0)
                    {
                        int lastIdx = Path.IndexOf("%", firstIdx + 1);
                        // Only the first %...% pair is handled; a lone % or an empty pair "%%"
                        // leaves the string unchanged.
                        if ((lastIdx - firstIdx) > 1)
                        {
                            string embededStr = Path.Substring(firstIdx, lastIdx - firstIdx + 1);
                            // The expansion goes through FixPath, which adds a trailing separator,
                            // and the double separator this creates before a following one is
                            // collapsed afterwards. With TEMP set to C:\T, "%TEMP%\x" becomes
                            // "C:\T\\x" and then "C:\T\x".
                            string expandStr = FixPath(Environment.ExpandEnvironmentVariables(embededStr));
                            expandedStr = PathRemoveDoubleSeparators(Path.Replace(embededStr, expandStr));
                        }
                    }
                }
            }
            return expandedStr;
        }


        // *-----------------------------------------------------------------------
        public static string GetRootFolder()
        {
            string rootFolder = string.Empty;

            // The default is the folder of this assembly's module named Setup.exe. GetModule
            // returns null when there is no such module, which makes the next line throw.
            Assembly thisAssembly = System.Reflection.Assembly.GetAssembly(typeof(CGenUtils));
            Module thisModule = thisAssembly.GetModule("Setup.exe");
            rootFolder = Path.GetDirectoryName(thisModule.FullyQualifiedName);

            // A RootFolder value under the setup registry key overrides the default, but only if
            // it names an existing directory.
            string tempStr = GetRegSTR(   CGlobalConsts.REG_MAIN_SETUP_ROOT, @"Software\Brimerel\Setup",
                                                                 "RootFolder", string.Empty);
            if(tempStr.Length > 0)
            {
                tempStr = tempStr.Trim();
                if(Directory.Exists(tempStr))
                {
                    rootFolder = tempStr;
                }
            }
            // Whichever source it came from, the result is lowercased with the current culture and
            // given a trailing separator.
            rootFolder = FixPath(rootFolder.Trim().ToLower(System.Threading.Thread.CurrentThread.CurrentCulture));

            return rootFolder;
        }


        // *-----------------------------------------------------------------------
        public static string GetFileVersionInfoStr(string Filespec)
        {
            // A null, empty or nonexistent file gives 0.0.0.0.
            string fileverStr = "0.0.0.0";

            if(string.IsNullOrEmpty(Filespec))
            {
                return fileverStr;
            }

            FileInfo fileObj = new FileInfo(Filespec);
            if(fileObj.Exists)
            {
                FileVersionInfo fileData = FileVersionInfo.GetVersionInfo(fileObj.FullName);

                int fmp = fileData.FileMajorPart;
                System.Text.StringBuilder tempBldr = new System.Text.StringBuilder(fmp.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
                tempBldr.Append(".");
                tempBldr.Append((fileData.FileMinorPart).ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
                tempBldr.Append(".");
                tempBldr.Append((fileData.FileBuildPart).ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
                tempBldr.Append(".");
                tempBldr.Append((fileData.FilePrivatePart).ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
                string tempStr = tempBldr.ToString();
                CGenUtils.FormatProductVersionStr(ref tempStr);
                fileverStr = tempStr;
            }
            return fileverStr;
        }

        // *-----------------------------------------------------------------------
        public static bool IsValidMSIGUIDString(string GuidStr)
        {
            bool retVal = true;
            // Null or empty input is rejected.
            if(string.IsNullOrEmpty(GuidStr))
            {
                return false;
            }
            string pattern = @"" + GuidStr;
            // remove begin and end brackets
            int firstMSBracket = GuidStr.IndexOf("{");
            // A leading { and a trailing } are each stripped on their own, so a string with only
            // one of them can still pass.
            if(firstMSBracket == 0)
            {
                pattern = GuidStr.Remove(0, 1);
            }
            if(pattern.EndsWith("}"))
            {
                pattern = pattern.Remove((pattern.Length - 1), 1);
            }

            // Without braces, the text must be exactly 36 characters and split on '-' into exactly
            // five parts; the length of each part isn't checked.
            if(pattern.Length != 36)
            {
                return false;
            }

            string[] parts = pattern.Split("-".ToCharArray());
            if(parts.GetLength(0) != 5)
            {
                return false;
            }

            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < parts[i].Length; j++)
                {
                    // char.Parse turns the one-character substring into its char, and its code is
                    // compared. Only 48-57 ('0'-'9') and 65-90 ('A'-'Z') pass, so a GUID written
                    // in lowercase is rejected.
                    uint v = char.Parse(parts[i].Substring(j, 1));
                    if(v < 48 || (v > 57 && v < 65) || (v > 90))
                    {
                        return false;
                    }
                }
            }

            return retVal;
        }


        // *-----------------------------------------------------------------------
        public static bool StringIsElementInArrayList( ref ArrayList AllStrings, string SearchStr, 
                                                bool IgnoreCase)
        {
        
            bool retVal = false;
            // A null list or empty search string returns false. The foreach casts each element to
            // string, so a non-string element throws InvalidCastException; the first match ends
            // the search.
            if(AllStrings != null && !(string.IsNullOrEmpty(SearchStr)))
            {
                foreach(string CurrString in AllStrings)
                {
                    // Comparison uses invariant-culture rules and ignores case only when
                    // IgnoreCase is true.
                    if(string.Compare(CurrString, SearchStr, IgnoreCase, CultureInfo.InvariantCulture) == 0)
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            return retVal;
        }

        // *-----------------------------------------------------------------------
        // * Returns true when the named value exists under the given key.
        // *-----------------------------------------------------------------------
        public static bool RegValExists(RegistryKey RegRoot, string KeyName, string ValueName)
        {
            bool valueExists = false;
            if(RegRoot != null && !string.IsNullOrEmpty(KeyName) && !string.IsNullOrEmpty(ValueName))
            {
                string subKey = RegRoot.Name + @"\" + KeyName;
                // Registry.GetValue returns null both when the key is missing and when the value
                // is missing, so either case reports false.
                object keyVal = Microsoft.Win32.Registry.GetValue(subKey, ValueName, null); //this returns null if does not exist
                if(keyVal != null)
                {
                    valueExists = true;
                }
            }
            return valueExists;
        }


        // *-----------------------------------------------------------------------
        public static bool Is64BitOperatingSystem()
        {
            // A 64-bit process settles the answer at once. A 32-bit one relies on CheckOSIsWow64,
            // which returns false whenever it cannot confirm WOW64, including on OS versions below
            // 6.1.
            bool Is64Bit = false;
            bool Is64BitByCPUArch = false;

            if (IntPtr.Size == 8) // 64-bit process
            {	
            	Is64BitByCPUArch =  true;
            }

            // a 32 bit process on a 64 bit OS runs under WOW64
            if(Is64BitByCPUArch || CheckOSIsWow64())
            {
                Is64Bit = true;
            }

            return Is64Bit;
        }

        // *-----------------------------------------------------------------------
        private static bool CheckOSIsWow64()
        {
            // Any exception during the checks is swallowed by the empty catch, leaving the result
            // false.
            bool IsWow64 = false;
            try
            {
                // using Kernel32, we first check to see if the IsWow64Process function exists and then see if our process is a Wow64 process
                IntPtr handle = CNativeMethods.GetProcAddress(CNativeMethods.GetModuleHandle("kernel32.dll"), "IsWow64Process");
                // The API is called only when kernel32 exports it and the version check passes;
                // the check needs version 6.1 or later, so version 6.0 returns false.
                if (handle != System.IntPtr.Zero && System.Environment.OSVersion.Version >= new Version(6, 1))
                {
                    // The Process object from GetCurrentProcess is disposed when the using block
                    // ends.
                    using(Process currentProcess = Process.GetCurrentProcess())
                    {
                        bool isWow64;
                        // The out value is used only when the call itself succeeds; a failed call
                        // leaves the result false.
                        if (CNativeMethods.IsWow64Process(currentProcess.Handle, out isWow64))
                        {
                            IsWow64 = isWow64;
                        }
                  	 }	
                }
            }
            catch
            {}

            return IsWow64;
        }
  }
}
