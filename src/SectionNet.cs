/*
 * Wraps kernel sections: the constructors hand their pointer, or null when given none, to
 * SetSceneItem, and RotateBy calls the kernel only when IsEmpty is false. The factory first wraps
 * any pointer as a plain item to ask whether it is a section, then builds a SectionNet over the
 * same pointer for sections.
 */
using System.Runtime.InteropServices;

namespace GeomProxy
{
    public partial class SectionNet : SceneItemOrientedManaged
    {
        public unsafe SectionNet()
        {
            SetSceneItem(null);
        }

        public unsafe SectionNet(KC.SceneItem* pSection)
        {
            SetSceneItem(pSection);
        }

        private unsafe void RotateBy(double angle, int axis, [MarshalAs(UnmanagedType.U1)]bool local)
        {
            if (!IsEmpty())
                KC.Exports.kce_C3DSection_rotateBy(m_pSceneItem, angle, axis, local);
        }
    }

    public static class SceneItemManagedFactory
    {
        /// <summary>
        /// A SectionNet for a section, else a plain wrapper; a null pointer gives an empty one.
        /// </summary>
        public static unsafe SceneItemManaged Create(KC.SceneItem* pItem)
        {
            SceneItemManaged item = new SceneItemManaged(pItem);
            if (item.IsSection())
                return new SectionNet(pItem);
            return item;
        }
    }
}
