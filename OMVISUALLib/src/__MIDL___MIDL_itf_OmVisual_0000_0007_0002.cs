/*
 * Two label lengths, short as 1 and long as 2; zero names neither.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0007_0002
    {
        MD_LABEL_SHORT = 1,
        MD_LABEL_LONG = 2
    }
}
