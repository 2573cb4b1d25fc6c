/*
 * Declares a COM interface that managed code calls through a runtime callable wrapper. No method
 * has a managed body, so every call runs in the native object behind the interface. The methods
 * cover view setup (labels, axis and clipping ranges, camera, cursor, palettes), loading datasets
 * and styling each one, and output such as printing into a device context or copying to the
 * clipboard. Data is loaded either in one call or by a Start call followed by repeated
 * AddNextDataSlice calls. Several argument-less pairs, such as
 * SaveCameraPosition/RestoreCameraPosition, rely on state the native object keeps between calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// TypeLibType 4160 is FDual plus FDispatchable, so the interface is reachable both early-bound
    /// through its vtable and late-bound through IDispatch. With ComImport the runtime maps members
    /// to vtable slots in declaration order, so reordering, inserting or removing members here
    /// misroutes every early-bound call after that point. The Guid is the interface ID requested
    /// from the native object.
    /// </summary>
    [TypeLibType(4160)]
    [Guid("4AB677AC-291F-4347-BEFD-C56FFA3F34CD")]
    [ComImport]
    public interface ISerVisual
    {
        /// <summary>
        /// Each DispId is the fixed number that IDispatch callers use to invoke the method,
        /// independent of its position in the vtable. The three strings are copied into BSTRs only
        /// for the duration of the call, and a null string is passed as a null BSTR.
        /// </summary>
        [DispId(1610743850)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxesLabels([In] [MarshalAs(UnmanagedType.BStr)] string pXLabel, [In] [MarshalAs(UnmanagedType.BStr)] string pYLabel, [In] [MarshalAs(UnmanagedType.BStr)] string pZLabel);

        [DispId(1610743851)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTitle([In] [MarshalAs(UnmanagedType.BStr)] string pTitleStr, [In] [ComAliasName("OMVISUALLib.LabelPositions")] LabelPositions titlePosition);

        [DispId(1610743852)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLegend([In] [MarshalAs(UnmanagedType.BStr)] string pLegendStr, [In] [ComAliasName("OMVISUALLib.LabelPositions")] LabelPositions legendPosition);

        [DispId(1610743853)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReinterpretAxes([In] [ComAliasName("OMVISUALLib.ReinterpretAxisIDs")] ReinterpretAxisIDs aSchema);

        [DispId(1610743854)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAutoScaling([In] [ComAliasName("OMVISUALLib.AutoscalingOptions")] AutoscalingOptions ratioID, [In] double FirstVsSecond_Ratio);

        /// <summary>
        /// A ref float reaches native code as a bare address with no length attached, so
        /// NumberPairs is the only size information this call carries.
        /// </summary>
        [DispId(1610743855)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetOpacityPiecewiseFunction([In] int NumberPairs, [In] ref float pLocationVsValueInPercents);

        /// <summary>
        /// Same shape as SetOpacityPiecewiseFunction: the pointer has no length, and NumberRGBs is
        /// the only count the native side receives.
        /// </summary>
        [DispId(1610743856)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomColorScheme([In] int NumberRGBs, [In] ref float pRGBsInPercents);

        [DispId(1610743857)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetXAxisRange([In] double X0, [In] double XEnd);

        [DispId(1610743858)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetYAxisRange([In] double Y0, [In] double YEnd);

        [DispId(1610743859)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetZAxisRange([In] double Z0, [In] double ZEnd);

        /// <summary>
        /// The out values are written by the native side. Because none of these methods return an
        /// HRESULT, a failing HRESULT surfaces as a thrown exception, and the out arguments should
        /// not be read in that case.
        /// </summary>
        [DispId(1610743860)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetXAxisRange(out double pX0, out double pXEnd);

        [DispId(1610743861)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetYAxisRange(out double pY0, out double pYEnd);

        [DispId(1610743862)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetZAxisRange(out double pZ0, out double pZEnd);

        [DispId(1610743863)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetColorRangeAdjustment([In] float percentFrom, [In] float percentTo);

        [DispId(1610743864)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetColorRangeAdjustment(out float pPercentFrom, out float pPercentTo);

        /// <summary>
        /// GetCameraPosition and SetCameraPosition use the same six-value order, so the values read
        /// here can be passed straight back to restore a view.
        /// </summary>
        [DispId(1610743865)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCameraPosition(out double pX, out double pY, out double pZ, out double pElevation, out double pAzimuth, out double pRoll);

        [DispId(1610743866)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCameraPosition([In] double x, [In] double y, [In] double z, [In] double elevation, [In] double azimuth, [In] double roll);

        [DispId(1610743867)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCursorPosition(out double pX, out double pY, out double pZ);

        [DispId(1610743868)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCursorPosition([In] double x, [In] double y, [In] double z);

        [DispId(1610743869)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResetView([In] [ComAliasName("OMVISUALLib.ResetViewParams")] ResetViewParams newView);

        /// <summary>
        /// The int result is the native method's retval. It is the natural NumOfEntries value for
        /// sizing the buffer passed to GetColorPalette.
        /// </summary>
        [DispId(1610743870)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetNumOfColorPaletteEntries();

        /// <summary>
        /// The buffer is caller-owned and is passed only as the address of its first float. It must
        /// be large enough for what the native side writes for NumOfEntries entries, because no
        /// capacity is sent.
        /// </summary>
        [DispId(1610743871)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetColorPalette([In] int NumOfEntries, [In] ref float pRGBsInPercents);

        /// <summary>
        /// The object is marshaled as a VARIANT in both directions, so the native side may replace
        /// the value the caller passed in.
        /// </summary>
        [DispId(1610743872)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetColorPaletteVar([MarshalAs(UnmanagedType.Struct)] ref object pRGBsInPercents);

        /// <summary>
        /// The int result is the native retval. This call begins a sliced load that the following
        /// AddNextDataSlice calls continue.
        /// </summary>
        [DispId(1610743873)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Start2DDataset1DSlices([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int pointsInSlice, [In] int nSlices);

        [DispId(1610743874)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Start3DDataset2DSlices([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] double ZMin, [In] double ZMax, [In] int XPointsInSlice, [In] int YPointsInSlice, [In] int nSlices);

        /// <summary>
        /// None of the AddNextDataSlice variants takes a dataset argument. Which dataset they
        /// extend comes from native state set by an earlier Start call, so the calls must stay in
        /// order and cannot interleave two loads.
        /// </summary>
        [DispId(1610743875)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddNextDataSlice([In] int dataSize, [In] ref float pData);

        [DispId(1610743876)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddNextDataSliceVar([In] [MarshalAs(UnmanagedType.Struct)] ref object pDataArray);

        [DispId(1610743877)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddNextDataSliceFromChunk([In] [MarshalAs(UnmanagedType.Interface)] ITnMultiDimDataChunk pDataChunk);

        /// <summary>
        /// Takes no arguments and acts on whatever sliced load the native object currently holds.
        /// </summary>
        [DispId(1610743878)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AbortDataAdding();

        /// <summary>
        /// pData is a single pointer. nXPoints and nYPoints are the only dimensions sent with it,
        /// so the caller's buffer must cover at least the values the native side reads for that
        /// grid.
        /// </summary>
        [DispId(1610743879)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add2DDataset([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int nXPoints, [In] int nYPoints, [In] ref float pData);

        [DispId(1610743880)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add2DDatasetPoints([In] int nPoints, [In] ref float p2DPoints);

        [DispId(1610743881)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddDataset([In] [MarshalAs(UnmanagedType.Interface)] ITnMultiDimDataChunk pDataChunk);

        [DispId(1610743882)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDatasetValueRange([In] int datasetID, out float pMinVal, out float pMaxVal);

        [DispId(1610743883)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float GetDatasetPointValue([In] int datasetID, [In] double x, [In] double y, [In] double z);

        [DispId(1610743884)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetNumberOfDatasets();

        [DispId(1610743885)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveDataset([In] int datasetID);

        [DispId(1610743886)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAllDatasets([In] bool bInitialize);

        [DispId(1610743887)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetColorScheme([In] int datasetID, [In] int NumberRGBs, [In] ref float pRGBsInPercents);

        [DispId(1610743888)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetDatasetGraphStyle([In] int datasetID);

        [DispId(1610743889)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetGraphStyle([In] int datasetID, [In] int combOfGraphStyles);

        [DispId(1610743890)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float GetDatasetOpacity([In] int datasetID);

        [DispId(1610743891)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetOpacity([In] int datasetID, [In] float opacity_01);

        /// <summary>
        /// Both corners arrive as bare pointers with no count, so the number of doubles read from
        /// each address is decided entirely by the native side.
        /// </summary>
        [DispId(1610743892)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCuttingBox([In] ref double pBoxCorner0_XYZ, [In] ref double pBoxCorner1_XYZ);

        /// <summary>
        /// The object is marshaled as an IUnknown pointer. A managed object passed here is exposed
        /// to native code through a COM callable wrapper.
        /// </summary>
        [DispId(1610743893)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCallBack([In] [MarshalAs(UnmanagedType.IUnknown)] object pCallBackInterface);

        [DispId(1610743894)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnableCallBackEvents([In] bool bEnable, [In] int CombOfCallBackEventIDs);

        /// <summary>
        /// The rectangle is passed as left, right, top, bottom, which differs from the RECT order
        /// of left, top, right, bottom, so arguments are easy to swap. The device context handle is
        /// carried in a 32-bit int.
        /// </summary>
        [DispId(1610743895)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PrintInDC([In] [ComAliasName("stdole.OLE_HANDLE")] int hDC, [In] int left, [In] int right, [In] int top, [In] int bottom);

        [DispId(1610743896)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CopyToClipboard([In] [ComAliasName("OMVISUALLib.DisplayCopyTypes")] DisplayCopyTypes imageType);

        [DispId(1610743897)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetClippingRange([In] [ComAliasName("OMVISUALLib.CoordinateAxes")] CoordinateAxes axisID, [In] double FromVal, [In] double ToVal);

        /// <summary>
        /// NumMessages is a short, so at most 32767 message IDs can be described. A count of 40000
        /// would not fit in the parameter and cannot be passed. pMessageIDs is again an unsized
        /// pointer.
        /// </summary>
        [DispId(1610743908)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetForwardWindowsMessages([In] IntPtr hNotifWnd, [In] short NumMessages, [In] ref uint pMessageIDs);

        /// <summary>
        /// Neither SaveCameraPosition nor RestoreCameraPosition takes arguments, so the saved
        /// camera lives in the native object. A restore depends on an earlier save on the same
        /// instance.
        /// </summary>
        [DispId(1610743909)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveCameraPosition();

        [DispId(1610743910)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RestoreCameraPosition();

        [DispId(1610743911)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetIntensityValueRange(out float pMinVal, out float pMaxVal);

        [DispId(1610743912)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetIntensityValueRange([In] float MinVal, [In] float MaxVal);

        [DispId(1610743913)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RestoreFullViewRanges();

        /// <summary>
        /// The data pointer and the overlay pointer share one set of grid dimensions, so both
        /// buffers must cover the same nXPoints by nYPoints extent.
        /// </summary>
        [DispId(1610743914)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add2DDataWithOverlay([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int nXPoints, [In] int nYPoints, [In] ref float pData, [In] ref float pOverlay);

        [DispId(1610743915)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetGraphStyleBit([In] [ComAliasName("OMVISUALLib.GraphStyles")] GraphStyles GraphStyle, [In] bool bOnOff);

        [DispId(1610743916)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetGraphStyleBit([In] [ComAliasName("OMVISUALLib.GraphStyles")] GraphStyles GraphStyle);

        [DispId(1610743917)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetViewOptionBit([In] [ComAliasName("OMVISUALLib.ViewOptions")] ViewOptions ViewOption, [In] bool bOnOff);

        [DispId(1610743918)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetViewOptionBit([In] [ComAliasName("OMVISUALLib.ViewOptions")] ViewOptions ViewOption);

        [DispId(1610743919)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetBlanking([In] int datasetID, [In] [ComAliasName("OMVISUALLib.Blanking_Options")] Blanking_Options opt, [In] float IntensityThreshold, short NumColorComps, [In] ref float pRGBColorPercents);

        /// <summary>
        /// SetColorPaletteRange and DeleteColorPaletteRange share argument-less native state. The
        /// delete call clears whatever range an earlier set call stored.
        /// </summary>
        [DispId(1610743920)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetColorPaletteRange([In] float MinVal, [In] float MaxVal);

        [DispId(1610743921)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteColorPaletteRange();

        /// <summary>
        /// The returned Array is the native retval. Its element layout is fixed by the native side,
        /// not by this declaration.
        /// </summary>
        [DispId(1610743922)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Array GetColorPaletteArgbInt32([In] [ComAliasName("OMVISUALLib.ColorSchemes")] ColorSchemes ColorScheme, [In] bool inverted, [In] [ComAliasName("OMVISUALLib.ColorSchemeScaleTypes")] ColorSchemeScaleTypes scale);

        [DispId(1610743923)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveClippingRanges([In] bool removeXRange, [In] bool removeYRange, [In] bool removeZRange);

        /// <summary>
        /// Unlike the ref float overloads, the Array parameters carry their own length, so no
        /// separate point count is passed. numYRows is the only shape hint for dataArray.
        /// </summary>
        [DispId(1610743924)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add2DDataArray([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int numYRows, [In] Array dataArray);

        [DispId(1610743925)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add2DRandomPoints([In] Array XYV_Triplets);

        [DispId(1610743926)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddNextDataSliceArray([In] Array dataSlice);

        [DispId(1610743927)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomARGBPalette([In] Array argbPalette);

        [DispId(1610743928)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetCustomARGBPalette([In] int datasetID, [In] Array argbPalette);

        [DispId(1610743929)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Array GetCurrentARGBPalette();

        [DispId(1610743930)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCuttingBorders([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] double ZMin, [In] double ZMax);

        [DispId(1610743931)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add2DDataArrayWithOverlay([In] double XMin, [In] double XMax, [In] double YMin, [In] double YMax, [In] int numYRows, [In] Array dataArray, [In] Array overlayArray);

        [DispId(1610743932)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetBlankingParams([In] int datasetID, [In] [ComAliasName("OMVISUALLib.Blanking_Options")] Blanking_Options opt, [In] float IntensityThreshold, [In] int blankingColorARGB);

        [DispId(1610743933)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLegendWithLabels([In] [MarshalAs(UnmanagedType.BStr)] string pTitle, [In] [MarshalAs(UnmanagedType.BStr)] string pTabSeparatedLabels, [In] [ComAliasName("OMVISUALLib.LabelPositions")] LabelPositions legendPosition);

        [DispId(1610743934)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add3DScatteredXYZPoints([In] Array XYZ_Triples, [In] int argbColor);

        [DispId(1610743935)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCursorCoordinate([In] [ComAliasName("OMVISUALLib.CoordinateAxes")] CoordinateAxes coordIndex, [In] double coordValue);

        /// <summary>
        /// World coordinates go in as doubles, but pixel coordinates come back as floats, so the
        /// result has single precision.
        /// </summary>
        [DispId(1610743942)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConvertWorldXYZToDisplayXY([In] double Xworld, [In] double Yworld, [In] double Zworld, out float pXpixel, out float pYpixel);

        /// <summary>
        /// Returns the native retval as an int, like the other Add methods. The glyph is chosen per
        /// call, and every point in that call shares one ARGB colour.
        /// </summary>
        [DispId(1610743943)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add3DScatteredXYZGlyphicPoints([In] Array Point_XYZs, [In] [ComAliasName("OMVISUALLib.PointGlyphs")] PointGlyphs PointGlyph, [In] int PointArgbColor);
    }
}
