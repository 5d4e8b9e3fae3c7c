using GeomProxy;

namespace GeomProxy.Tests;

/// <summary>
/// Tests of ModelEditorManaged's editor window, over ModelTests' model and an editor window of
/// the stand-in.
/// </summary>
public unsafe partial class ModelTests
{
    readonly CWnd* m_pWnd = EditorWindow.Create();

    /// <summary>
    /// Gives an editor wired as the host wires it: a view whose editor window is m_pWnd, with
    /// m_model attached.
    /// </summary>
    ModelEditorManaged Editor()
    {
        ModelEditorManaged editor = new ModelEditorManaged();
        editor.Init(new ViewAdapterManaged((IntPtr)KC.Host.NewView(m_pWnd)));
        editor.AttachModel(m_model);
        return editor;
    }

    [Fact]
    public void EditorLink()
    {
        Assert.True(new ModelEditorManaged().IsEmpty());
        Assert.False(new ModelEditorManaged(m_pWnd).IsEmpty());
        ModelEditorManaged editor = new ModelEditorManaged();
        editor.AttachNativeEditor(m_pWnd);
        editor.AttachView(new ViewAdapterManaged());
        Assert.False(editor.IsEmpty());

        editor = Editor();
        Assert.False(editor.IsEmpty());
        editor.SelectionChanged(new SceneItemManaged(m_pItem));
        // Exactly one message reached the window, so the wired editor sends once per selection
        // change.
        Assert.Single(EditorWindow.Messages(m_pWnd));
    }

    [Fact]
    public void InitWithAViewWithoutAnEditorKeepsThePrevious()
    {
        ModelEditorManaged editor = Editor();
        // This view was made with a null editor window; the test expects the editor to keep
        // sending to m_pWnd.
        editor.Init(new ViewAdapterManaged((IntPtr)KC.Host.NewView(null)));
        editor.SelectionChanged(new SceneItemManaged(m_pItem));
        Assert.Single(EditorWindow.Messages(m_pWnd));
    }

    [Fact]
    public void SelectionChangedSendsTheItem()
    {
        Editor().SelectionChanged(m_model.GetItem(2));
        Assert.Equal((1272u, (IntPtr)6, (IntPtr)m_pItem), EditorWindow.Messages(m_pWnd)[0]);
    }

    [Fact]
    public void SelectionChangedWithoutAnItemMovesTheCurrentSection()
    {
        ModelEditorManaged editor = Editor();
        m_model.SetCurrentSection(0);
        editor.SelectionChanged(null);
        // Trace: current section 0 moves to 1, then back to 0, and each message carries the
        // section that was current when the call came, m_pFirst then m_pSecond.
        Assert.Equal(1, m_model.FindSection(m_model.GetCurrentSection(), false));
        editor.SelectionChanged(null);
        Assert.Equal(0, m_model.FindSection(m_model.GetCurrentSection(), false));
        Assert.Equal(new[] { (IntPtr)m_pFirst, (IntPtr)m_pSecond }, EditorWindow.Messages(m_pWnd).Select(m => m.LParam));

        // With one section, the current section goes.
        m_model.m_pModel = KC.Host.NewModel();
        KC.SceneItem* pOnly = KC.Host.AddItem(m_model.m_pModel, true, null);
        m_model.SetCurrentSection(0);
        // The editor still holds m_model, which now wraps the new native model; this third message
        // sits at index 2.
        editor.SelectionChanged(null);
        Assert.True(m_model.GetCurrentSection().IsEmpty());
        Assert.Equal((IntPtr)pOnly, EditorWindow.Messages(m_pWnd)[2].LParam);
    }

    [Fact]
    public void SelectionChangedSendsNothingWithoutEditorModelOrCurrentSection()
    {
        ModelEditorManaged noEditor = new ModelEditorManaged(), noModel = Editor();
        noEditor.AttachModel(m_model);
        noModel.AttachModel(null);
        m_model.SetCurrentSection(0);
        noEditor.SelectionChanged(null);
        noModel.SelectionChanged(null);
        Assert.Equal(0, m_model.FindSection(m_model.GetCurrentSection(), false));

        m_model.ResetCurrentSection();
        Editor().SelectionChanged(null);
        // The list is still empty, so none of the three calls sent anything, including the one
        // from the editor that has a window but no model.
        Assert.Empty(EditorWindow.Messages(m_pWnd));
    }
}
