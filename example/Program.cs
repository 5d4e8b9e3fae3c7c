// The host's part, as the CAD application plays it: it builds a model in the kernel stand-in,
// hands it to GeomProxy and prints what the library answers.
using GeomProxy;

// Builds the model the library will see: two sections, then a plain item whose parent is the first
// section.
unsafe
{
    KC.Model* pModel = KC.Host.NewModel();
    KC.SceneItem* pFirst = KC.Host.AddItem(pModel, true, null);
    KC.Host.AddItem(pModel, true, null);
    KC.Host.AddItem(pModel, false, pFirst);

    ModelNet model = new ModelNet();
    // The wrapper reaches the native model through its public pointer field.
    model.m_pModel = pModel;
    Console.WriteLine($"sections: {model.GetSectionsCount()}, items: {model.GetItemsCount()}");
    // The pattern fails on null, which GetItem gives past the last item, so the loop ends there.
    for (int i = 0; model.GetItem(i) is SceneItemManaged item; i++)
        Console.WriteLine($"item {i}: {(item is SectionNet ? "section" : "item")}, has parent: {item.HasParent()}");

    model.SetCurrentSection(0);
    // The current section keeps its object through the swap, so FindSection below reports its new
    // index.
    model.SwapSections(0);
    Console.WriteLine($"after the swap the current section is section {model.FindSection(model.GetCurrentSection(), false)}");

    bool replicated = new ModelEditorManaged().Replicate(model.GetCurrentSection(), model);
    Console.WriteLine($"replicated: {replicated}, sections: {model.GetSectionsCount()}, modified: {KC.Host.IsModified(pModel)}");

    CWnd* pWnd = EditorWindow.Create();
    ModelEditorManaged editor = new ModelEditorManaged();
    editor.Init(new ViewAdapterManaged((IntPtr)KC.Host.NewView(pWnd)));
    editor.AttachModel(model);
    editor.SelectionChanged(model.GetItem(2));
    Report("item 2");
    editor.SelectionChanged(null);
    Report("no item");

    void Report(string given)
    {
        // [^1] is the newest message, the one sent by the SelectionChanged call just before.
        var (msg, wParam, lParam) = EditorWindow.Messages(pWnd)[^1];
        int index = 0;
        // lParam holds a native item pointer, so the scan finds the model's index for it.
        while (model.GetItem(index).GetSceneItem() != (KC.SceneItem*)lParam)
            index++;
        Console.WriteLine($"selection changed ({given}): the editor got message {msg}, wParam {wParam}, item {index};"
            + $" current section now {model.FindSection(model.GetCurrentSection(), false)}");
    }
}
