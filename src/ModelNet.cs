/*
 * Wraps a raw native model pointer and forwards queries and edits to KC.Exports functions. Most
 * calls first check the pointer for null, so an empty wrapper answers with 0, -1, false, null or
 * an empty SectionNet instead of calling native code. Sections and items come back in new
 * SectionNet or SceneItemManaged wrappers that share native pointers with the model. Dispose
 * releases nothing, and this class never frees the native model.
 */
using System;
using System.Runtime.InteropServices;

namespace GeomProxy
{

     public class ModelNet : IDisposable
     {
         /// <summary>
         /// Public and writable directly. The editor's Detach and Replicate test it for null before
         /// editing.
         /// </summary>
         public unsafe KC.Model* m_pModel;

         public unsafe ModelNet()
         {
             m_pModel = null;
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public unsafe bool IsEmpty()
         {
             return (m_pModel == null);
         }
         
         [return: MarshalAs(UnmanagedType.U1)]
         public unsafe bool IsEmptyEx([MarshalAs(UnmanagedType.U1)]bool includeItems)
         {
             // Reading the field once into a local means the null check and the native call use
             // the same pointer value.
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                return (includeItems ? KC.Exports.kce_Model_getItemCount(pModel) : this.GetSectionsCount()) == 0;

             return true;
         }

         public unsafe KC.Model* AccessModel()
         {
            return this.m_pModel;
         }
        
         /// <summary>
         /// Uses the plain native item counter, while GetItemsCount below calls the typed counter
         /// with eItem. The two rely on different native functions.
         /// </summary>
         public unsafe int GetItemCount()
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 return KC.Exports.kce_Model_getItemCount(pModel);
             else
                 return 0;
         }

         public unsafe int GetSectionsCount()
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 return KC.Exports.kce_Model_getCount(pModel, KC.Model.EScItemType.eSection);
             else
                 return 0;
         }

         public unsafe int GetItemsCount()
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 return KC.Exports.kce_Model_getCount(pModel, KC.Model.EScItemType.eItem);
             else
                 return 0;
         }

         public unsafe SectionNet GetCurrentSection()
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 return new SectionNet(KC.Exports.kce_Model_getCurrentSection(pModel));
             else
                 return new SectionNet();
         }

         public unsafe void SetCurrentSection(int section)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                KC.Exports.kce_Model_setCurrentSection(pModel, section);
         }

         public unsafe void SetCurrentSection(SectionNet section)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                KC.Exports.kce_Model_setCurrentSection(pModel, section == null ? null : section.GetSceneItem());
         }

         public unsafe void ResetCurrentSection()
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 KC.Exports.kce_Model_resetCurrentSection(pModel, 0);
         }

         public unsafe int FindSection(SectionNet section, [MarshalAs(UnmanagedType.U1)]bool flag)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 return KC.Exports.kce_Model_findSection(pModel, section.GetSceneItem(), flag);
             else
                 return -1;
         }

         public unsafe SceneItemManaged GetItem(int iItemIdx)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
             {
                 // Indexes only eItem entries. An index with no item gives null rather than an
                 // empty wrapper.
                 KC.SceneItem* pItem = KC.Exports.kce_Model_getItem(pModel, iItemIdx, KC.Model.EScItemType.eItem);
                 if (pItem == null)
                     return null;
                 // The factory chooses the wrapper for the native pointer. The wrapper shares the
                 // pointer and does not free it.
                 return SceneItemManagedFactory.Create(pItem);
             }
             return null;
         }

         public unsafe void ShowAll([MarshalAs(UnmanagedType.U1)]bool bShow)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 KC.Exports.kce_Model_showAll(pModel, bShow, false);
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public unsafe bool SwapSections(int i)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 return KC.Exports.kce_Model_swapSections(pModel, i);
             return false;
         }

         public unsafe void SetPersistModifiedFlag([MarshalAs(UnmanagedType.U1)]bool fModified)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
                 KC.Exports.kce_Model_setPersistModifiedFlag(pModel, fModified);
         }
          
         public unsafe void Detach(SceneItemManaged aItem)
         {
             if (m_pModel != null && !aItem.IsEmpty())
                KC.Exports.kce_Model_detach(m_pModel, aItem.GetSceneItem());
         }

         public unsafe void JoinToCurrent(SceneItemManaged aItem, [MarshalAs(UnmanagedType.U1)]bool bNewItem)
         {
             if (m_pModel != null && !aItem.IsEmpty())
                KC.Exports.kce_Model_joinToCurrent(m_pModel, aItem.GetSceneItem(), bNewItem);
         }

         public unsafe SectionNet AddReplica(SectionNet section)
         {
             KC.Model* pModel = m_pModel;
             if (pModel != null)
             {
                 // A null replica or a missing model gives null, which Replicate treats as
                 // failure.
                 KC.SceneItem* pReplica = KC.Exports.kce_Model_addReplica(pModel, section.GetSceneItem());
                 if (pReplica != null)
                     return new SectionNet(pReplica);
             }
             return null;
         }

         /// <summary>
         /// Returns a fresh wrapper with no native model, so IsEmpty is true until m_pModel is set.
         /// </summary>
         public static ModelNet GetModel()
         {
             return new ModelNet();
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public static bool IsModelStructureFlagOn(int flags)
         {
             // Tests bit 1, because shift binds tighter than &. Flags 6 (binary 110) gives 3 & 1 =
             // 1 and true, while flags 5 (101) gives 2 & 1 = 0 and false.
             return (flags >> 1 & 1) != 0;
         }

         public unsafe void UnregisterNotifyClient(int clientID)
         {
             KC.Exports.kce_Obj_unregisterNotifyClient(m_pModel, clientID, 0u);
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
