/*
 * Turns callbacks from the OMVISUALLib.ISerVisualEvents interface into sender-and-argument calls
 * on an AxSerVisual parent. Each callback in AxSerVisualEventMulticaster packs its raw parameters
 * into a matching argument object. It then hands that object, with the parent as sender, to the
 * parent's matching RaiseOn method. The argument classes only hold public fields set in their
 * constructors. The right-click callback carries no data, so it uses a plain EventArgs.
 */
namespace AxOMVISUALLib
{
    public class ISerVisualEvents_OnProgressChangeEvent
    {    
        public int percent;
        
        public ISerVisualEvents_OnProgressChangeEvent(int percent)
        {
            this.percent = percent;
        }
    }
    
    public class ISerVisualEvents_OnPointPickEvent
    {        
        public int datasetID;
        
        public double x;
        
        public double y;
        
        public double z;
        
        public ISerVisualEvents_OnPointPickEvent(int datasetID, double x, double y, double z)
        {
            this.datasetID = datasetID;
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
    
    public class ISerVisualEvents_OnCursorStateChangeEvent
    {        
        /// <summary>
        /// Kept as the int the interface passes; nothing here converts it to a bool.
        /// </summary>
        public int isShown;
        
        public ISerVisualEvents_OnCursorStateChangeEvent(int isShown)
        {
            this.isShown = isShown;
        }
    }
    
    public class ISerVisualEvents_OnCameraViewChangeEvent
    {        
        /// <summary>
        /// Passed through in the library's own type, unchanged.
        /// </summary>
        public OMVISUALLib.SV_CameraViewChangeEvents viewChangeEvents;
        
        public ISerVisualEvents_OnCameraViewChangeEvent(OMVISUALLib.SV_CameraViewChangeEvents viewChangeEvents)
        {
            this.viewChangeEvents = viewChangeEvents;
        }
    }
    
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only the implemented ISerVisualEvents
    /// interface and no class interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSerVisualEventMulticaster : OMVISUALLib.ISerVisualEvents
    {        
        /// <summary>
        /// Every callback goes through this reference, which is set once and never null-checked, so
        /// a null parent throws on the first event.
        /// </summary>
        private AxSerVisual parent;
        
        public AxSerVisualEventMulticaster(AxSerVisual parent)
        {
            this.parent = parent;
        }
        
        public virtual void OnProgressChange(int percent)
        {
            ISerVisualEvents_OnProgressChangeEvent e = new ISerVisualEvents_OnProgressChangeEvent(percent);
            // The parent, not the multicaster, is passed as sender, so handlers see the control as
            // the event's source.
            parent.RaiseOnOnProgressChange(parent, e);
        }
        
        public virtual void OnPointPick(int datasetID, double x, double y, double z)
        {
            ISerVisualEvents_OnPointPickEvent e = new ISerVisualEvents_OnPointPickEvent(datasetID, x, y, z);
            parent.RaiseOnOnPointPick(parent, e);
        }
        
        public virtual void OnRightButtonClick()
        {
            // A new EventArgs is built on each click because the callback has no parameters to
            // carry.
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnRightButtonClick(parent, e);
        }
        
        public virtual void OnCursorStateChange(int isShown)
        {
            ISerVisualEvents_OnCursorStateChangeEvent e = new ISerVisualEvents_OnCursorStateChangeEvent(isShown);
            parent.RaiseOnOnCursorStateChange(parent, e);
        }
        
        public virtual void OnCameraViewChange(OMVISUALLib.SV_CameraViewChangeEvents viewChangeEvents)
        {
            ISerVisualEvents_OnCameraViewChangeEvent e = new ISerVisualEvents_OnCameraViewChangeEvent(viewChangeEvents);
            parent.RaiseOnOnCameraViewChange(parent, e);
        }
    }
    
    public delegate void ISerVisualEvents_OnProgressChangeEventHandler(object sender, ISerVisualEvents_OnProgressChangeEvent e);
    
    public delegate void ISerVisualEvents_OnPointPickEventHandler(object sender, ISerVisualEvents_OnPointPickEvent e);
    
    public delegate void ISerVisualEvents_OnCursorStateChangeEventHandler(object sender, ISerVisualEvents_OnCursorStateChangeEvent e);
    
    public delegate void ISerVisualEvents_OnCameraViewChangeEventHandler(object sender, ISerVisualEvents_OnCameraViewChangeEvent e);
}
