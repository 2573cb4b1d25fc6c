/*
 * Shows the license agreement step of setup. The constructor loads the agreement text from an XML
 * file into the read-only box, sets the title and instructions from localized strings, and checks
 * whichever radio button matches SetupInit.LicenseAgreed. Each radio button's CheckedChanged
 * handler writes its choice back to SetupInit.LicenseAgreed and re-evaluates Next, which is usable
 * only while rbNotAgree is unchecked. On special small resolutions the Layout handler sizes the
 * form to the background window and restacks the label, the text box, the radio buttons and the
 * buttons. A missing or unreadable agreement file shows an error box and calls CallProgramExit(3).
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using BackgroundWinNS;
using BaseDlgNS;
using GeneralUtilsNS;
using GlobalConstantsNS;
using LocalStrNS;
using SetupInitNS;
using SetupNS;

namespace LicenseAgreementDlgNS
{
    public partial class CLicenseAgreementDlg : CBaseDlg
    {
        /// <summary>
        /// Element name matched anywhere in the document by an XPath "//" query; it is upper-cased
        /// with the current culture before use.
        /// </summary>
        private const string XTAG_EULATEXT = "EULATEXT";

        /// <summary>
        /// The original heights are captured on the first small-resolution layout and reused
        /// afterwards, so repeated Layout events scale from the same base instead of shrinking the
        /// controls again each time.
        /// </summary>
        private bool m_origHeightsSaved = false;
        private int m_origLblInfoH = 0;
        private int m_origEulaH = 0;

        public CLicenseAgreementDlg()
        {
            InitializeComponent();
            LastControl = rbAgree;
            // Runs after InitializeComponent because it writes into rtbEULA; on failure it shows
            // an error and requests program exit.
            LoadEULA();

            BackBtn.Visible = false;

            WindowTitle = CLocalStr.GetRCStr("CLICENSEAGREEMENTDLG_TITLE");
            InstructionsRtb.Text = CLocalStr.GetRCStr("CLICENSEAGREEMENTDLG_INSTRUCTIONS1") + Environment.NewLine + CLocalStr.GetRCStr("CLICENSEAGREEMENTDLG_INSTRUCTIONS2");
            Font tempFont = new Font(InstructionsRtb.Font, FontStyle.Bold);
            InstructionsRtb.Font = tempFont;
            lblInfo.Text = CLocalStr.GetRCStr("CLICENSEAGREEMENTDLG_ACCEPT_DETAILS");

            SetInstructionsVertAlign();

            // In either branch the final Checked = true assignment fires that button's handler,
            // which stores the matching LicenseAgreed value and updates Next.
            if (SetupInit.LicenseAgreed)
            {
                rbAgree.Enabled = true;
                rbNotAgree.Enabled = true;
                rbNotAgree.Checked = false;
                rbAgree.Checked = true;
                ActiveControl = rbAgree;
            }
            else
            {
                rbAgree.Enabled = true;
                rbNotAgree.Enabled = true;
                rbAgree.Checked = false;
                rbNotAgree.Checked = true;
                ActiveControl = rbNotAgree;
            }

            // Sets Next from the final radio state, whichever handlers fired above.
            SetNextEnabled();
            this.Activate();

        } // end of public CLicenseAgreementDlg() constructor

        /// <summary>
        /// Runs whenever rbNotAgree's checked state changes, in either direction.
        /// </summary>
        private void rbNotAgree_CheckedChanged(object sender, EventArgs e)
        {
            SetNextEnabled();
            SetupInit.LicenseAgreed = false;
        }

        private void rbAgree_CheckedChanged(object sender, EventArgs e)
        {
            SetNextEnabled();
            SetupInit.LicenseAgreed = true;
        }

        private void CLicenseAgreementDlg_Layout(object sender, LayoutEventArgs e)
        {
            // Layout is suspended while controls are moved so the individual position changes do
            // not each trigger a layout; ResumeLayout(true) then performs a single one.
            this.SuspendLayout();
            if (CSetupInit.IsSpecialSmallResolution(this))
            {
                this.Size = CBackgroundWin.GetThisAsOwner().Size;

                if (!m_origHeightsSaved)
                {
                    m_origLblInfoH = lblInfo.Height;
                    m_origEulaH = rtbEULA.Height;
                    m_origHeightsSaved = true;
                }
                // Example: an original label height of 100 gives lblH 85.
                int lblH = (int)(m_origLblInfoH * 0.85f);
                // The label's original bottom, from its height before any resize.
                int bottomLbl = lblInfo.Top + m_origLblInfoH;
                // The width leaves a margin equal to the label's left offset on each side.
                lblInfo.Size = new Size((Width - (lblInfo.Left * 2)), lblH);

                // With a new label height of 85, the offset is (int)(85 * 0.15) = 12, so the box
                // starts 12 pixels above the label's original bottom. Its height is 90% of its
                // original height.
                rtbEULA.Top = bottomLbl - (int)(lblInfo.Height * 0.15f);
                rtbEULA.Width = lblInfo.Width;
                rtbEULA.Height = (int)(m_origEulaH * 0.9f);

                // Each radio button sits below the control above it, with a gap of half its own
                // height; Next gets a gap of three quarters of its height, and Cancel is aligned
                // with Next.
                rbNotAgree.Top = rtbEULA.Bottom + (int)(rbNotAgree.Height * 0.5f);
                rbAgree.Top = rbNotAgree.Bottom + (int)(rbAgree.Height * 0.5f);

                NextBtn.Top = rbAgree.Bottom + (int)(NextBtn.Height * 0.75f);
                CancelBtn.Top = NextBtn.Top;
            }
            // Recentering happens on every layout, not only at small resolutions.
            ReCenterForm();
            this.ResumeLayout(true);

        } // end of private void CLicenseAgreementDlg_Layout

        private void LoadEULA()
        {
            StringBuilder err = new StringBuilder();
            string EULAFilepec = "";
            string tmp = string.Empty;
            XmlNode xNode = null;
            XmlNode eulaText = null;

           // Do not localize this argument.
           EULAFilepec = CStartup.GetRequiredXMLFilepec("SwWarr.xml");

           // use different license for library media
            if (SetupInit.MediaType == CGlobalConsts.SetupType.LibraryOnly)
            {
               // Do not localize this argument.
               EULAFilepec = CStartup.GetRequiredXMLFilepec("LibLic.xml");
            }

            // By this point the library-only media type has already replaced the file name, so the
            // existence check applies to whichever license file was chosen.
            if (File.Exists(EULAFilepec).Equals(true))
            {
                try
                {
                    XmlDocument xDoc = new XmlDocument();
                    // A null resolver prevents Load from fetching external DTDs or entities.
                    xDoc.XmlResolver = null;
                    xDoc.PreserveWhitespace = true;
                    xDoc.Load(EULAFilepec);
                    xNode = xDoc.DocumentElement;
                    // SelectSingleNode returns null when the element is absent; InnerText then
                    // throws, and the catch below reports invalid data.
                    eulaText = xNode.SelectSingleNode("//" + XTAG_EULATEXT.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
                    rtbEULA.Text = eulaText.InnerText;
                }
                catch
                {
                    // Both error paths build three lines: a localized message with the product
                    // name substituted for its placeholder, the cannot-continue message, and the
                    // lower-cased file path.
                    tmp = CLocalStr.GetRCStr("CSETUPINIT_INVALIDDATA");
                    CLocalStr.SubstituteStrByIndex(ref tmp, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                    err.AppendLine(tmp);

                    tmp = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                    CLocalStr.SubstituteStrByIndex(ref tmp, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                    err.AppendLine(tmp);

                    err.Append(EULAFilepec.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture));
                    SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(CBackgroundWin.GetThisAsOwner(), err.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1));
                    // Exit code 3 is used for both the unreadable-file and missing-file cases.
                    BackWindow.CallProgramExit(3);

                }

            }   // end of if (File.Exists(EULAFilepec).Equals(true))
            else
            {
                tmp = CLocalStr.GetRCStr("CBACKGROUNDWIN_REQUIREDFILEMISSING");
                CLocalStr.SubstituteStrByIndex(ref tmp, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                err.AppendLine(tmp);

                tmp = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                CLocalStr.SubstituteStrByIndex(ref tmp, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                err.AppendLine(tmp);

                err.Append(EULAFilepec.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture));
                SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(CBackgroundWin.GetThisAsOwner(), err.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1));
                BackWindow.CallProgramExit(3);
            }
        } // end of private void LoadEULA

        /// <summary>
        /// Next is enabled exactly when rbNotAgree is unchecked.
        /// </summary>
        private void SetNextEnabled()
        {
            if (rbNotAgree.Checked)
            {
                NextBtn.Enabled = false;
            }
            else
            {
                NextBtn.Enabled = true;
            }
        }

    } // end of public partial class CLicenseAgreementDlg : CBaseDlg
} // end of namespace LicenseAgreementDlgNS
