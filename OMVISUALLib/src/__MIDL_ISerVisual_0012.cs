/*
 * Copy formats 1 and 2; zero, the default value, names neither.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0012
    {
        CopyAsBitmap = 1,
        CopyAsMetafile = 2
    }
}
