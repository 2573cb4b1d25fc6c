/*
 * Lists the parameter error kinds: five named after exception classes, plus NonCustom.
 */
using LocalStrNS;
using GlobalConstantsNS;
using SetupNS;

namespace AppExceptionsNS
{
  public enum CaptureParamErrType
  {CBadRequiredParamException, CMultipleMSIPackagesException, 
   CTextPointerFileException, CFileNotFoundException, 
   CCmpDrvrNotFoundException, NonCustom};
}
