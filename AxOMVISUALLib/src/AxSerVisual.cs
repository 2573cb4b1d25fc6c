/*
 * Holds no settings of its own apart from OcxState: each property and method here reads, writes or
 * calls the created SerVisual object directly. Two adaptations sit in that forwarding. The cursor
 * color is translated between System.Drawing.Color and the object's OLE color value, and the axis
 * range getters pass their ref arguments on as out arguments. Each of the object's five events
 * reaches the multicaster and then the matching internal Raise method, which invokes this
 * control's event of the same name.
 */
namespace AxOMVISUALLib
{
    /// <summary>
    /// Hosts the SerVisual control on a form. The control object is made by its ProgId, shown
    /// inside this control, and every member is passed on to it; its events come back through an
    /// AxSerVisualEventMulticaster and are raised here with this control as sender.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public class AxSerVisual : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// ProgId of the SerVisual class (CLSID 0192F310-C5AA-487C-B11C-3490EB508DB4) in the
        /// OmVisual type library.
        /// </summary>
        public const string ProgId = "OmVisual.SerVisual";

        /// <summary>
        /// Set once in the constructor and not reassigned in this class; every forwarding member
        /// goes through it.
        /// </summary>
        private OMVISUALLib.SerVisual ocx;

        private AxSerVisualEventMulticaster eventMulticaster;

        private System.Windows.Forms.AxHost.State ocxState;

        public AxSerVisual()
        {
            // CreateObject with an empty server name makes the object on the local machine; if the
            // ProgId is not registered the call throws and no control is built.
            this.ocx = (OMVISUALLib.SerVisual)Microsoft.VisualBasic.Interaction.CreateObject(ProgId, "");
            // The cast succeeds only if the created object is a Windows Forms control; otherwise
            // an InvalidCastException leaves the constructor.
            System.Windows.Forms.Control view = (System.Windows.Forms.Control)this.ocx;
            // Fill docking makes the view follow this control's size, so resizing the host resizes
            // the drawing.
            view.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(view);
            // The multicaster must exist before the next lines, since each subscription builds a
            // delegate bound to its instance methods.
            this.eventMulticaster = new AxSerVisualEventMulticaster(this);
            this.ocx.OnProgressChange += this.eventMulticaster.OnProgressChange;
            this.ocx.OnPointPick += this.eventMulticaster.OnPointPick;
            this.ocx.OnRightButtonClick += this.eventMulticaster.OnRightButtonClick;
            this.ocx.OnCursorStateChange += this.eventMulticaster.OnCursorStateChange;
            this.ocx.OnCameraViewChange += this.eventMulticaster.OnCameraViewChange;
        }

        /// <summary>
        /// Subscribing here does not touch ocx, whose own events were bound once in the
        /// constructor; handlers here run only when the matching Raise method is called.
        /// </summary>
        public event ISerVisualEvents_OnProgressChangeEventHandler OnProgressChange;

        public event ISerVisualEvents_OnPointPickEventHandler OnPointPick;

        /// <summary>
        /// Unlike the other four events, this one uses a plain EventHandler, so its handlers
        /// receive EventArgs rather than a SerVisual event object.
        /// </summary>
        public event System.EventHandler OnRightButtonClick;

        public event ISerVisualEvents_OnCursorStateChangeEventHandler OnCursorStateChange;

        public event ISerVisualEvents_OnCameraViewChangeEventHandler OnCameraViewChange;

        /// <summary>
        /// The control's saved state as the designer stores it; kept and handed back as given.
        /// </summary>
        public System.Windows.Forms.AxHost.State OcxState
        {
            get { return this.ocxState; }
            // No check is made here: null is stored like any other state.
            set { this.ocxState = value; }
        }

        /// <summary>
        /// The control object is made in the constructor, so initialization has nothing to defer.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public virtual OMVISUALLib.LightingOptions Shading
        {
            get { return this.ocx.Shading; }
            set { this.ocx.Shading = value; }
        }

        /// <summary>
        /// Holds ViewOptions and ViewOptionsDef bits in one int; for example, ClipSurfacesView with
        /// CameraViewAwaireness gives 0x20 | 0x40 = 0x60.
        /// </summary>
        public virtual int ViewOptions
        {
            get { return this.ocx.ViewOptions; }
            set { this.ocx.ViewOptions = value; }
        }

        public virtual OMVISUALLib.CursorOptions CursorType
        {
            get { return this.ocx.CursorType; }
            set { this.ocx.CursorType = value; }
        }

        public virtual bool UseAutomaticCursorColor
        {
            get { return this.ocx.UseAutomaticCursorColor; }
            set { this.ocx.UseAutomaticCursorColor = value; }
        }

        /// <summary>
        /// Converts on each access: Color.Red goes out as the OLE value 0x000000FF, with red in the
        /// low byte. The value read back is rebuilt by FromOle, so alpha is not kept and a
        /// translucent color comes back opaque.
        /// </summary>
        public virtual System.Drawing.Color CustomCursorColor
        {
            get { return System.Drawing.ColorTranslator.FromOle((int)this.ocx.CustomCursorColor); }
            set { this.ocx.CustomCursorColor = (uint)System.Drawing.ColorTranslator.ToOle(value); }
        }

        public virtual OMVISUALLib.CallBackEventIDs EnabledCallbackEvents
        {
            get { return this.ocx.EnabledCallbackEvents; }
            set { this.ocx.EnabledCallbackEvents = value; }
        }

        public virtual OMVISUALLib.ColorSchemes ColorScheme
        {
            get { return this.ocx.ColorScheme; }
            set { this.ocx.ColorScheme = value; }
        }

        public virtual float AxesFontFactor
        {
            get { return this.ocx.AxesFontFactor; }
            set { this.ocx.AxesFontFactor = value; }
        }

        public virtual float ScatterPointScale
        {
            get { return this.ocx.ScatterPointScale; }
            set { this.ocx.ScatterPointScale = value; }
        }

        public virtual float GraphOpacity
        {
            get { return this.ocx.GraphOpacity; }
            set { this.ocx.GraphOpacity = value; }
        }

        public virtual int GraphStyle
        {
            get { return this.ocx.GraphStyle; }
            set { this.ocx.GraphStyle = value; }
        }

        public virtual void SetAxesLabels(string pXLabel, string pYLabel, string pZLabel)
        {
            this.ocx.SetAxesLabels(pXLabel, pYLabel, pZLabel);
        }

        public virtual void SetAutoScaling(OMVISUALLib.AutoscalingOptions ratioID, double firstVsSecond_Ratio)
        {
            this.ocx.SetAutoScaling(ratioID, firstVsSecond_Ratio);
        }

        /// <summary>
        /// The incoming values of pX0 and pXEnd are ignored: both are passed on as out arguments,
        /// so ocx overwrites them before the caller sees them. The Y and Z getters below work the
        /// same way.
        /// </summary>
        public virtual void GetXAxisRange(ref double pX0, ref double pXEnd)
        {
            this.ocx.GetXAxisRange(out pX0, out pXEnd);
        }

        public virtual void GetYAxisRange(ref double pY0, ref double pYEnd)
        {
            this.ocx.GetYAxisRange(out pY0, out pYEnd);
        }

        public virtual void GetZAxisRange(ref double pZ0, ref double pZEnd)
        {
            this.ocx.GetZAxisRange(out pZ0, out pZEnd);
        }

        public virtual void ResetView(OMVISUALLib.ResetViewParams newView)
        {
            this.ocx.ResetView(newView);
        }

        public virtual void RemoveDataset(int datasetID)
        {
            this.ocx.RemoveDataset(datasetID);
        }

        public virtual void RemoveAllDatasets(bool bInitialize)
        {
            this.ocx.RemoveAllDatasets(bInitialize);
        }

        public virtual void CopyToClipboard(OMVISUALLib.DisplayCopyTypes imageType)
        {
            this.ocx.CopyToClipboard(imageType);
        }

        public virtual void SetClippingRange(OMVISUALLib.CoordinateAxes axisID, double fromVal, double toVal)
        {
            this.ocx.SetClippingRange(axisID, fromVal, toVal);
        }

        public virtual void RemoveClippingRanges(bool removeXRange, bool removeYRange, bool removeZRange)
        {
            this.ocx.RemoveClippingRanges(removeXRange, removeYRange, removeZRange);
        }

        public virtual void SetCustomARGBPalette(System.Array argbPalette)
        {
            this.ocx.SetCustomARGBPalette(argbPalette);
        }

        public virtual void SetLegendWithLabels(string pTitle, string pTabSeparatedLabels, OMVISUALLib.LabelPositions legendPosition)
        {
            this.ocx.SetLegendWithLabels(pTitle, pTabSeparatedLabels, legendPosition);
        }

        public virtual void ConvertWorldXYZToDisplayXY(double xworld, double yworld, double zworld, out float pXpixel, out float pYpixel)
        {
            this.ocx.ConvertWorldXYZToDisplayXY(xworld, yworld, zworld, out pXpixel, out pYpixel);
        }

        public virtual int Add3DScatteredXYZGlyphicPoints(System.Array point_XYZs, OMVISUALLib.PointGlyphs pointGlyph, int pointArgbColor)
        {
            return this.ocx.Add3DScatteredXYZGlyphicPoints(point_XYZs, pointGlyph, pointArgbColor);
        }

        /// <summary>
        /// Passes the sender and event object it is given on unchanged; with no subscriber the
        /// event is dropped.
        /// </summary>
        internal void RaiseOnOnProgressChange(object sender, ISerVisualEvents_OnProgressChangeEvent e)
        {
            if (this.OnProgressChange != null)
            {
                this.OnProgressChange(sender, e);
            }
        }

        internal void RaiseOnOnPointPick(object sender, ISerVisualEvents_OnPointPickEvent e)
        {
            if (this.OnPointPick != null)
            {
                this.OnPointPick(sender, e);
            }
        }

        /// <summary>
        /// Invokes every handler in subscription order; an exception from one handler stops the
        /// rest and propagates to the caller.
        /// </summary>
        internal void RaiseOnOnRightButtonClick(object sender, System.EventArgs e)
        {
            if (this.OnRightButtonClick != null)
            {
                this.OnRightButtonClick(sender, e);
            }
        }

        internal void RaiseOnOnCursorStateChange(object sender, ISerVisualEvents_OnCursorStateChangeEvent e)
        {
            if (this.OnCursorStateChange != null)
            {
                this.OnCursorStateChange(sender, e);
            }
        }

        internal void RaiseOnOnCameraViewChange(object sender, ISerVisualEvents_OnCameraViewChangeEvent e)
        {
            if (this.OnCameraViewChange != null)
            {
                this.OnCameraViewChange(sender, e);
            }
        }
    }
}
