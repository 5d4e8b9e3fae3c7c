using GeomProxy;

namespace GeomProxy.Tests;

/// <summary>
/// Tests of the model, its scene items and views, over a model of the kernel stand-in: two sections
/// and an item under the first.
/// </summary>
public unsafe partial class ModelTests
{
    /// <summary>
    /// Field initializers run before the constructor body, so the model exists when the constructor
    /// adds items to it.
    /// </summary>
    readonly KC.Model* m_pModel = KC.Host.NewModel();
    readonly KC.SceneItem* m_pFirst, m_pSecond, m_pItem;
    readonly ModelNet m_model = new ModelNet();

    public ModelTests()
    {
        m_pFirst = KC.Host.AddItem(m_pModel, true, null);
        m_pSecond = KC.Host.AddItem(m_pModel, true, null);
        m_pItem = KC.Host.AddItem(m_pModel, false, m_pFirst);
        m_model.m_pModel = m_pModel;
    }

    [Fact]
    public void ModelContents()
    {
        Assert.False(m_model.IsEmpty());
        Assert.False(m_model.IsEmptyEx(true));
        Assert.False(m_model.IsEmptyEx(false));
        Assert.Equal(3, m_model.GetItemCount());
        Assert.Equal(2, m_model.GetSectionsCount());
        Assert.Equal(3, m_model.GetItemsCount());
    }

    [Fact]
    public void EmptyModelsAnswerEmpty()
    {
        ModelNet empty = new ModelNet();
        Assert.True(empty.IsEmpty());
        Assert.True(empty.IsEmptyEx(true));
        Assert.True(empty.IsEmptyEx(false));
        Assert.Equal(0, empty.GetItemCount() + empty.GetSectionsCount() + empty.GetItemsCount());
        Assert.True(empty.GetCurrentSection().IsEmpty());
        Assert.Null(empty.GetItem(0));
        Assert.False(empty.SwapSections(0));

        // Items but no sections: empty only when sections are asked for.
        ModelNet itemsOnly = new ModelNet();
        itemsOnly.m_pModel = KC.Host.NewModel();
        KC.Host.AddItem(itemsOnly.m_pModel, false, null);
        Assert.True(itemsOnly.IsEmptyEx(false));
        Assert.False(itemsOnly.IsEmptyEx(true));
    }

    [Fact]
    public void CurrentSection()
    {
        m_model.SetCurrentSection(1);
        Assert.True(m_model.GetCurrentSection().GetSceneItem() == m_pSecond);
        Assert.Equal(1, m_model.FindSection(m_model.GetCurrentSection(), false));

        m_model.SetCurrentSection(new SectionNet(m_pFirst));
        Assert.Equal(0, m_model.FindSection(m_model.GetCurrentSection(), false));

        // The cast picks the SectionNet overload, and null clears the current section.
        m_model.SetCurrentSection((SectionNet)null);
        Assert.True(m_model.GetCurrentSection().IsEmpty());

        m_model.SetCurrentSection(0);
        m_model.ResetCurrentSection();
        Assert.True(m_model.GetCurrentSection().IsEmpty());
        // A plain item is not among the sections, so it has no section index.
        Assert.Equal(-1, m_model.FindSection(new SectionNet(m_pItem), false));
    }

    [Fact]
    public void GetItemWrapsEachKindAndEndsInNull()
    {
        Assert.IsType<SectionNet>(m_model.GetItem(1));
        SceneItemManaged item = m_model.GetItem(2);
        Assert.IsType<SceneItemManaged>(item);
        Assert.True(item.GetSceneItem() == m_pItem);
        Assert.Null(m_model.GetItem(3));
    }

    [Fact]
    public void ShowAll()
    {
        m_model.ShowAll(false);
        Assert.False(m_model.GetItem(0).IsVisible());
        Assert.False(m_model.GetItem(2).IsVisible());
        m_model.ShowAll(true);
        Assert.True(m_model.GetItem(2).IsVisible());
    }

    [Fact]
    public void SwapSections()
    {
        Assert.True(m_model.SwapSections(0));
        Assert.Equal(1, m_model.FindSection(new SectionNet(m_pFirst), false));
        Assert.Equal(0, m_model.FindSection(new SectionNet(m_pSecond), false));
        // With two sections, index 1 has no next section to swap with.
        Assert.False(m_model.SwapSections(1));
    }

    [Fact]
    public void PersistModifiedFlag()
    {
        m_model.SetPersistModifiedFlag(true);
        Assert.True(KC.Host.IsModified(m_pModel));
        m_model.SetPersistModifiedFlag(false);
        Assert.False(KC.Host.IsModified(m_pModel));
    }

    [Fact]
    public void DetachAndJoinToCurrent()
    {
        SceneItemManaged item = m_model.GetItem(2);
        m_model.Detach(item);
        Assert.False(item.HasParent());

        m_model.SetCurrentSection(1);
        // The current section, m_pSecond, becomes the item's parent; IsEqualTo matches it against
        // a fresh wrapper of the same pointer.
        m_model.JoinToCurrent(item, false);
        Assert.True(item.GetParent().IsEqualTo(m_model.GetItem(1)));
    }

    [Fact]
    public void EditorDetachOnlyWithAParent()
    {
        ModelEditorManaged editor = new ModelEditorManaged();
        // A section has no parent, so nothing is detached and the modified flag stays false, as it
        // does for an empty wrapper.
        editor.Detach(m_model.GetItem(0), m_model);
        Assert.False(KC.Host.IsModified(m_pModel));
        editor.Detach(new SceneItemManaged(), m_model);
        Assert.False(KC.Host.IsModified(m_pModel));

        editor.Detach(m_model.GetItem(2), m_model);
        Assert.False(m_model.GetItem(2).HasParent());
        // A real detach both clears the parent and marks the model modified.
        Assert.True(KC.Host.IsModified(m_pModel));
    }

    [Fact]
    public void ReplicateMarksModifiedOnlyWhenMade()
    {
        ModelEditorManaged editor = new ModelEditorManaged();
        Assert.False(editor.Replicate(new SectionNet(), m_model));
        // An empty section and a plain item both give false.
        Assert.False(editor.Replicate(new SectionNet(m_pItem), m_model));
        Assert.False(KC.Host.IsModified(m_pModel));

        Assert.True(editor.Replicate(new SectionNet(m_pSecond), m_model));
        Assert.Equal(3, m_model.GetSectionsCount());
        Assert.True(KC.Host.IsModified(m_pModel));
    }

    [Fact]
    public void UnregisterNotifyClient()
    {
        KC.Host.NotifyClients(m_pModel).AddRange(new[] { 5, 7 });
        m_model.UnregisterNotifyClient(5);
        Assert.Equal(new[] { 7 }, KC.Host.NotifyClients(m_pModel));
    }

    [Fact]
    public void StructureFlagIsBitOne()
    {
        // 2 is binary 10, with bit one set; 5 is binary 101, with only bits zero and two set.
        Assert.True(ModelNet.IsModelStructureFlagOn(2));
        Assert.False(ModelNet.IsModelStructureFlagOn(5));
    }

    [Fact]
    public void SceneItemQueries()
    {
        // The copy wraps the same native item, so the selection set natively shows through both
        // wrappers.
        SceneItemManaged item = m_model.GetItem(2), copy = new SceneItemManaged(item);
        KC.Host.Select(m_pItem, true);
        Assert.False(item.IsEmpty());
        Assert.True(copy.IsEqualTo(item));
        Assert.False(item.IsEqualTo(m_model.GetItem(0)));
        Assert.False(item.IsSection());
        Assert.True(m_model.GetItem(0).IsSection());
        Assert.True(item.IsVisible());
        Assert.True(copy.IsSelected());
        Assert.False(m_model.GetItem(0).IsSelected());
        Assert.True(item.HasParent());
        // The parent is the first section, so it comes back as a SectionNet.
        Assert.IsType<SectionNet>(item.GetParent());
        Assert.True(item.GetParent().GetSceneItem() == m_pFirst);
    }

    [Fact]
    public void GetParentWithoutAParentIsEmpty()
    {
        SceneItemManaged section = m_model.GetItem(0);
        Assert.False(section.HasParent());
        // Without a parent, GetParent gives an empty wrapper rather than null.
        Assert.True(section.GetParent().IsEmpty());
        Assert.True(new SceneItemManaged().GetParent().IsEmpty());
        Assert.False(new SceneItemManaged().IsVisible() || new SceneItemManaged().IsSection());
    }

    [Fact]
    public void RotateTurnsTheFrameAboutLocalOrGlobalAxes()
    {
        SectionNet section = new SectionNet(m_pFirst);
        double[] frame = KC.Host.GetFrame(m_pFirst);
        // Each check rounds to 9 places to drop the tiny errors of sin and cos, and adding 0.0
        // turns -0 into 0.
        section.RotateAboutTheGlobalXAxisBy(Math.PI / 2);
        // X stays; Y turns to Z, Z to -Y.
        Assert.Equal(new double[] { 1, 0, 0, 0, 0, 1, 0, -1, 0 }, frame.Select(v => Math.Round(v, 9) + 0.0));

        section.RotateAboutTheLocalYAxisBy(Math.PI / 2);   // about the model's Z now
        // A quarter turn about Z: X at (1,0,0) goes to (0,1,0), Y at (0,0,1) stays, and Z at
        // (0,-1,0) goes to (1,0,0).
        Assert.Equal(new double[] { 0, 1, 0, 0, 0, 1, 1, 0, 0 }, frame.Select(v => Math.Round(v, 9) + 0.0));
        section.RotateAboutTheGlobalZAxisBy(Math.PI / 2);
        // About the model's Z again: (0,1,0) goes to (-1,0,0), (0,0,1) stays, and (1,0,0) goes to
        // (0,1,0).
        Assert.Equal(new double[] { -1, 0, 0, 0, 0, 1, 0, 1, 0 }, frame.Select(v => Math.Round(v, 9) + 0.0));
    }

    [Fact]
    public void ViewAdapter()
    {
        KC.ViewBase* pView = KC.Host.NewView(m_pWnd);
        ViewAdapterManaged view = new ViewAdapterManaged((IntPtr)pView);
        Assert.True(view.GetNative() == pView);
        Assert.True(view.GetEditorWnd() == m_pWnd);
        Assert.True(new ViewAdapterManaged().GetEditorWnd() == null);
        // A view above 4 GB keeps its whole address.
        KC.ViewBase* pHigh = (KC.ViewBase*)0x100000010;
        Assert.True(new ViewAdapterManaged((IntPtr)pHigh).GetNative() == pHigh);
    }
}
