using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OMVISUALLib
{
	/// <summary>
	/// Dual interface: callers may bind through the vtable or by the DispIds, so member order and
	/// DispId values must stay as declared.
	/// </summary>
	[Guid("16F1D3EA-45CC-4AC0-93F0-1A99A50E61A5")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [ComImport()]
    public interface ITnMultiDimDataChunk
    {		
        /// <summary>
        /// Total number of data points
        /// </summary>
        [DispId(1610743808)]
        int TotalNumberDataPoints
        {
            // Read-only; the count follows from the per-dimension point counts rather than being
            // set directly.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        /// <summary>
        /// Number of dimensions in the data
        /// </summary>
        [DispId(1610743809)]
        short NumberDimensions
        {
            // DispIds skip values where a property has both getter and setter, so new members must
            // not reuse the skipped IDs.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [param: In]
            set;
        }

        /// <summary>
        /// Type of data in the dataset
        /// </summary>
        [DispId(1610743811)]
        ushort TypeOfData
        {
            // Read-only here; no setter is exposed, so the data type follows from how data was
            // loaded.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }

        /// <summary>
        /// Sets the range (start and end values) for the specified dimension
        /// </summary>
        [DispId(1610743812)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDimRange([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, [In] double start, [In] double end);

        /// <summary>
        /// Gets the range (start and end values) for the specified dimension
        /// </summary>
        [DispId(1610743813)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDimRange([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, out double pStart, out double pEnd);
        
        /// <summary>
        /// Sets the number of data points for a specified dimension
        /// </summary>
        [DispId(1610743814)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDimNumberPoints([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, [In] int nPoints);

        /// <summary>
        /// Gets the number of data points of the specified dimension
        /// </summary>
        [DispId(1610743815)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDimNumberPoints([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, out int pPoints);

        /// <summary>
        /// Sets the deresolve algorithm to be used when deresolving the data
        /// </summary>
        [DispId(1610743816)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDeresolveAlgorithm([ComAliasName("OMVISUALLib.MD_ALGORITHMS")] MD_ALGORITHMS algorithmType);
        
        /// <summary>
        /// Deresolves the data
        /// </summary>
        [DispId(1610743817)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeresolveData([In] short NumOfDims, [In] ref double pRanges, [In] ref int pNPoints);
        
        /// <summary>
        /// Sets the data points in the Chunk.
        /// First call the SetDimRange, SetDimNumberPoints methods.
        /// The total number of points set here should be equal to the product of
        /// all the data points set using SetDimNumberPoints.  
        /// NOTE: The data passed should be spaced at the same rate as the dimension
        /// is set using SetDimRange and SetDimNumberPoints
        /// </summary>
        [DispId(1610743818)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFloat32Data([In] int NumberPoints, [In] ref float pDataBuffer);
        
        /// <summary>
        /// Gets the data points specified by the bounds set by the SetDimRange and SetDimNumberPoints methods.
        /// </summary>
        [DispId(1610743819)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFloat32Data([In] int MaxNumPoints, [In, Out] ref float pDataBuffer, out int pNumFetched);
        
        /// <summary>
        /// Gets a pointer to the raw data points of the Chunk.
        /// </summary>
        [DispId(1610743820)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRawDataPtr([In, Out] ref System.IntPtr pDataPtr);

        /// <summary>
        /// Sets the axis label of the specified axis. 
        /// </summary>
        [DispId(1610743821)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisLabel([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, [In, ComAliasName("OMVISUALLib.MD_LABEL_TYPES")] MD_LABEL_TYPES labelType, [In, MarshalAs(UnmanagedType.BStr)] string bstrLabel);
        
        /// <summary>
        /// Gets the axis label of the specified axis
        /// </summary>
        [DispId(1610743822)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisLabel([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, [In, ComAliasName("OMVISUALLib.MD_LABEL_TYPES")] MD_LABEL_TYPES labelType, [MarshalAs(UnmanagedType.BStr)] out string pbstrLabel);
        
        /// <summary>
        /// Sets the type of data on the specified axis
        /// </summary>
        [DispId(1610743823)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisType([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, [In, ComAliasName("OMVISUALLib.MDD_AXES_TYPES")] MDD_AXES_TYPES AxisType);
        
        /// <summary>
        /// Gets the axis type of the specified axis
        /// </summary>
        [DispId(1610743824)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAxisType([In, ComAliasName("OMVISUALLib.MD_DATA_DIMENSIONS")] MD_DATA_DIMENSIONS DimID, [ComAliasName("OMVISUALLib.MDD_AXES_TYPES")] out MDD_AXES_TYPES pAxisType);
        
        /// <summary>
        /// Sets the value label
        /// The value label is the label of the Y axis in XY plots, and the
        /// mapped axis in the pseudo-color scale in 3D plots.
        /// </summary>
        [DispId(1610743825)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDataValueLabel([In, ComAliasName("OMVISUALLib.MD_LABEL_TYPES")] MD_LABEL_TYPES labelType, [In, MarshalAs(UnmanagedType.BStr)] string strLabel);
        
        /// <summary>
        /// Gets the data value label of the specified data value dimension
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610743826)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetDataValueLabel([In, ComAliasName("OMVISUALLib.MD_LABEL_TYPES")] MD_LABEL_TYPES labelType);
        
        /// <summary>
        /// Creates a copy of the class instance.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610743827)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITnMultiDimDataChunk Clone();
        
        /// <summary>
        /// Stores the vector coordinates of a general dataset
        /// </summary>
        [DispId(1610743828)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDatasetCoordinates([In] short NumCoords, [In, ComAliasName("OMVISUALLib.MDD_AXES_TYPES")] ref MDD_AXES_TYPES pAxisTypes, [In] ref double pCoordinates);
        
        /// <summary>
        /// Gets the coordinate vectors of the dataset.
        /// </summary>
        [DispId(1610743829)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDatasetCoordinates([In] short MaxNumCoords, out short pNumCoords, [ComAliasName("OMVISUALLib.MDD_AXES_TYPES")] out MDD_AXES_TYPES pAxisTypes, out double pCoordinates);

        /// <summary>
        /// Instructs the component to check the data buffer for NaNs.
        /// </summary>
        [DispId(1610743830)]
        bool CheckNaNs
        {
            // When true, the component checks the data buffer for NaNs; leaving it false skips
            // that check.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743830)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743830)]
            [param: In]
            set;
        }
        
        /// <summary>
        /// Takes a managed array marshalled as a SAFEARRAY, an alternative to SetFloat32Data that
        /// passes no separate count or ref to the first element.
        /// </summary>
        [DispId(1610743832)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetArrayFlt32([In] System.Array sArray);
        
        /// <summary>
        /// Text tag string.  May be attached to dataset for doing dataset lookup by name.
        /// </summary>
        [DispId(1610743833)]
        string TextTag
        {
            // Marshalled as a BSTR both ways, so a null string crosses as a null BSTR.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743833)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743833)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Writes the data contents of chunk to a file
        /// </summary>
        [DispId(1610743835)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void WriteToFile([In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);
        
        /// <summary>
        /// Reads the data contents of a file into the chunk.
        /// </summary>
        [DispId(1610743836)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReadFromFile([In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);
        
        /// <summary>
        /// Takes two float thresholds, a minimum and a maximum, applied to the stored data values.
        /// </summary>
        [DispId(1610743837)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClipData([In] float MinThresh, [In] float MaxThresh);

        /// <summary>
        /// The source is passed as IDispatch, so any dispatch object can be handed in; it is not
        /// typed as ITnMultiDimDataChunk.
        /// </summary>
        [DispId(1610743838)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CopyFromObject([In, MarshalAs(UnmanagedType.IDispatch)] object pRemoteObject);

        /// <summary>
        /// Number of random-positioned dimensions in the dataset
        /// </summary>
        [DispId(1610743839)]
        short NumofRandomPositionDims
        {
            // Read-only count of random-positioned dimensions, paired with
            // SetRandomPointCoordinates and GetRandomPointCoordinates.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743839)]
            get;
        }

        /// <summary>
        /// Returns the float data as a SAFEARRAY, the counterpart of SetArrayFlt32.
        /// </summary>
        [DispId(1610743840)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        System.Array GetArrayFlt32();
        
        /// <summary>
        /// Both arguments are SAFEARRAYs: axis types and point coordinates.
        /// </summary>
        [DispId(1610743841)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRandomPointCoordinates(System.Array AxisTypes, System.Array PointCoordinates);
        
        /// <summary>
        /// Both arrays are out parameters, filled by the component rather than by the caller.
        /// </summary>
        [DispId(1610743842)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRandomPointCoordinates(out System.Array AxisTypes, out System.Array PointCoordinates);
        
        /// <summary>
        /// SAFEARRAY form of DeresolveData; the dimension count is not passed, it comes from the
        /// arrays.
        /// </summary>
        [DispId(1610743843)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeresolveData2([In] System.Array NewRanges, System.Array NewNumPoints);
 
        /// <summary>
        /// Offset is unsigned and indexes the flat buffer; step sets the stride between fetched
        /// elements, so step 2 from offset 0 reads elements 0, 2, 4 and so on.
        /// </summary>
        [DispId(1610743844)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        System.Array GetDataPortionFlt32([In] uint offset, [In] int length, [In] int step);
        
        /// <summary>
        /// Writes the array back starting at offset with the same stride rule as
        /// GetDataPortionFlt32; no length is passed, it comes from the array.
        /// </summary>
        [DispId(1610743845)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReplaceDataPortionFlt32([In] System.Array sArray, [In] uint offset, [In] int step);
       
        /// <summary>
        /// Allocates length floats, each set to fillValue, e.g. length 100 and fillValue 0 gives
        /// 100 zeros.
        /// </summary>
        [DispId(1610743846)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReserveBufferFlt32([In] uint length, [In] float fillValue);
        
        /// <summary>
        /// Boolean flag exposed by the component, read and written like CheckNaNs.
        /// </summary>
        [DispId(1610743847)]
        bool LockWhenCall
        {
            // Getter and setter share one DispId, as COM property get/put do.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743847)]
            get;
            // Writing this flag goes through the same DispId as reading it.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743847)]
            [param: In]
            set;
        }
	}
}
