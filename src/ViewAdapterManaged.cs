/*
 * Wraps a native view pointer received as an IntPtr and hands out the editor window behind it. The
 * pointer is borrowed, and Dispose releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace GeomProxy
{
     public class ViewAdapterManaged : IDisposable
     {
         private unsafe KC.ViewBase *m_pView;

         /// <summary>
         /// The IntPtr is cast straight to a pointer, so it carries a full native address.
         /// </summary>
         public unsafe ViewAdapterManaged(IntPtr pAdaptor)
         {
             m_pView = (KC.ViewBase *)pAdaptor;
         }

         public unsafe ViewAdapterManaged()
         {
             m_pView = null;
         }

         public unsafe KC.ViewBase* GetNative()
         {
             return m_pView;
         }

         public unsafe CWnd* GetEditorWnd()
         {
             // Without a view this returns null, and Init then keeps whatever editor it already
             // had.
             if (m_pView != null)
                 return KC.Exports.kce_ViewBase_getEditorWnd(m_pView);
             return null;
         }

         protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
         {
         }

         public void Dispose()
         {
             this.Dispose(true);
             GC.SuppressFinalize(this);
         }
     }
}
