/*
 * Exposes a COM class to managed code: every method, property accessor and event here is extern
 * and marked for the runtime, so no call has a managed body and each one is forwarded by the COM
 * interop layer to the object identified by the class Guid. Creating an instance with new
 * activates that COM class, and its members are reached through the declared interfaces, because
 * ClassInterfaceType.None asks for no generated class interface. Arguments cross the boundary
 * according to their marshaling: strings as BSTRs, ref float and ref double as pointers to caller
 * memory, and out parameters as slots the object fills. Events flow back from the object to
 * managed handlers through the source interface named on the class.
 */
namespace OMVISUALLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComSourceInterfaces takes a null-delimited list of source interface names, hence the
    /// trailing \0\0 after the single name given. FCanCreate marks the class as creatable, so new
    /// SerVisualClass() activates the COM class registered under this Guid instead of needing an
    /// existing instance handed over from elsewhere.
    /// </summary>
    [ComImport, Guid("0192F310-C5AA-487C-B11C-3490EB508DB4"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("OMVISUALLib.ISerVisualEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SerVisualClass : ISerVisual, SerVisual, ISerVisualEvents_Event, ISerVisualService
    {
        /// <summary>
        /// Each DispId is the dispatch identifier used when the member is called late-bound through
        /// IDispatch, so these values have to stay in step with the COM type behind the class. The
        /// three labels are marshaled as BSTRs that the marshaler allocates and frees around the
        /// call, and a null string goes across as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002002a)]
        public virtual extern void SetAxesLabels([In, MarshalAs(UnmanagedType.BStr)] string pXLabel, [In, MarshalAs(UnmanagedType.BStr)] string pYLabel, [In, MarshalAs(UnmanagedType.BStr)] string pZLabel);
        /// <summary>
        /// ComAliasName only records the type library's name for the parameter type. The enum
        /// travels as its underlying integer, so any integer cast to AutoscalingOptions, including
        /// one outside the declared members, reaches the object unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002002e)]
        public virtual extern void SetAutoScaling([In, ComAliasName("OMVISUALLib.AutoscalingOptions")] AutoscalingOptions ratioID, [In] double FirstVsSecond_Ratio);
        /// <summary>
        /// As with every member here, there is no PreserveSig, so a failing HRESULT from the object
        /// surfaces as an exception instead of a return code, and the int result is the value the
        /// object returns on success. dataArray is typed only as System.Array, so its rank and
        /// element type are not checked on the managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020074)]
        public virtual extern int Add2DDataArray([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int numYRows, [In] Array dataArray);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020075)]
        public virtual extern int Add2DRandomPoints([In] Array XYV_Triplets);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020076)]
        public virtual extern void AddNextDataSliceArray([In] Array dataSlice);
        /// <summary>
        /// PointArgbColor is a signed int, so a 32-bit value with the top bit set, for example
        /// 0xFFFF0000, exceeds int.MaxValue and has to be written as unchecked((int)0xFFFF0000),
        /// which is -65536. CustomCursorColor further down is a uint and takes such a literal
        /// directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020087)]
        public virtual extern int Add3DScatteredXYZGlyphicPoints([In] Array Point_XYZs, [In, ComAliasName("OMVISUALLib.PointGlyphs")] PointGlyphs PointGlyph, [In] int PointArgbColor);
        /// <summary>
        /// argbColor has the same signed int type as PointArgbColor above and needs the same
        /// unchecked cast for any value at or above 0x80000000.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002007e)]
        public virtual extern int Add3DScatteredXYZPoints([In] Array XYZ_Triples, [In] int argbColor);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020058)]
        public virtual extern void CopyToClipboard([In, ComAliasName("OMVISUALLib.DisplayCopyTypes")] DisplayCopyTypes imageType);
        /// <summary>
        /// The world coordinates go in as doubles, but the results come back as out floats, so
        /// precision beyond about seven significant digits is lost on the way out. Because the
        /// results are out parameters, the caller's variables need no initial value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020086)]
        public virtual extern void ConvertWorldXYZToDisplayXY([In] double Xworld, [In] double Yworld, [In] double Zworld, out float pXpixel, out float pYpixel);
        /// <summary>
        /// hDC crosses as a 32-bit int under the OLE_HANDLE alias, so the caller converts the
        /// handle to int before the call. The edges are separate ints in the order left, right,
        /// top, bottom, which is not the left, top, right, bottom order of a Win32 RECT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020057)]
        public virtual extern void PrintInDC([In, ComAliasName("stdole.OLE_HANDLE")] int hDC, [In] int left, [In] int right, [In] int top, [In] int bottom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002002b)]
        public virtual extern void SetTitle([In, MarshalAs(UnmanagedType.BStr)] string pTitleStr, [In, ComAliasName("OMVISUALLib.LabelPositions")] LabelPositions titlePosition);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002002c)]
        public virtual extern void SetLegend([In, MarshalAs(UnmanagedType.BStr)] string pLegendStr, [In, ComAliasName("OMVISUALLib.LabelPositions")] LabelPositions legendPosition);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002002d)]
        public virtual extern void ReinterpretAxes([In, ComAliasName("OMVISUALLib.ReinterpretAxisIDs")] ReinterpretAxisIDs aSchema);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020069)]
        public virtual extern void RestoreFullViewRanges();
        /// <summary>
        /// pData and pOverlay are each the address of a single float. To hand over a whole buffer,
        /// the caller passes its first element, as in ref data[0]. nXPoints and nYPoints are the
        /// only sizes that travel with the pointers. Float is blittable, so the marshaler pins the
        /// caller's memory for the call instead of copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002006a)]
        public virtual extern int Add2DDataWithOverlay([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int nXPoints, [In] int nYPoints, [In] ref float pData, [In] ref float pOverlay);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020068)]
        public virtual extern void SetIntensityValueRange([In] float MinVal, [In] float MaxVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020067)]
        public virtual extern void GetIntensityValueRange(out float pMinVal, out float pMaxVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020066)]
        public virtual extern void RestoreCameraPosition();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020065)]
        public virtual extern void SaveCameraPosition();
        /// <summary>
        /// Clipping is set one axis at a time through CoordinateAxes. RemoveClippingRanges further
        /// down takes one bool per axis instead, so it can clear several axes in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020059)]
        public virtual extern void SetClippingRange([In, ComAliasName("OMVISUALLib.CoordinateAxes")] CoordinateAxes axisID, [In] double FromVal, [In] double ToVal);
        /// <summary>
        /// NumMessages is a short, so the count can be at most 32767. pMessageIDs is the address of
        /// the first uint of the list, e.g. ref ids[0]. The window handle goes across as an IntPtr,
        /// which keeps the full pointer width in both 32-bit and 64-bit processes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020064)]
        public virtual extern void SetForwardWindowsMessages([In] IntPtr hNotifWnd, [In] short NumMessages, [In] ref uint pMessageIDs);
        /// <summary>
        /// bEnable, like every bool in this class, uses the COM default of VARIANT_BOOL, so true
        /// arrives as -1 and false as 0. CombOfCallBackEventIDs is a plain int, whereas the
        /// EnabledCallbackEvents property below is typed as CallBackEventIDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020056)]
        public virtual extern void EnableCallBackEvents([In] bool bEnable, [In] int CombOfCallBackEventIDs);
        /// <summary>
        /// The argument is passed as an IUnknown pointer, and null goes across as a null pointer. A
        /// managed object is wrapped in a COM-callable wrapper for this call. That wrapper keeps
        /// the managed object reachable for as long as the COM side holds a reference to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020055)]
        public virtual extern void SetCallBack([In, MarshalAs(UnmanagedType.IUnknown)] object pCallBackInterface);
        /// <summary>
        /// Each corner is the address of one double. With an array, the caller passes its first
        /// element, as in ref corner[0]. The signature carries no length, so the buffer behind each
        /// reference has to be as long as the object reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020054)]
        public virtual extern void SetCuttingBox([In] ref double pBoxCorner0_XYZ, [In] ref double pBoxCorner1_XYZ);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020053)]
        public virtual extern void SetDatasetOpacity([In] int datasetID, [In] float opacity_01);
        /// <summary>
        /// The graph style is an int both here and in GetDatasetGraphStyle's result, while
        /// SetGraphStyleBit and GetGraphStyleBit below address one GraphStyles member at a time
        /// with a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020051)]
        public virtual extern void SetDatasetGraphStyle([In] int datasetID, [In] int combOfGraphStyles);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020052)]
        public virtual extern float GetDatasetOpacity([In] int datasetID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002004f)]
        public virtual extern void SetDatasetColorScheme([In] int datasetID, [In] int NumberRGBs, [In] ref float pRGBsInPercents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002004d)]
        public virtual extern void RemoveDataset([In] int datasetID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002004e)]
        public virtual extern void RemoveAllDatasets([In] bool bInitialize);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020050)]
        public virtual extern int GetDatasetGraphStyle([In] int datasetID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002004b)]
        public virtual extern float GetDatasetPointValue([In] int datasetID, [In] double x, [In] double y, [In] double z);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002004c)]
        public virtual extern int GetNumberOfDatasets();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002004a)]
        public virtual extern void GetDatasetValueRange([In] int datasetID, out float pMinVal, out float pMaxVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020047)]
        public virtual extern int Add2DDataset([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int nXPoints, [In] int nYPoints, [In] ref float pData);
        /// <summary>
        /// nPoints counts points, while p2DPoints is a flat float buffer that starts at the
        /// referenced element. The signature does not say how many floats make up one point.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020048)]
        public virtual extern int Add2DDatasetPoints([In] int nPoints, [In] ref float p2DPoints);
        /// <summary>
        /// pDataChunk is marshaled as a COM interface pointer. If the argument is a managed
        /// implementation instead of a COM object, a COM-callable wrapper is created for it during
        /// the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020049)]
        public virtual extern int AddDataset([In, MarshalAs(UnmanagedType.Interface)] ITnMultiDimDataChunk pDataChunk);
        /// <summary>
        /// The buffer is marked [In], but float is blittable, so the marshaler pins and passes the
        /// caller's own memory. Anything the object writes through the pointer therefore lands
        /// directly in the caller's buffer. NumOfEntries is the only length passed with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002003f)]
        public virtual extern void GetColorPalette([In] int NumOfEntries, [In] ref float pRGBsInPercents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002003d)]
        public virtual extern void ResetView([In, ComAliasName("OMVISUALLib.ResetViewParams")] ResetViewParams newView);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002003c)]
        public virtual extern void SetCursorPosition([In] double x, [In] double y, [In] double z);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002003b)]
        public virtual extern void GetCursorPosition(out double pX, out double pY, out double pZ);
        /// <summary>
        /// GetCameraPosition below returns six doubles through out parameters in the same order as
        /// these arguments: position first, then elevation, azimuth and roll.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002003a)]
        public virtual extern void SetCameraPosition([In] double x, [In] double y, [In] double z, [In] double elevation, [In] double azimuth, [In] double roll);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020039)]
        public virtual extern void GetCameraPosition(out double pX, out double pY, out double pZ, out double pElevation, out double pAzimuth, out double pRoll);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020046)]
        public virtual extern void AbortDataAdding();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020071)]
        public virtual extern void DeleteColorPaletteRange();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002007d)]
        public virtual extern void SetLegendWithLabels([In, MarshalAs(UnmanagedType.BStr)] string pTitle, [In, MarshalAs(UnmanagedType.BStr)] string pTabSeparatedLabels, [In, ComAliasName("OMVISUALLib.LabelPositions")] LabelPositions legendPosition);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020070)]
        public virtual extern void SetColorPaletteRange([In] float MinVal, [In] float MaxVal);
        /// <summary>
        /// The palette comes back as a System.Array whose element type and rank the signature
        /// leaves open, so callers cast it after the call. inverted is marshaled as VARIANT_BOOL,
        /// like the other bools.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020072)]
        public virtual extern Array GetColorPaletteArgbInt32([In, ComAliasName("OMVISUALLib.ColorSchemes")] ColorSchemes ColorScheme, [In] bool inverted, [In, ComAliasName("OMVISUALLib.ColorSchemeScaleTypes")] ColorSchemeScaleTypes scale);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020041)]
        public virtual extern int Start2DDataset1DSlices([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int pointsInSlice, [In] int nSlices);
        /// <summary>
        /// XPointsInSlice and YPointsInSlice are ints. A caller that multiplies them as int to size
        /// a buffer overflows at sizes such as 50000 by 50000, since 2,500,000,000 exceeds
        /// int.MaxValue of 2,147,483,647. Use long arithmetic for that product.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020042)]
        public virtual extern int Start3DDataset2DSlices([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] double ZMin, [In] double ZMax, [In] int XPointsInSlice, [In] int YPointsInSlice, [In] int nSlices);
        /// <summary>
        /// dataSize travels separately from the pointer, so it has to describe the buffer that
        /// starts at the referenced element, e.g. slice.Length when passing ref slice[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020043)]
        public virtual extern void AddNextDataSlice([In] int dataSize, [In] ref float pData);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020045)]
        public virtual extern void AddNextDataSliceFromChunk([In, MarshalAs(UnmanagedType.Interface)] ITnMultiDimDataChunk pDataChunk);

        /// <summary>
        /// UnmanagedType.Struct marshals the object as a VARIANT passed by reference. With [In] on
        /// the ref parameter, changes the object makes to the VARIANT are not copied back into the
        /// caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020044)]
        public virtual extern void AddNextDataSliceVar([In, MarshalAs(UnmanagedType.Struct)] ref object pDataArray);
        /// <summary>
        /// Unlike AddNextDataSliceVar, this ref VARIANT carries no [In]. It is marshaled both ways,
        /// so whatever the object stores in it replaces the caller's value once the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020040)]
        public virtual extern void GetColorPaletteVar([MarshalAs(UnmanagedType.Struct)] ref object pRGBsInPercents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020030)]
        public virtual extern void SetCustomColorScheme([In] int NumberRGBs, [In] ref float pRGBsInPercents);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002003e)]
        public virtual extern int GetNumOfColorPaletteEntries();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002002f)]
        public virtual extern void SetOpacityPiecewiseFunction([In] int NumberPairs, [In] ref float pLocationVsValueInPercents);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020073)]
        public virtual extern void RemoveClippingRanges([In] bool removeXRange, [In] bool removeYRange, [In] bool removeZRange);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020077)]
        public virtual extern void SetCustomARGBPalette([In] Array argbPalette);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020078)]
        public virtual extern void SetDatasetCustomARGBPalette([In] int datasetID, [In] Array argbPalette);
        /// <summary>
        /// The result is a bare System.Array. SetCustomARGBPalette and SetDatasetCustomARGBPalette
        /// accept the same type, so a returned array can be handed straight back to either of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020079)]
        public virtual extern Array GetCurrentARGBPalette();

        /// <summary>
        /// The bounds are six doubles passed by value, so no buffer is involved. SetCuttingBox
        /// above instead takes two pointers to caller memory.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002007a)]
        public virtual extern void SetCuttingBorders([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] double ZMin, [In] double ZMax);

        /// <summary>
        /// Both dataArray and overlayArray are bare System.Array values sharing the single numYRows
        /// count, and neither shape is checked before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002007b)]
        public virtual extern int Add2DDataArrayWithOverlay([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int numYRows, [In] Array dataArray, [In] Array overlayArray);

        /// <summary>
        /// The blanking color is one signed int here, so the unchecked cast described at
        /// Add3DScatteredXYZGlyphicPoints applies. SetDatasetBlanking below takes the color as a
        /// float buffer instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002007c)]
        public virtual extern void SetDatasetBlankingParams([In] int datasetID, [In, ComAliasName("OMVISUALLib.Blanking_Options")] Blanking_Options opt, [In] float IntensityThreshold, [In] int blankingColorARGB);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002007f)]
        public virtual extern void SetCursorCoordinate([In, ComAliasName("OMVISUALLib.CoordinateAxes")] CoordinateAxes coordIndex, [In] double coordValue);

        /// <summary>
        /// NumColorComps has no [In] attribute, but it is a short passed by value, so it is input
        /// only either way. pRGBColorPercents is the address of the first float, and NumColorComps
        /// is the only count sent with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002006f)]
        public virtual extern void SetDatasetBlanking([In] int datasetID, [In, ComAliasName("OMVISUALLib.Blanking_Options")] Blanking_Options opt, [In] float IntensityThreshold, short NumColorComps, [In] ref float pRGBColorPercents);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002006b)]
        public virtual extern void SetGraphStyleBit([In, ComAliasName("OMVISUALLib.GraphStyles")] GraphStyles GraphStyle, [In] bool bOnOff);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002006c)]
        public virtual extern bool GetGraphStyleBit([In, ComAliasName("OMVISUALLib.GraphStyles")] GraphStyles GraphStyle);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002006d)]
        public virtual extern void SetViewOptionBit([In, ComAliasName("OMVISUALLib.ViewOptions")] ViewOptions ViewOption, [In] bool bOnOff);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002006e)]
        public virtual extern bool GetViewOptionBit([In, ComAliasName("OMVISUALLib.ViewOptions")] ViewOptions ViewOption);

        /// <summary>
        /// Each axis range is a pair of doubles. The getters return their pair through out
        /// parameters, so callers need no initialized variables, and each axis is set and read
        /// independently of the others.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020032)]
        public virtual extern void SetYAxisRange([In] double Y0, [In] double YEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020035)]
        public virtual extern void GetYAxisRange(out double pY0, out double pYEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020036)]
        public virtual extern void GetZAxisRange(out double pZ0, out double pZEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020037)]
        public virtual extern void SetColorRangeAdjustment([In] float percentFrom, [In] float percentTo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020038)]
        public virtual extern void GetColorRangeAdjustment(out float pPercentFrom, out float pPercentTo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020034)]
        public virtual extern void GetXAxisRange(out double pX0, out double pXEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020031)]
        public virtual extern void SetXAxisRange([In] double X0, [In] double XEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020033)]
        public virtual extern void SetZAxisRange([In] double Z0, [In] double ZEnd);

        /// <summary>
        /// Every property access is a call into the COM object. Each get and set accessor is
        /// extern, so nothing is cached on the managed side, and repeated reads repeat the call and
        /// may return different values.
        /// </summary>
        public virtual extern LightingOptions Shading { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// This property is typed int, while SetViewOptionBit and GetViewOptionBit take a single
        /// ViewOptions enum member. In those parameter lists the name resolves to the enum type,
        /// because type-name lookup ignores non-type members such as this property.
        /// </summary>
        public virtual extern int ViewOptions { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern CursorOptions CursorType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern bool UseAutomaticCursorColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// Unlike the int color parameters elsewhere in this class, this is a uint, so a value with
        /// the top bit set, such as 0xFFFF0000, can be assigned without a cast.
        /// </summary>
        public virtual extern uint CustomCursorColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern CallBackEventIDs EnabledCallbackEvents { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern ColorSchemes ColorScheme { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern float AxesFontFactor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern float ScatterPointScale { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern float GraphOpacity { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        public virtual extern int GraphStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

        /// <summary>
        /// Adding or removing a handler on any of these events goes through the
        /// ISerVisualEvents_Event interface the class implements. Handlers are invoked when the
        /// object raises the matching event on the source interface named in ComSourceInterfaces.
        /// </summary>
        public virtual extern event ISerVisualEvents_OnProgressChangeEventHandler OnProgressChange;
        public virtual extern event ISerVisualEvents_OnPointPickEventHandler OnPointPick;
        public virtual extern event ISerVisualEvents_OnRightButtonClickEventHandler OnRightButtonClick;
        public virtual extern event ISerVisualEvents_OnCursorStateChangeEventHandler OnCursorStateChange;
        public virtual extern event ISerVisualEvents_OnCameraViewChangeEventHandler OnCameraViewChange;
    }
}
