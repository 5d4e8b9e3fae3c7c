// The host's part, as the CAD application plays it: it builds a model in the kernel stand-in,
// hands it to GeomProxy and prints what the library answers.
using GeomProxy;

unsafe
{
    KC.Model* pModel = KC.Host.NewModel();
    KC.SceneItem* pFirst = KC.Host.AddItem(pModel, true, null);
    KC.Host.AddItem(pModel, true, null);
    KC.Host.AddItem(pModel, false, pFirst);

    ModelNet model = new ModelNet();
    model.m_pModel = pModel;
    Console.WriteLine($"sections: {model.GetSectionsCount()}, items: {model.GetItemsCount()}");
    for (int i = 0; model.GetItem(i) is SceneItemManaged item; i++)
        Console.WriteLine($"item {i}: {(item is SectionNet ? "section" : "item")}, has parent: {item.HasParent()}");

    model.SetCurrentSection(0);
    model.SwapSections(0);
    Console.WriteLine($"after the swap the current section is section {model.FindSection(model.GetCurrentSection(), false)}");

    bool replicated = new ModelEditorManaged().Replicate(model.GetCurrentSection(), model);
    Console.WriteLine($"replicated: {replicated}, sections: {model.GetSectionsCount()}, modified: {KC.Host.IsModified(pModel)}");
}
