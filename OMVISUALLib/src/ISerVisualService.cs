namespace OMVISUALLib
{
    /// <summary>
    /// A further interface of the SerVisual class; no code here calls a member of it.
    /// </summary>
    public interface ISerVisualService
    {
    }
}
