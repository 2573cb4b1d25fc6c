namespace OMVISUALLib
{
    /// <summary>
    /// Further view option bits, above those of ViewOptions, so both can be combined in one value.
    /// </summary>
    public enum ViewOptionsDef
    {
        ClipSurfacesView = 0x20,
        CameraViewAwaireness = 0x40,
        CameraRotateResetAllAxesMode = 0x80
    }
}
