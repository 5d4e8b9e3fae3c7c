/*
 * Wraps native scene items in managed classes that hold a raw pointer and query it through
 * KC.Exports. SceneItemManaged answers emptiness, type, visibility, selection and parent
 * questions. SceneItemOrientedManaged and SectionNet add a dispose chain and axis rotations on
 * top. None of these classes frees the native item, and copies share the same pointer, so equality
 * means pointer identity. FrameOrigin is a plain coordinate holder.
 */
using System;
using System.Runtime.InteropServices;

namespace GeomProxy
{
    /// <summary>
    /// __MaxId equals the last real entry, eSmartLabelId, so a valid id lies in the range 0 to
    /// __MaxId inclusive.
    /// </summary>
    public enum KernelCadClassId
    {
        eC3DSectionId = 0x0, 
        eCSectSORId = 0x1, 
        eMeshSectBaseId = 0x2, 
        ePointArraySectionId = 0x3, 
        eLabel3DId = 0x4, 
        eSegmentStripSectionId = 0x5, 
        eViewPointId = 0x6, 
        eSceneItem = 0x7, 
        eLineSectionId = 0x8, 
        eOverlayId = 0x9, 
        eMeasurementId = 0xA, 
        eSectionOccId = 0xB, 
        eBRepTextSectionId = 0xC, 
        eBRepCharSectionId = 0xD, 
        eSmartLabelId = 0xE, 
        __MaxId = 0xE
    }

    public class SceneItemManaged : IDisposable
    {
        /// <summary>
        /// Borrowed native pointer. Null marks an empty wrapper, and IsVisible, IsSelected,
        /// GetParent and HasParent return a default for it without calling native code.
        /// </summary>
        protected unsafe KC.SceneItem* m_pSceneItem;

        protected unsafe void SetSceneItem(KC.SceneItem* pItem)
        {
            m_pSceneItem = pItem;
        }

        public unsafe KC.SceneItem* GetSceneItem()
        {
            return m_pSceneItem;
        }

        public unsafe SceneItemManaged(SceneItemManaged aItem)
        {
            // Shares the other wrapper's pointer. Nothing native is duplicated, so both wrappers
            // refer to one item.
            m_pSceneItem = aItem.m_pSceneItem;
        }

        public unsafe SceneItemManaged(KC.SceneItem* pSceneItem)
        {
            m_pSceneItem = pSceneItem;
        }

        public unsafe SceneItemManaged()
        {
            m_pSceneItem = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsEmpty()
        {
            return (m_pSceneItem == null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEqualTo(SceneItemManaged aItem)
        {
            // Compares pointer identity: two wrappers of the same native item are equal, and two
            // empty wrappers are equal as well.
            return (m_pSceneItem == aItem.m_pSceneItem);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSection()
        {
            // Asks the native type check whether the item is of the C3DSection class info; a
            // nonzero result gives true.
            return (KC.Exports.kce_SceneItem_isTypeOf((CObject*)this.m_pSceneItem, KC.Exports.kce_C3DSection_getClassInfo()) != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsVisible()
        {
            if (IsEmpty())
                return false;
            return KC.Exports.kce_SceneItem_isVisible(this.m_pSceneItem);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSelected()
        {
            if (IsEmpty())
                return false;
            return KC.Exports.kce_Elemt_isSelected((KC.Elemt*)this.m_pSceneItem);
        }

        public unsafe SceneItemManaged GetParent()
        {
            // An empty item yields a new empty wrapper rather than null. Otherwise the factory
            // wraps whatever parent pointer the native call returns.
            if (IsEmpty()) return new SceneItemManaged();
            return SceneItemManagedFactory.Create(KC.Exports.kce_SceneItem_getParent(this.m_pSceneItem));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool HasParent()
        {
            if (IsEmpty())
                return false;

            // Makes the same native parent call as GetParent but only compares the pointer, so no
            // wrapper is created. The editor's Detach depends on this check.
            return (KC.Exports.kce_SceneItem_getParent(this.m_pSceneItem) != null);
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
    
    public class SceneItemOrientedManaged : SceneItemManaged
    {
        public static SceneItemOrientedManaged GetSceneItemOriented()
        {
            return new SceneItemOrientedManaged();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The finally block makes base disposal run with the same flag on both paths.
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    public class FrameOrigin
    {
        public double x;
        public double y;
        public double z;

        public FrameOrigin(FrameOrigin aOrigin)
        {
            x = aOrigin.x;
            y = aOrigin.y;
            z = aOrigin.z;
        }

        public FrameOrigin()
        {
            x = 0;
            y = 0;
            z = 0;
        }
    }

    public partial class SectionNet : SceneItemOrientedManaged
    {
        public void RotateAboutTheLocalXAxisBy(double angle)
        {
            // Each rotation helper forwards to RotateBy with an axis index (0 for X, 1 for Y, 2
            // for Z) and true for the local variants.
            RotateBy(angle, 0, true);
        }

        public void RotateAboutTheLocalYAxisBy(double angle)
        {
            RotateBy(angle, 1, true);
        }

        public void RotateAboutTheLocalZAxisBy(double angle)
        {
            RotateBy(angle, 2, true);
        }
        public void RotateAboutTheGlobalXAxisBy(double angle)
        {
            // The global variants pass the same axis indices with false.
            RotateBy(angle, 0, false);
        }

        public void RotateAboutTheGlobalYAxisBy(double angle)
        {
            RotateBy(angle, 1, false);
        }

        public void RotateAboutTheGlobalZAxisBy(double angle)
        {
            RotateBy(angle, 2, false);
        }

        public static SectionNet GetSection()
        {
            return new SectionNet();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
