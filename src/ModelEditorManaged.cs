/*
 * Connects a managed caller to a native editor window and to a wrapped model. The editor pointer
 * is set by a constructor, by AttachNativeEditor, or by Init through the view adapter; the model
 * is set by AttachModel. SelectionChanged turns a selection into a Win32 message sent
 * synchronously to that window's handle. Detach and Replicate edit a model passed in as an
 * argument and mark that model as modified for persistence.
 */
using System;
using System.Runtime.InteropServices;

namespace GeomProxy
{

     public class ModelEditorManaged : IDisposable
     {
         /// <summary>
         /// Native editor window. Null means no editor is attached, which IsEmpty reports and which
         /// makes SelectionChanged do nothing.
         /// </summary>
         private unsafe CWnd* m_pModelEditor;
         private ModelNet m_model;
         private ViewAdapterManaged m_viewAdaptor;

         /// <summary>
         /// Win32 SendMessage in its ANSI form. It blocks until the window procedure has handled
         /// the message.
         /// </summary>
         [DllImport("user32.dll")]
         private static extern IntPtr SendMessageA(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

         public unsafe ModelEditorManaged(CWnd* pEditor)
         {
             m_pModelEditor = pEditor;
         }

         public unsafe ModelEditorManaged()
         {
             m_pModelEditor = null;
         }

         public unsafe void AttachNativeEditor(CWnd* pEditor)
         {
             m_pModelEditor = pEditor;
         }

         public void AttachView(ViewAdapterManaged viewAdaptor)
         {
            m_viewAdaptor = viewAdaptor;
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public unsafe bool IsEmpty()
         {
             return (m_pModelEditor == null);
         }

         public unsafe void Init(ViewAdapterManaged view)
         {
            // The view is stored even when it is null. The editor pointer is replaced only when
            // the view yields a window, so an editor attached earlier is kept when the view has
            // none.
            m_viewAdaptor = view;
            if (view != null)
            {
                CWnd *pEditor = view.GetEditorWnd();
                if (pEditor != null)
                    m_pModelEditor = pEditor;
            }
         }

         public unsafe void SelectionChanged(SceneItemManaged itemManaged)
         {
            if (m_pModelEditor != null)
            {
                KC.SceneItem* pItem = null;
                // A null item means the current section is being deselected. Its scene item is
                // captured first, then the current section moves away from it before the message
                // is sent.
                if (itemManaged == null)
                {
                    if (m_model == null)
                        return;
                    SectionNet currentSection = m_model.GetCurrentSection();
                    pItem = currentSection.GetSceneItem();
                    if (pItem == null)
                        return;
                    if (m_model.GetSectionsCount() > 1)
                    {
                        // Picks another section: if the current one sits at index 0 the new
                        // current is 1, otherwise 0. For example, with three sections and the
                        // current at index 2, index 0 becomes current.
                        int iNewCurrent = (m_model.FindSection(currentSection, false) == 0) ? 1 : 0; 
                        m_model.SetCurrentSection(iNewCurrent);
                    } else 
                        m_model.SetCurrentSection(null);
                }
                else
                {
                    pItem = itemManaged.GetSceneItem();
                }
                // Sends wParam 6 with the item pointer as lParam. For a deselection, the pointer
                // is the section that was current before the switch.
                if (pItem != null)
                    SendMessageA((IntPtr)m_pModelEditor->m_hWnd, 1272, (IntPtr)6, (IntPtr)pItem);
            }
         }

         public void UpdateViews()
         {
         }

         public void AttachModel(ModelNet aModel)
         {
            m_model = aModel;
         }

         public unsafe void Detach(SceneItemManaged itemManaged, ModelNet aModel)
         {
                // All three checks must pass. An item without a parent is left alone, and the
                // modified flag stays untouched.
                if (!itemManaged.IsEmpty() && aModel.m_pModel != null && itemManaged.HasParent())
                {
                    aModel.Detach(itemManaged);
                    aModel.SetPersistModifiedFlag(true);
                }
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public unsafe bool Replicate(SectionNet aSection, ModelNet aModel)
         {
                // Returns false for an empty section, for a model with no native pointer, or when
                // no replica is produced. Only a produced replica sets the modified flag.
                if (!aSection.IsEmpty() && aModel.m_pModel != null)
                {
                    if (aModel.AddReplica(aSection) != null)
                    {
                        aModel.SetPersistModifiedFlag(true);
                        return true;
                    }
                }
                return false;
         }

         public void GoTo(SceneItemManaged aItem)
         {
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
