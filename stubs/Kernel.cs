// Stand-in for the native CAD kernel (namespace KC) that GeomProxy wraps: not the kernel, only a
// plain one that keeps real state (models with sections and items, views) and hands its objects
// out as small non-zero numbers cast to pointers. KC.Host holds the host-side calls that build and
// read that state.
using System;
using System.Collections.Generic;

namespace KC
{
    public struct Model
    {
        public enum EScItemType { eSection, eItem }
    }

    public struct SceneItem { }

    public struct Elemt { }

    public struct ViewBase { }

    internal class ModelState
    {
        public List<ItemState> Items = new List<ItemState>();
        public ItemState Current;
        public bool Modified;
        public List<int> Clients = new List<int>();
    }

    internal class ItemState
    {
        public bool IsSection;
        public ItemState Parent;
        public bool Visible = true;
        public bool Selected;
        // The section's frame: its X, Y and Z axes in the model's coordinates.
        public double[] Frame = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
    }

    internal unsafe class ViewState
    {
        public CWnd* Editor;
    }

    public static unsafe class Exports
    {
        static readonly List<object> s_objects = new List<object>();
        static readonly void* s_sectionClass = New(new object());

        internal static void* New(object obj)
        {
            s_objects.Add(obj);
            return (void*)s_objects.Count;
        }

        internal static void* Handle(object obj)
        {
            return obj == null ? null : (void*)(s_objects.IndexOf(obj) + 1);
        }

        internal static T Get<T>(void* p) where T : class
        {
            return p == null ? null : (T)s_objects[(int)p - 1];
        }

        static List<ItemState> Of(Model* pModel, Model.EScItemType type)
        {
            return Get<ModelState>(pModel).Items.FindAll(i => type == Model.EScItemType.eItem || i.IsSection);
        }

        public static int kce_Model_getItemCount(Model* pModel)
        {
            return Get<ModelState>(pModel).Items.Count;
        }

        public static int kce_Model_getCount(Model* pModel, Model.EScItemType type)
        {
            return Of(pModel, type).Count;
        }

        public static SceneItem* kce_Model_getItem(Model* pModel, int index, Model.EScItemType type)
        {
            List<ItemState> items = Of(pModel, type);
            return index >= 0 && index < items.Count ? (SceneItem*)Handle(items[index]) : null;
        }

        public static SceneItem* kce_Model_getCurrentSection(Model* pModel)
        {
            return (SceneItem*)Handle(Get<ModelState>(pModel).Current);
        }

        public static void kce_Model_setCurrentSection(Model* pModel, int section)
        {
            Get<ModelState>(pModel).Current = Get<ItemState>(kce_Model_getItem(pModel, section, Model.EScItemType.eSection));
        }

        public static void kce_Model_setCurrentSection(Model* pModel, SceneItem* pSection)
        {
            Get<ModelState>(pModel).Current = Get<ItemState>(pSection);
        }

        public static void kce_Model_resetCurrentSection(Model* pModel, int flags)
        {
            Get<ModelState>(pModel).Current = null;
        }

        public static int kce_Model_findSection(Model* pModel, SceneItem* pSection, bool flag)
        {
            return Of(pModel, Model.EScItemType.eSection).IndexOf(Get<ItemState>(pSection));
        }

        public static void kce_Model_showAll(Model* pModel, bool bShow, bool flag)
        {
            Get<ModelState>(pModel).Items.ForEach(i => i.Visible = bShow);
        }

        public static bool kce_Model_swapSections(Model* pModel, int i)
        {
            List<ItemState> all = Get<ModelState>(pModel).Items, sections = Of(pModel, Model.EScItemType.eSection);
            if (i < 0 || i + 1 >= sections.Count)
                return false;
            int a = all.IndexOf(sections[i]), b = all.IndexOf(sections[i + 1]);
            (all[a], all[b]) = (all[b], all[a]);
            return true;
        }

        public static void kce_Model_setPersistModifiedFlag(Model* pModel, bool fModified)
        {
            Get<ModelState>(pModel).Modified = fModified;
        }

        public static void kce_Model_detach(Model* pModel, SceneItem* pItem)
        {
            Get<ItemState>(pItem).Parent = null;
        }

        public static void kce_Model_joinToCurrent(Model* pModel, SceneItem* pItem, bool bNewItem)
        {
            Get<ItemState>(pItem).Parent = Get<ModelState>(pModel).Current;
        }

        public static SceneItem* kce_Model_addReplica(Model* pModel, SceneItem* pSection)
        {
            ModelState model = Get<ModelState>(pModel);
            ItemState section = Get<ItemState>(pSection);
            if (!model.Items.Contains(section) || !section.IsSection)
                return null;
            ItemState replica = new ItemState { IsSection = true, Visible = section.Visible, Frame = (double[])section.Frame.Clone() };
            model.Items.Add(replica);
            return (SceneItem*)New(replica);
        }

        public static void kce_Obj_unregisterNotifyClient(void* pObj, int clientID, uint flags)
        {
            Get<ModelState>(pObj)?.Clients.Remove(clientID);
        }

        public static void* kce_C3DSection_getClassInfo()
        {
            return s_sectionClass;
        }

        public static int kce_SceneItem_isTypeOf(CObject* pObj, void* pClass)
        {
            return pObj != null && pClass == s_sectionClass && Get<ItemState>(pObj).IsSection ? 1 : 0;
        }

        public static bool kce_SceneItem_isVisible(SceneItem* pItem)
        {
            return Get<ItemState>(pItem).Visible;
        }

        public static bool kce_Elemt_isSelected(Elemt* pElemt)
        {
            return Get<ItemState>(pElemt).Selected;
        }

        public static SceneItem* kce_SceneItem_getParent(SceneItem* pItem)
        {
            return (SceneItem*)Handle(Get<ItemState>(pItem).Parent);
        }

        /// <summary>
        /// Turns the section's frame by angle radians about its own axis (local) or the model's.
        /// </summary>
        public static void kce_C3DSection_rotateBy(SceneItem* pSection, double angle, int axis, bool local)
        {
            double[] f = Get<ItemState>(pSection).Frame;
            double[] u = local ? new[] { f[3 * axis], f[3 * axis + 1], f[3 * axis + 2] } : new double[3];
            if (!local)
                u[axis] = 1;
            double c = Math.Cos(angle), s = Math.Sin(angle);
            for (int k = 0; k < 9; k += 3)
            {
                double x = f[k], y = f[k + 1], z = f[k + 2], d = (u[0] * x + u[1] * y + u[2] * z) * (1 - c);
                // Rodrigues: v c + (u x v) s + u (u . v)(1 - c)
                f[k] = x * c + (u[1] * z - u[2] * y) * s + u[0] * d;
                f[k + 1] = y * c + (u[2] * x - u[0] * z) * s + u[1] * d;
                f[k + 2] = z * c + (u[0] * y - u[1] * x) * s + u[2] * d;
            }
        }

        public static CWnd* kce_ViewBase_getEditorWnd(ViewBase* pView)
        {
            return Get<ViewState>(pView).Editor;
        }
    }

    /// <summary>
    /// The host's side of the stand-in: what the CAD application does to build a model and its
    /// views, and to read back what the kernel keeps.
    /// </summary>
    public static unsafe class Host
    {
        public static Model* NewModel()
        {
            return (Model*)Exports.New(new ModelState());
        }

        public static SceneItem* AddItem(Model* pModel, bool isSection, SceneItem* pParent)
        {
            ItemState item = new ItemState { IsSection = isSection, Parent = Exports.Get<ItemState>(pParent) };
            Exports.Get<ModelState>(pModel).Items.Add(item);
            return (SceneItem*)Exports.New(item);
        }

        public static void Select(SceneItem* pItem, bool selected)
        {
            Exports.Get<ItemState>(pItem).Selected = selected;
        }

        public static double[] GetFrame(SceneItem* pSection)
        {
            return Exports.Get<ItemState>(pSection).Frame;
        }

        public static bool IsModified(Model* pModel)
        {
            return Exports.Get<ModelState>(pModel).Modified;
        }

        public static List<int> NotifyClients(Model* pModel)
        {
            return Exports.Get<ModelState>(pModel).Clients;
        }

        public static ViewBase* NewView(CWnd* pEditor)
        {
            return (ViewBase*)Exports.New(new ViewState { Editor = pEditor });
        }
    }
}
