using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// Defines event interface to inform the client application of events that occur in
    /// the SerVisual engine
    /// </summary>
    [Guid("0192F330-3636-42D7-954E-1CA31A88B9CF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface ISerVisualEvents
    {
        /// <summary>
        /// Invoked periodically to update the progress display of a longrunning operation in the
        /// viewer (such as loading or filtering data)
        /// </summary>
        /// <param name="percent">Percent completion of the operation</param>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgressChange([In] int percent);

        /// <summary>
        /// Notifies the client application that a 3D coordinate was picked using the mouse
        /// Fires only if using interactor
        /// </summary>
        /// <param name="datasetID">ID of the dataset associated with the picked position</param>
        /// <param name="x">X coordinate of the picked point</param>
        /// <param name="y">Y coordinate of the picked point</param>
        /// <param name="z">Z coordinate of the picked point</param>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPointPick([In] int datasetID, [In] double x, [In] double y, [In] double z);

        /// <summary>
        /// Notifies the client application that the user clicked the right mouse button
        /// Fires only if using interactor
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRightButtonClick();

        /// <summary>
        /// Notifies the client application that the position cursor has been toggled by the user.
        /// Fires only if using interactor
        /// </summary>
        /// <param name="isShown">Nonzero if the cursor has been turned on, zero if turned off</param>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCursorStateChange([In] int isShown);

        /// <summary>
        /// Notifies the client application that the user has changed the view
        /// of the viewer either by rotating, zooming, panning, or
        /// requesting to reset the view
        /// Fires only if using interactor
        /// </summary>
        /// <param name="viewChangeEvents">The event that occurred</param>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCameraViewChange([In, ComAliasName("OMVISUALLib.SV_CameraViewChangeEvents")] SV_CameraViewChangeEvents viewChangeEvents);
    }
}
