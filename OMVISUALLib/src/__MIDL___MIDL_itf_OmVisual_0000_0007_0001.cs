/*
 * Six dimension indices numbered 0 to 5 in declaration order, starting with X.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0007_0001
    {
        DDIM_X,
        DDIM_Y,
        DDIM_Z,
        DDIM_4th,
        DDIM_5th,
        DDIM_6th
    }
}
