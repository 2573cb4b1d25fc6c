/*
 * Creatable COM class; its extern OnEvent runs natively, taking an event id and an int by
 * reference that the native side may change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("022D1334-CE05-421F-9D8A-2BE5D69C4A25")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class SerVisCallBackClass : ISerVisCallBack, SerVisCallBack
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual void OnEvent([In] int eventId, [In] ref int param);
    }
}
