// Stand-in for the CAD application's editor window: a CWnd in native memory whose m_hWnd points at
// the window's procedure, so that user32's SendMessageA (stubs/user32.c) reaches it. It keeps every
// message it gets for the host to read.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public static unsafe class EditorWindow
{
    static readonly Dictionary<IntPtr, List<(uint Msg, IntPtr WParam, IntPtr LParam)>> s_messages = new();

    public static CWnd* Create()
    {
        IntPtr* hWnd = (IntPtr*)Marshal.AllocHGlobal(sizeof(IntPtr));
        *hWnd = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, uint, IntPtr, IntPtr, IntPtr>)&WindowProc;
        CWnd* pWnd = (CWnd*)Marshal.AllocHGlobal(sizeof(CWnd));
        pWnd->m_hWnd = (IntPtr)hWnd;
        s_messages[pWnd->m_hWnd] = new();
        return pWnd;
    }

    public static List<(uint Msg, IntPtr WParam, IntPtr LParam)> Messages(CWnd* pWnd)
    {
        return s_messages[pWnd->m_hWnd];
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
    static IntPtr WindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
    {
        s_messages[hWnd].Add((msg, wParam, lParam));
        return IntPtr.Zero;
    }
}
