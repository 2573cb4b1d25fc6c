/*
 * Defines the setup program's custom exceptions and a static handler that either throws them or
 * logs them. Five of the seven exception types fold their extra details into Message at
 * construction, each detail on its own tab-indented line after the base message. The two XML
 * exception types instead keep the message as given and expose the file path through a FileName
 * property. CaptureParamError reads the shared static LogParamErrors switch: when it is off, it
 * throws the exception type chosen by the error kind; when it is on, it appends the same details
 * to ParamErrors.log in the user's temp folder and returns. LogGeneralException appends an
 * exception's type name, message, inner message and stack trace to GeneralExceptions.log in that
 * same folder.
 */
using System;
using System.Text;
using System.IO;

using Microsoft.Win32;
using LocalStrNS;
using GeneralUtilsNS;

namespace AppExceptionsNS
{
    /// <summary>
    /// Raised for a required parameter with a bad value; the file, parameter name and offending
    /// value become part of Message.
    /// </summary>
    public class CBadRequiredParamException : System.ApplicationException
    {
      /// <summary>
      /// The details are folded in through a static helper because a base constructor argument must
      /// be computed before the constructor body runs, and Message can't be set afterwards.
      /// </summary>
      public CBadRequiredParamException(string Message, string Filespec, string Param, string RtnVal)
                : base(FormatMessage(Message, Filespec, Param, RtnVal))
       {
        }

        /// <summary>
        /// Puts BaseMessage on the first line, then adds one tab-indented line each for file,
        /// parameter and value, each starting with a localized label and a space. For example, "Bad
        /// value", "setup.ini", "Ver", "x" gives four lines, the last being a tab, the value label,
        /// a space and x. AppendLine also ends the last line with a newline.
        /// </summary>
        private static string FormatMessage(string BaseMessage, string Filespec, string Param, string BadVal)
        {
            StringBuilder Msg = new StringBuilder();
            Msg.AppendLine(BaseMessage);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_FILE") + " " + Filespec);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_PARAM") + " " + Param);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_VALUE") + " " + BadVal);
            return Msg.ToString();

        }
    }

    /// <summary>
    /// Raised with three detail strings that the caller passes already labelled.
    /// </summary>
    public class CCmpDrvrNotFoundException : System.ApplicationException
    {
        public CCmpDrvrNotFoundException(string Message, string ProdNameInfo, string ProdVerInfo, string ProdCodeAndSummary)
                : base(FormatMessage(Message, ProdNameInfo, ProdVerInfo, ProdCodeAndSummary))
        {
        }

        /// <summary>
        /// Unlike the other formatters, this one adds no localized labels: each detail string goes
        /// on its own tab-indented line exactly as given.
        /// </summary>
        private static string FormatMessage(string BaseMessage, string ProdNameInfo, string ProdVerInfo, string ProdCodeAndSummary)
        {
            StringBuilder Msg = new StringBuilder();
            Msg.AppendLine(BaseMessage);
            Msg.AppendLine("\t" + ProdNameInfo);
            Msg.AppendLine("\t" + ProdVerInfo);
            Msg.AppendLine("\t" + ProdCodeAndSummary);
            return Msg.ToString();

        }
    }

    /// <summary>
    /// Carries a folder path in its message, listed under the same localized file label that the
    /// other exceptions use for files.
    /// </summary>
    public class CMultipleMSIPackagesException : System.ApplicationException
    {
        public CMultipleMSIPackagesException(string Message, string Folderspec) : base(FormatMessage(Message, Folderspec))
        {   
        }
        private static string FormatMessage(string BaseMessage, string Folderspec)
        {
            StringBuilder Msg = new StringBuilder();
            Msg.AppendLine(BaseMessage);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_FILE") + " " + Folderspec);
            return Msg.ToString();
        }
    }

    /// <summary>
    /// Carries a text file, the location it points to and a summary, each on its own labelled line
    /// after the base message.
    /// </summary>
    public class CTextPointerFileException : System.ApplicationException
    {
        public CTextPointerFileException(string Message, string TextFileSpec, 
                                            string PointedToLocation, string SummaryMessage)
                                    : base(FormatMessage(Message, TextFileSpec, PointedToLocation, SummaryMessage))
       {   
        }

        private static string FormatMessage(string BaseMessage, string TextFilespec, 
                                                string PointedToLocation, string SummaryMessage)
        {
            StringBuilder Msg = new StringBuilder();
            Msg.AppendLine(BaseMessage);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_FILE") + " " + TextFilespec);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_LOCATION") + " " + PointedToLocation);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_SUMMARY") + " " + SummaryMessage);
            return Msg.ToString();

        }
    }
    /// <summary>
    /// Adds only the file's path, on one labelled line after the base message.
    /// </summary>
    public class CFileNotFoundException : System.ApplicationException
    {
        public CFileNotFoundException(string Message, string Filespec) : base(FormatMessage(Message, Filespec))
        {
        }

        private static string FormatMessage(string BaseMessage, string Filespec)
        {
            StringBuilder Msg = new StringBuilder();
            Msg.AppendLine(BaseMessage);
            Msg.AppendLine("\t" + CLocalStr.GetRCStr("CUSTOM_EXCP_FILE") + " " + Filespec);
            return Msg.ToString();
        }
    }


    /// <summary>
    /// Keeps Message exactly as passed and stores the file path separately, so handlers read it
    /// from FileName instead of parsing the text.
    /// </summary>
    public class CBadXMLDigitalSignatureException : System.ApplicationException
    {
       /// <summary>
       /// Set once by the constructor; the property only reads it, so it doesn't change after
       /// construction.
       /// </summary>
       private string m_FileName = string.Empty;
       public CBadXMLDigitalSignatureException(string Message, string Filespec) : base(Message)
       {
            m_FileName = Filespec;
        }
        public string FileName
        {
            get { return m_FileName; }
        }
    }

    /// <summary>
    /// Same shape as CBadXMLDigitalSignatureException: the message is left unformatted and the path
    /// is kept in a read-only FileName.
    /// </summary>
    public class CInvalidXMLDataException : System.ApplicationException
    {
        private string m_FileName = string.Empty;
        public CInvalidXMLDataException(string Message, string Filespec) : base(Message)
        {
            m_FileName = Filespec;
        }
        public string FileName
        {
            get { return m_FileName; }
        }
    }


    /// <summary>
    /// Entry point for reporting errors; it has only static members.
    /// </summary>
    public class CExceptionHandler
    {
        /// <summary>
        /// Process-wide switch read by CaptureParamError. It starts false, so parameter errors
        /// throw until a caller sets LogParamErrors to true.
        /// </summary>
        private static bool m_LogParamErrors = false;

        // *-----------------------------------------------------------------------
        // * Parameter errors are either thrown as the matching exception or, when
        // * LogParamErrors is set, written to a log file instead.
        // *-----------------------------------------------------------------------
        private CExceptionHandler() { }
        // 
        // *-----------------------------------------------------------------------
        public static void CaptureParamError(   CaptureParamErrType ErrType, string Message,
                                                string OffendingFilespec, string ParamInfoOrLocation,
                                                string ValInfoOrSummaryMessage
                                                )
        {
            // In logging mode the method returns normally, so the caller carries on past the bad
            // parameter; the enum value's name becomes the logged exception name.
            if(LogParamErrors)

            {	// jump out to log
                LogSkippedParamCheckError(ErrType.ToString(), Message, OffendingFilespec, ParamInfoOrLocation, ValInfoOrSummaryMessage);
            }
            else
            {
                // Each case throws, so none needs a break; an ErrType with no case here is neither
                // thrown nor logged.
                switch (ErrType)
                {
                    case CaptureParamErrType.CBadRequiredParamException:
                        throw new CBadRequiredParamException(Message, OffendingFilespec,
                                                                ParamInfoOrLocation, ValInfoOrSummaryMessage);

                    // This type and CFileNotFoundException take only the file path;
                    // ParamInfoOrLocation and ValInfoOrSummaryMessage are dropped for them.
                    case CaptureParamErrType.CMultipleMSIPackagesException:
                        throw new CMultipleMSIPackagesException(Message, OffendingFilespec);

                    case CaptureParamErrType.CTextPointerFileException:
                        throw new CTextPointerFileException(Message, OffendingFilespec,
                                                                ParamInfoOrLocation, ValInfoOrSummaryMessage);

                    case CaptureParamErrType.CFileNotFoundException:
                        throw new CFileNotFoundException(Message, OffendingFilespec);

                    // Here the three string slots are reused: OffendingFilespec,
                    // ParamInfoOrLocation and ValInfoOrSummaryMessage become the product name,
                    // version and code-and-summary lines.
                    case CaptureParamErrType.CCmpDrvrNotFoundException:
                        throw new CCmpDrvrNotFoundException(Message, OffendingFilespec, ParamInfoOrLocation, ValInfoOrSummaryMessage);
                }
            }
        }

        // *-----------------------------------------------------------------------
        public static void LogGeneralException(Exception Excp)
        {
            // A null exception is ignored and nothing is written.
            if(Excp == null)
            {
                return;
            }
            //write the whole thing to a file
            System.Text.StringBuilder tempStr = new System.Text.StringBuilder(Environment.NewLine + Environment.NewLine);

            // Each entry starts with the two newlines set above, which separate it from earlier
            // entries in the appended file, followed by label-and-value lines for the type name
            // and the message.
            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_NAME"));
            tempStr.Append(" ");
            tempStr.AppendLine(Excp.GetType().Name);
            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_MESSAGE"));
            tempStr.Append(" ");
            tempStr.Append(Excp.Message);
            // Only the direct inner exception's message is recorded, not its type, stack trace or
            // any deeper inner exception.
            if(Excp.InnerException != null)
            {
                tempStr.AppendLine();
                tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_INNEREXCP"));
                tempStr.Append(" ");
                tempStr.Append(Excp.InnerException.Message);
            }
            // StackTrace is null for an exception that was created but never thrown, so in that
            // case the stack trace line is left out.
            if(Excp.StackTrace != null)
            {
                tempStr.AppendLine();
                tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_STACKTRACE"));
                tempStr.Append(" ");
                tempStr.Append(Excp.StackTrace);
            }

            // GetUserTempFolder returns a path ending in a separator, so the file name is joined
            // directly. The true argument appends to an existing log instead of overwriting it,
            // and creates the file if it is missing.
            StreamWriter LogFile = new StreamWriter(CGenUtils.GetUserTempFolder() + "GeneralExceptions.log", true);
            LogFile.Write(tempStr.ToString());
            LogFile.Flush();
            LogFile.Close();
        }
        // *-----------------------------------------------------------------------
        public static void LogSkippedParamCheckError(   string ExcpName, string Message,
                                                        string ErrFilespec, string ParamInfo, string ValInfo
                                                    )
        {
            // Uses the same entry layout as LogGeneralException, but with one line each for the
            // file, parameter and value details. The value line has no trailing newline; the next
            // entry's leading newlines supply the break.
            System.Text.StringBuilder tempStr = new System.Text.StringBuilder(Environment.NewLine + Environment.NewLine);

            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_NAME"));
            tempStr.Append(" ");
            tempStr.AppendLine(ExcpName);
            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_MESSAGE"));
            tempStr.Append(" ");
            tempStr.AppendLine(Message);
            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_PROBLEMINFO"));
            tempStr.Append(" ");
            tempStr.AppendLine(ErrFilespec); 
            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_PARAMINFO"));
            tempStr.Append(" ");
            tempStr.AppendLine(ParamInfo);
            tempStr.Append(CLocalStr.GetRCStr("CAPPEXCEPTION_EXCP_VALUEINFO"));
            tempStr.Append(" ");
            tempStr.Append(ValInfo);

            // Parameter errors go to their own appended ParamErrors.log in the same temp folder.
            StreamWriter LogFile = new StreamWriter(CGenUtils.GetUserTempFolder() + "ParamErrors.log", true);
            LogFile.Write(tempStr.ToString());
            LogFile.Flush();
            LogFile.Close();
        }
        // *-----------------------------------------------------------------------
        public static bool LogParamErrors
        {
            get { return m_LogParamErrors; }
            // Because the backing field is static, setting this affects every later
            // CaptureParamError call in the process.
            set { m_LogParamErrors = value;}
        }
    }
}
