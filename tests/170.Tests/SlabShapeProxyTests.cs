/*
 * Tests the slab shape proxy layer over native objects allocated through Module1. It covers
 * looking up entity kinds on an editor, the order in which crease modification is checked, and
 * what a proxy owns after taking a crease from its handle slot. It also covers the peek, take and
 * release rules of a vertex slot, and how a copied GC handle outlives the original.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class SlabShapeProxyTests
{
    // An editor whose entity ids 0..3 are a corner, an on-face point, a user-drawn crease and a boundary.
    private static SlabShapeEditor* NewEditor(bool plain)
    {
        var editor = (SlabShapeEditor*)Module1.@new((ulong)sizeof(SlabShapeEditor));
        // Four entries of int size, one per entity id 0 to 3. EntityCount below must agree with
        // this.
        var types = (SlabShapeEditor.EntityType*)Module1.@new(4 * sizeof(int));
        types[0] = SlabShapeEditor.EntityType.ENTITY__SCORNER;
        types[1] = SlabShapeEditor.EntityType.ENTITY__SFACE;
        types[2] = SlabShapeEditor.EntityType.ENTITY__SCREASE;
        types[3] = SlabShapeEditor.EntityType.ENTITY__SBLINE;
        editor->Entities = types;
        editor->EntityCount = 4;
        editor->Plain = plain;
        return editor;
    }

    /// <summary>
    /// The 32-byte native crease is put in a slot, and SlabShapeCreaseFromNative takes it out,
    /// leaving the slot zero. From then on the returned proxy holds the crease, and disposing it
    /// frees the native crease.
    /// </summary>
    private static SlabShapeCreaseProxy CreaseOf(SlabShapeEditor* editor, int id)
    {
        var crease = (SlabShapeCrease*)Module1.@new(32);
        crease->Editor = editor;
        crease->Id = id;
        long slot = (long)crease;
        SlabShapeCreaseProxy proxy = null;
        Module1.SlabShapeCreaseFromNative((SlabShapeCreaseHandle*)&slot, ref proxy);
        Assert.Equal(0L, slot);
        return proxy;
    }

    /// <summary>
    /// Ids 0 and 1 are vertices and id 3 is a boundary crease. Id 9 lies past the four entities, so
    /// it is neither a vertex nor a crease.
    /// </summary>
    [Theory]
    [InlineData(0, SlabShapeVertexTypeProxy.Corner, SlabShapeCreaseTypeProxy.Invalid)]
    [InlineData(1, SlabShapeVertexTypeProxy.OnFace, SlabShapeCreaseTypeProxy.Invalid)]
    [InlineData(3, SlabShapeVertexTypeProxy.Invalid, SlabShapeCreaseTypeProxy.Boundary)]
    [InlineData(9, SlabShapeVertexTypeProxy.Invalid, SlabShapeCreaseTypeProxy.Invalid)]
    public void Entity_ids_map_to_vertex_and_crease_kinds(int id, SlabShapeVertexTypeProxy vertex, SlabShapeCreaseTypeProxy crease)
    {
        SlabShapeEditorProxy editor = null;
        Module1.SlabShapeEditorFromNative(NewEditor(true), ref editor);

        Assert.Equal(vertex, editor.getVertexType(id));
        Assert.Equal(crease, editor.getCreaseType(id));
    }

    [Fact]
    public void Modifying_a_crease_needs_a_crease_an_enabled_editor_and_a_crease_id_in_that_order()
    {
        var native = NewEditor(true);
        SlabShapeEditorProxy editor = null;
        Module1.SlabShapeEditorFromNative(native, ref editor);
        var vertexAsCrease = CreaseOf(native, 0);
        var crease = CreaseOf(native, 2);

        // The checks fire in a fixed order: a null crease fails first, even while the editor is
        // still disabled.
        Assert.Throws<ArgumentNullExceptionProxy>(() => editor.ModifySubElement((SlabShapeCreaseProxy)null, 1.0));
        // A real crease on a disabled editor fails with InvalidOperation.
        Assert.Throws<InvalidOperationExceptionProxy>(() => editor.ModifySubElement(crease, 1.0));
        editor.Enable();
        Assert.True(editor.IsEnabled);
        // Once the editor is enabled, id 0 is a corner rather than a crease, so an
        // ArgumentException is thrown. Id 2 then succeeds.
        Assert.Throws<ArgumentExceptionProxy>(() => editor.ModifySubElement(vertexAsCrease, 1.0));
        editor.ModifySubElement(crease, 1.0);

        // Resetting the shape also disables the editor again.
        editor.ResetSlabShape();
        Assert.False(editor.IsEnabled);
    }

    [Fact]
    public void A_crease_taken_from_its_slot_is_freed_by_its_proxy_while_its_editor_is_only_viewed()
    {
        var native = NewEditor(false);
        var crease = CreaseOf(native, 2);
        var creasePtr = crease.getNativeObjectAsSlabShapeCrease();
        // The editor reached through the crease only views the native editor; it does not own it,
        // so disposing the crease leaves the editor valid.
        var editor = crease.Editor;
        Assert.Equal(2, crease.CreaseId);
        Assert.True(editor.getNativeObjectAsSSE() == native);
        Assert.Null(crease.Curve);

        crease.Dispose();
        Assert.False(Module1.isLive(creasePtr));
        Assert.True(editor.IsValidObject);

        // Freeing the native editor behind the proxy's back makes the proxy invalid. Any call then
        // throws InvalidObject, yet Dispose still returns normally.
        Module1.delete(native, (ulong)sizeof(SlabShapeEditor));
        Assert.False(editor.IsValidObject);
        Assert.Throws<InvalidObjectExceptionProxy>(() => editor.Enable());
        editor.Dispose();
    }

    [Fact]
    public void Take_empties_a_vertex_slot_peek_leaves_it_and_release_frees_what_it_holds()
    {
        var vertex = (SlabShapeVertex*)Module1.@new(32);
        long slot = (long)vertex;

        // Peek returns the pointer and leaves the slot as it was, whereas Take returns it and
        // zeroes the slot.
        Assert.True(Module1.PeekSlabShapeVertex((SlabShapeVertexHandle*)&slot) == vertex);
        Assert.Equal((long)vertex, slot);
        Assert.True(Module1.TakeSlabShapeVertex((SlabShapeVertexHandle*)&slot) == vertex);
        Assert.Equal(0L, slot);

        slot = (long)vertex;
        // Release frees the object and zeroes the slot. A second Release on the zeroed slot frees
        // nothing and does not throw.
        Module1.ReleaseSlabShapeVertex((SlabShapeVertexHandle*)&slot);
        Assert.Equal(0L, slot);
        Assert.False(Module1.isLive(vertex));
        Module1.ReleaseSlabShapeVertex((SlabShapeVertexHandle*)&slot);
    }

    [Fact]
    public void An_assigned_handle_is_a_second_handle_to_the_same_object()
    {
        var target = new object();
        long first = 0, second = 0;
        Module1.AllocGCHandle((GCHandleStruct*)&first, target);
        // Assign makes an independent second handle, so freeing the first zeroes only the first
        // one while the second still resolves to the target.
        Module1.AssignGCHandle((GCHandleStruct*)&second, (GCHandleStruct*)&first);

        Module1.FreeGCHandle((GCHandleStruct*)&first);

        Assert.Equal(0L, first);
        Assert.NotEqual(0L, second);
        Assert.Same(target, Module1.GetGCHandleTarget((GCHandleStruct*)&second));
        Module1.FreeGCHandle((GCHandleStruct*)&second);
    }
}
