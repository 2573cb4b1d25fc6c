/*
 * Autoscaling modes numbered from zero; Off is zero and so is the default value.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0007
    {
        Autoscaling_Off,
        Autoscaling_YToX,
        Autoscaling_ZToX,
        Autoscaling_YToMaxXZ,
        Autoscaling_ZToMaxXY
    }
}
