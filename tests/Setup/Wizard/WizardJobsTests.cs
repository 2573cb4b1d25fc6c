/*
 * These tests drive Setup's wizard end to end through SetupSession.Run, either on WizardMedia,
 * whose media carries installers, or on a plain session whose setupinfo.xml MEDIA element is
 * rewritten. Each callback branches on the form's type: the licence, customer, custom-setup and
 * ready pages are filled and clicked with Ctl and Answer, imported statically from WizardMedia,
 * and other forms go to AnswerBox. Values are captured in locals on Setup's UI thread and asserted
 * after Run returns. Two tests never run Main; they rebuild the program singletons inside the
 * media folder and inspect what the wizard would show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BackgroundWinNS;
using CustomerInfoDlgNS;
using CustomSetupDlgNS;
using DlgManagerNS;
using GlobalConstantsNS;
using InstallationDetailsDlgNS;
using InstallersNS;
using LicenseAgreementDlgNS;
using Microsoft.Win32;
using PathFieldNS;
using ReadyToInstallDlgNS;
using SetupInitNS;
using SuiteTests.Setup.Start;
using Xunit;
using static SuiteTests.Setup.Wizard.WizardMedia;

namespace SuiteTests.Setup.Wizard
{
    /// <summary>
    /// The wizard jobs of Setup, each run from CStartup.Main on the sample media with installers on it.
    /// </summary>
    public class WizardJobsTests
    {
        /// <summary>
        /// Whitespace is preserved so the text can equal the rich text box exactly. The method
        /// returns the inner text of the first EULATEXT element anywhere in the file, so a file
        /// without one makes SelectSingleNode return null and the call throw.
        /// </summary>
        private static string FirstEulaText(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(file);
            return doc.SelectSingleNode("//EULATEXT").InnerText;
        }

        /// <summary>
        /// Accepts the licence and goes on.
        /// </summary>
        private static void Accept(Form licence)
        {
            // The agree button must be checked first, because the licence test shows Next stays
            // disabled until then.
            Ctl<RadioButton>(licence, "rbAgree").Checked = true;
            Ctl<Button>(licence, "btnNext").PerformClick();
        }

        private static void FillCustomer(Form customer, string licensee, string company, bool custom)
        {
            Ctl<TextBox>(customer, "txtLicensee").Text = licensee;
            Ctl<TextBox>(customer, "txtCompanyName").Text = company;
            // The custom flag picks rbCustom, which the tests expect to lead to CCustomSetupDlg,
            // or rbSelectAll, which skips that page in both directions.
            Ctl<RadioButton>(customer, custom ? "rbCustom" : "rbSelectAll").Checked = true;
            Ctl<Button>(customer, "btnNext").PerformClick();
        }

        /// <summary>
        /// Answers a message box: Yes to "leave Setup?", OK to the others, whose texts are collected.
        /// </summary>
        private static void AnswerBox(Form form, List<string> messages)
        {
            // A form that is not a message box gives null and is left alone, which lets AnswerBox
            // serve as the catch-all branch for the background window and any other form.
            string text = SetupSession.MessageText(form);
            if (text == null)
                return;
            // The exit confirmation is matched against the program's own string resource.
            // Answering Yes lets a cancelled wizard end instead of leaving the box open until the
            // one-minute timeout.
            if (text == CStrings("CBASEDLG_CONFIRM_EXIT"))
                Answer(form, DialogResult.Yes);
            else
            {
                messages.Add(text);
                Answer(form, DialogResult.OK);
            }
        }

        private static void CancelWizard(Form dlg)
        {
            // Cancel opens the leave-Setup confirmation, so what follows depends on how the
            // caller's message-box branch answers that box.
            Ctl<Button>(dlg, "btnCancel").PerformClick();
        }

        [Fact]
        public void LicenceShowsTheAgreementAndNextWaitsForIAccept()
        {
            using (WizardMedia media = new WizardMedia())
            {
                string eula = null;
                bool nextBefore = true, nextAfter = false, backVisible = true, openAfterNo = false;
                List<string> boxes = new List<string>();
                // The box callbacks are delivered while the modal loop of each Cancel click is
                // running. This is why form.Visible can be read right after the first Cancel
                // returns: that box was answered No, and the second was answered Yes.
                int code = media.Session.Run(form =>
                {
                    if (form is CLicenseAgreementDlg)
                    {
                        eula = Ctl<RichTextBox>(form, "rtbEULA").Text;
                        nextBefore = Ctl<Button>(form, "btnNext").Enabled;
                        backVisible = Ctl<Button>(form, "btnBack").Visible;
                        Ctl<RadioButton>(form, "rbAgree").Checked = true;
                        nextAfter = Ctl<Button>(form, "btnNext").Enabled;
                        CancelWizard(form);              // answered No: the licence stays
                        openAfterNo = form.Visible;
                        CancelWizard(form);              // answered Yes: Setup leaves
                    }
                    else if (SetupSession.MessageText(form) != null)
                    {
                        boxes.Add(SetupSession.MessageText(form));
                        Answer(form, boxes.Count == 1 ? DialogResult.No : DialogResult.Yes);
                    }
                });

                // The licence text must equal the first EULATEXT in swwarr.xml. The library test
                // below expects liblic.xml once INSTALLERS becomes 102.
                Assert.Equal(FirstEulaText(media.Session.MediaFile("swwarr.xml")), eula);
                Assert.False(nextBefore);
                Assert.True(nextAfter);
                Assert.False(backVisible);
                Assert.True(openAfterNo);
                Assert.Equal(2, boxes.Count);
                Assert.Equal(CGlobalConsts.EXITERROR_INSTALLATIONERROR_USERABORT, code);
            }
        }

        [Fact]
        public void CustomerInfoIsPrefilledRequiredAndCustomLeadsToCustomSetup()
        {
            using (WizardMedia media = new WizardMedia())
            {
                // Both values are stored under the setup key before the run, and the customer page
                // is expected to show them prefilled in its two text boxes.
                media.Session.SetValue(Registry.CurrentUser, SetupKey, "Licensee", "Grace Hopper");
                media.Session.SetValue(Registry.CurrentUser, SetupKey, "Company", "Harvard Computation Lab");
                string[] prefill = null;
                List<string> refusals = new List<string>();
                bool stayed = false;
                List<Type> wizard = new List<Type>();
                media.Session.Run(form =>
                {
                    if (form is CLicenseAgreementDlg)
                        Accept(form);
                    else if (form is CCustomerInfoDlg)
                    {
                        wizard.Add(form.GetType());
                        prefill = new[] { Ctl<TextBox>(form, "txtLicensee").Text, Ctl<TextBox>(form, "txtCompanyName").Text };
                        // A licensee of only spaces must be refused with exactly one box that
                        // mentions Licensee, and the page must stay open. The second FillCustomer
                        // then passes.
                        FillCustomer(form, "  ", "Harvard Computation Lab", true);
                        stayed = form.Visible && !form.IsDisposed;
                        FillCustomer(form, "Grace Hopper", "Harvard Computation Lab", true);
                    }
                    else if (form is CCustomSetupDlg)
                    {
                        wizard.Add(form.GetType());
                        CancelWizard(form);
                    }
                    else
                        AnswerBox(form, refusals);
                });

                Assert.Equal(new[] { "Grace Hopper", "Harvard Computation Lab" }, prefill);
                Assert.Single(refusals);
                Assert.Contains("Licensee", refusals[0]);
                Assert.True(stayed);
                // Choosing rbCustom brings the custom page, and cancelling there keeps the ready
                // page out of the list.
                Assert.Equal(new[] { typeof(CCustomerInfoDlg), typeof(CCustomSetupDlg) }, wizard);
            }
        }

        [Fact]
        public void CustomSetupKeepsOneDriverNoConflictsAndCheckedFolders()
        {
            using (WizardMedia media = new WizardMedia())
            {
                List<string> products = new List<string>();
                List<string> refusals = new List<string>();
                bool stayed = true;
                // Both folders sit inside the media copy, so the recursive Directory.Delete in
                // Dispose would remove them too.
                string programFolder = Path.Combine(media.Session.Media, "newprog");
                string logFolder = Path.Combine(media.Session.Media, "msilogs");
                CSetupInit init = null;
                bool reachedReady = false;
                media.Session.Run(form =>
                {
                    if (form is CLicenseAgreementDlg)
                        Accept(form);
                    else if (form is CCustomerInfoDlg)
                        FillCustomer(form, "Ada Lovelace", "Analytical Engines", true);
                    else if (form is CCustomSetupDlg)
                    {
                        CheckedListBox list = Ctl<CheckedListBox>(form, "clbProducts");
                        foreach (object item in list.Items)
                            products.Add(item.ToString());
                        // The installers come from the background window singleton, which
                        // ResetProgram cleared before this run. The first two list entries are
                        // then matched to their objects by UIProductName.
                        CNormalInstallersCollection all = CBackgroundWin.GetInstance().AllNormalInstallersCollection;
                        CNormalInstaller first = all.Cast<CNormalInstaller>().First(i => i.UIProductName == products[0]);
                        CNormalInstaller second = all.Cast<CNormalInstaller>().First(i => i.UIProductName == products[1]);
                        list.SetItemChecked(0, true);
                        list.SetItemChecked(1, true);
                        Button next = Ctl<Button>(form, "btnNext");

                        // Two drivers on the media.
                        CGlobalConsts.RepresentedProductType firstType = first.ProductType, secondType = second.ProductType;
                        // Each invalid state is made by changing the installer objects or the path
                        // field directly and then clicking Next. Every such click must add one
                        // refusal and leave the page visible, and stayed tracks that across all
                        // three.
                        first.ProductType = second.ProductType = CGlobalConsts.RepresentedProductType.Driver;
                        next.PerformClick();
                        first.ProductType = firstType;
                        second.ProductType = secondType;
                        stayed &= form.Visible;

                        // The first conflicts with the second.
                        first.Conflicts = second.MSIProductName;
                        next.PerformClick();
                        first.Conflicts = string.Empty;
                        stayed &= form.Visible;

                        // An install folder that cannot be made.
                        CPathField[] paths = SetupSession.Field<CPathField[]>(form, "m_PathFields");
                        // The refusal for a relative folder must mention it. The folder set next
                        // is the one expected to be absent after the run.
                        paths[0].FieldValue = "relative" + Path.DirectorySeparatorChar + "folder";
                        next.PerformClick();
                        stayed &= form.Visible;

                        paths[0].FieldValue = programFolder;
                        Ctl<CheckBox>(form, "cbEnableLogging").Checked = true;
                        Ctl<CPathField>(form, "pfLogging").FieldValue = logFolder;
                        next.PerformClick();
                        // The settings singleton is taken on the UI thread right after the
                        // accepted Next and checked after Run. Each folder it stores is expected
                        // to gain a trailing directory separator.
                        init = CSetupInit.GetInstance();
                    }
                    else if (form is CReadyToInstallDlg)
                    {
                        reachedReady = true;
                        CancelWizard(form);
                    }
                    else
                        AnswerBox(form, refusals);
                });

                Assert.True(products.Count >= 2);
                Assert.Equal(3, refusals.Count);
                Assert.Equal(CStrings("CCUSTOMSETUPDLG_ONE_DRIVER_ONLY"), refusals[0]);
                Assert.Contains(products[1], refusals[1]);
                Assert.Contains("relative", refusals[2]);
                Assert.True(stayed);
                Assert.True(reachedReady);
                // The folder check leaves no folder behind; the paths go to the setup's settings.
                Assert.False(Directory.Exists(programFolder));
                Assert.Equal(programFolder + Path.DirectorySeparatorChar, init.ProductPaths[0].CurrentValue);
                Assert.True(init.EnableMSILogging);
                Assert.Equal(logFolder + Path.DirectorySeparatorChar, init.MSILoggingFolder);
            }
        }

        [Fact]
        public void ReadyToInstallWritesTheSettingsAndItsDetailsCopy()
        {
            using (WizardMedia media = new WizardMedia())
            {
                string programFolder = Path.Combine(media.Session.Media, "prog");
                List<string> messages = new List<string>();
                string product = null, copied = null, licensee = null, company = null, path = null;
                List<string> listed = new List<string>();
                bool stayed = false;
                media.Session.Run(form =>
                {
                    // The collection is fetched again for every form, so the ready-page branch
                    // gets the instance built during this run.
                    CNormalInstallersCollection all = CBackgroundWin.GetInstance().AllNormalInstallersCollection;
                    if (form is CLicenseAgreementDlg)
                        Accept(form);
                    else if (form is CCustomerInfoDlg)
                        FillCustomer(form, "Ada Lovelace", "Analytical Engines", true);
                    else if (form is CCustomSetupDlg)
                    {
                        CheckedListBox list = Ctl<CheckedListBox>(form, "clbProducts");
                        // the media's main product: its install folders go to the registry
                        product = list.Items[0].ToString();
                        list.SetItemChecked(0, true);
                        // Only the first path field is set. The ProgramPath value read later under
                        // HKEY_LOCAL_MACHINE must hold this folder with a trailing separator.
                        SetupSession.Field<CPathField[]>(form, "m_PathFields")[0].FieldValue = programFolder;
                        Ctl<Button>(form, "btnNext").PerformClick();
                    }
                    else if (form is CReadyToInstallDlg)
                    {
                        // Details opens the installation details window, which its own branch
                        // below handles before the driver changes are made.
                        Ctl<Button>(form, "btnDetails").PerformClick();
                        // Custom media take one driver only: Next writes the settings, then keeps the page.
                        foreach (CNormalInstaller i in all.Cast<CNormalInstaller>().Take(2))
                        {
                            // The changes come after Details, so the details list still shows only
                            // the product chosen on the custom page.
                            i.ProductType = CGlobalConsts.RepresentedProductType.Driver;
                            i.IsSelected = true;
                        }
                        Ctl<Button>(form, "btnNext").PerformClick();
                        stayed = form.Visible;
                        licensee = (string)Registry.CurrentUser.OpenSubKey(SetupKey).GetValue("Licensee");
                        company = (string)Registry.CurrentUser.OpenSubKey(SetupKey).GetValue("Company");
                        path = (string)Registry.LocalMachine.OpenSubKey(SetupKey).GetValue("ProgramPath");
                        CancelWizard(form);
                    }
                    else if (form is CInstallationDetailsDlg)
                    {
                        foreach (ListViewItem item in Ctl<ListView>(form, "m_lvNormalInstallers").Items)
                            listed.Add(item.SubItems[1].Text);
                        Ctl<Button>(form, "btnCopy").PerformClick();
                        // Clipboard access needs an STA thread, which Run gives Setup's main
                        // thread. The copied text must hold the product name followed by a tab.
                        copied = Clipboard.GetText();
                        Ctl<Button>(form, "btnOK").PerformClick();
                    }
                    else
                        AnswerBox(form, messages);
                });

                Assert.Equal("Sample Alpha", product);
                Assert.Equal(new[] { product }, listed);
                Assert.Contains(product + "\t", copied);
                Assert.True(stayed);
                Assert.StartsWith(CStrings("CCUSTOMSETUPDLG_ONE_DRIVER_ONLY"), messages.Last());
                Assert.Equal("Ada Lovelace", licensee);
                Assert.Equal("Analytical Engines", company);
                Assert.Equal(programFolder + Path.DirectorySeparatorChar, path);
            }
        }

        /// <summary>
        /// Runs read in the media folder, where Setup starts.
        /// </summary>
        private static T InMediaFolder<T>(SetupSession session, Func<T> read)
        {
            // Setup looks for its data files relative to the current directory. The folder is
            // switched for the call and restored in finally, even when read throws.
            string startFolder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = session.Media;
            try
            {
                return read();
            }
            finally
            {
                Environment.CurrentDirectory = startFolder;
            }
        }

        /// <summary>
        /// Reads the media again as a new start would, and returns the wizard's screens.
        /// </summary>
        private static string[] WizardScreens()
        {
            // Passing true rebuilds each singleton from the media in the current folder, in the
            // order settings, background window, dialog manager. The private m_WizardDlgNames then
            // gives the page type names in order.
            CSetupInit.GetInstance(true);
            CBackgroundWin.GetInstance(true);
            return SetupSession.Field<string[]>(CDlgManager.GetInstance(true), "m_WizardDlgNames");
        }

        /// <summary>
        /// Each row rewrites the installers attribute and content of the MEDIA element, then lists
        /// the expected pages. A value of 103 alone yields only the ready page, while 103 with
        /// DRIVERONLY="0" gives the full four-page wizard.
        /// </summary>
        [Theory]
        [InlineData("INSTALLERS=\"101\">201", "CLicenseAgreementDlg CCustomerInfoDlg CCustomSetupDlg CReadyToInstallDlg")]
        [InlineData("INSTALLERS=\"102\">201", "CLicenseAgreementDlg CCustomerInfoDlg CCustomSetupDlg CReadyToInstallDlg")]
        [InlineData("INSTALLERS=\"103\" DRIVERONLY=\"0\">201", "CLicenseAgreementDlg CCustomerInfoDlg CCustomSetupDlg CReadyToInstallDlg")]
        [InlineData("INSTALLERS=\"103\">201", "CReadyToInstallDlg")]
        [InlineData("INSTALLERS=\"104\">201", "CLicenseAgreementDlg CReadyToInstallDlg")]
        [InlineData("INSTALLERS=\"101\">202", "CLicenseAgreementDlg CReadyToInstallDlg")]
        [InlineData("INSTALLERS=\"101\">203", "CLicenseAgreementDlg CCustomerInfoDlg CCustomSetupDlg CReadyToInstallDlg")]
        public void TheMediaTypeDecidesTheScreensAndTheSerialNumberScreenStaysOut(string mediaAndMode, string screens)
        {
            using (SetupSession session = new SetupSession())
            {
                session.SetMedia(mediaAndMode);
                // Main never runs here, so no form opens. The pages are read straight from the
                // rebuilt dialog manager.
                Assert.Equal(screens, string.Join(" ", InMediaFolder(session, WizardScreens)));
            }
        }

        [Fact]
        public void LibraryMediaShowTheLibraryLicence()
        {
            using (SetupSession session = new SetupSession())
            {
                string info = session.MediaFile("setupinfo.xml");
                // Changing INSTALLERS from 101 to 102 is expected to make the licence page load
                // liblic.xml instead of swwarr.xml.
                File.WriteAllText(info, File.ReadAllText(info).Replace("INSTALLERS=\"101\"", "INSTALLERS=\"102\""));
                string eula = InMediaFolder(session, () =>
                {
                    // WizardScreens runs first so the singletons reflect the edited media. The
                    // dialog is then built without being shown, and its text is read before the
                    // using block disposes it.
                    WizardScreens();
                    using (Form dlg = (Form)Activator.CreateInstance(typeof(CLicenseAgreementDlg)))
                        return Ctl<RichTextBox>(dlg, "rtbEULA").Text;
                });
                Assert.Equal(FirstEulaText(session.MediaFile("liblic.xml")), eula);
            }
        }

        [Fact]
        public void AllProductsPassesOverCustomSetupBothWays()
        {
            using (WizardMedia media = new WizardMedia())
            {
                List<Type> wizard = new List<Type>();
                List<string> messages = new List<string>();
                media.Session.Run(form =>
                {
                    if (form is CLicenseAgreementDlg)
                        Accept(form);
                    else if (form is CCustomerInfoDlg || form is CCustomSetupDlg || form is CReadyToInstallDlg)
                    {
                        wizard.Add(form.GetType());
                        // The count tells the three visits apart: fill with rbSelectAll, press
                        // Back on the ready page, then cancel. The expected order shows the custom
                        // page skipped both forward and back.
                        if (wizard.Count == 1)
                            FillCustomer(form, "Ada Lovelace", "Analytical Engines", false);
                        else if (wizard.Count == 2)
                            Ctl<Button>(form, "btnBack").PerformClick();
                        else
                            CancelWizard(form);
                    }
                    else
                        AnswerBox(form, messages);
                });

                Assert.Equal(new[] { typeof(CCustomerInfoDlg), typeof(CReadyToInstallDlg), typeof(CCustomerInfoDlg) }, wizard);
            }
        }

        private static string CStrings(string key)
        {
            // Expected texts come from the program's own resource lookup, so the tests compare
            // against whatever strings those resources hold.
            return LocalStrNS.CLocalStr.GetRCStr(key);
        }
    }
}
