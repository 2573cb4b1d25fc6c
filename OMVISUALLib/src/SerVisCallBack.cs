namespace OMVISUALLib
{
    /// <summary>
    /// The class interface of SerVisCallBackClass: ISerVisCallBack under the coclass name.
    /// </summary>
    public interface SerVisCallBack : ISerVisCallBack
    {
    }
}
