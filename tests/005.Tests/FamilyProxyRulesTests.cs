/*
 * Checks the family-creation proxies' argument rules and ownership. A placement reference frees
 * its native data and the name buffer it points to. It does so once, even when disposed twice, and
 * leaves the document access to its owner. FamilyInstanceCreationData constructors name the
 * missing argument and refuse a face with no Reference. The chosen overload is recorded in
 * m_ctorIndex. RotateAngle takes only finite angles. A sweep profile takes a symbol by the
 * category id of its family: -2003000 is accepted, -2000011 is refused, and null is refused either
 * way.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Proxy.Creation;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class FamilyProxyRulesTests
{
    [Fact]
    public void A_placement_reference_frees_its_data_once_and_leaves_the_document_access_to_its_owner()
    {
        // 168 bytes hold the placement data. The 8-byte chars block holds four UTF-16 characters:
        // "Top" and its terminator.
        var data = (FamilyPointPlacementReference*)Module1.@new(168);
        var chars = (char*)Module1.@new(8);
        "Top\0".AsSpan().CopyTo(new Span<char>(chars, 4));
        // Name reads the characters up to the terminator, which gives "Top" at the check below.
        data->Name.Chars = chars;
        var cda = (ControlledDocAccess*)Module1.@new(8);
        var reference = new FamilyPointPlacementReferenceProxy(data, cda);
        Assert.Equal("Top", reference.Name);

        reference.Dispose();
        // A second Dispose is allowed and frees nothing more.
        reference.Dispose();

        // isLive tells whether a Module1 block is still allocated. The data and its characters are
        // gone, but the document access survives, so the test deletes it.
        Assert.False(Module1.isLive(data));
        Assert.False(Module1.isLive(chars));
        Assert.True(Module1.isLive(cda));
        Module1.delete(cda, 8);
    }

    [Fact]
    public void Placement_data_rejects_missing_arguments_and_a_face_without_a_reference()
    {
        // Proxies over null native pointers are still non-null managed arguments, which is all the
        // argument checks below look at.
        var symbol = new FamilySymbolProxy(null);
        var line = new LineProxy(null);
        var point = new XYZProxy(0, 0, 0);
        var bareFace = new FaceProxy(null);

        // A null face is reported as "face". With a point and a null direction the report is
        // "direction". A face whose Reference is unset gives an ArgumentException on "face", not
        // an ArgumentNull one.
        Assert.Equal("face", Assert.Throws<ArgumentNullExceptionProxy>(() => new FamilyInstanceCreationDataProxy(null, line, symbol)).ParamName);
        Assert.Equal("direction", Assert.Throws<ArgumentNullExceptionProxy>(() => new FamilyInstanceCreationDataProxy(bareFace, point, null, symbol)).ParamName);
        Assert.Equal("face", Assert.Throws<ArgumentExceptionProxy>(() => new FamilyInstanceCreationDataProxy(bareFace, line, symbol)).ParamName);

        var face = new FaceProxy(null) { Reference = new ReferenceProxy(null) };
        // Once the face has a Reference, the face-and-line overload records index 8. The
        // symbol-and-adaptive-points overload records 9 even for an empty list, though a null list
        // throws.
        Assert.Equal(8, new FamilyInstanceCreationDataProxy(face, line, symbol).m_ctorIndex);
        Assert.Equal("adaptivePoints", Assert.Throws<ArgumentNullExceptionProxy>(() => new FamilyInstanceCreationDataProxy(symbol, null)).ParamName);
        Assert.Equal(9, new FamilyInstanceCreationDataProxy(symbol, new List<XYZProxy>()).m_ctorIndex);
    }

    [Theory]
    [InlineData(double.NaN, false)]
    [InlineData(double.PositiveInfinity, false)]
    [InlineData(double.NegativeInfinity, false)]
    [InlineData(7.5, true)]
    public void Rotate_angle_takes_only_finite_values(double angle, bool accepted)
    {
        // This point, symbol and structural type overload leaves RotateAngle at 0.0.
        var data = new FamilyInstanceCreationDataProxy(new XYZProxy(0, 0, 0), new FamilySymbolProxy(null), StructuralTypeProxy.NonStructural);

        if (accepted)
        {
            data.RotateAngle = angle;
            Assert.Equal(angle, data.RotateAngle);
        }
        else
        {
            // A refused angle leaves the earlier value, 0.0, in place.
            Assert.Throws<ArgumentExceptionProxy>(() => data.RotateAngle = angle);
            Assert.Equal(0.0, data.RotateAngle);
        }
    }

    [Theory]
    [InlineData(-2003000L, true)]
    [InlineData(-2000011L, false)]
    public void A_sweep_profile_symbol_must_belong_to_the_profile_families(long categoryId, bool accepted)
    {
        // The setter's check reaches the category id through Family.FamilyCategory.Id on the
        // symbol.
        var symbol = new FamilySymbolProxy(null)
        {
            Family = new FamilyProxy(null) { FamilyCategory = new CategoryProxy(null) { Id = new ElementIdProxy(categoryId) } }
        };
        var profile = new FamilySymbolProfileProxy(null, 0, 0, 0, false);

        if (accepted)
        {
            profile.Profile = symbol;
            Assert.Same(symbol, profile.Profile);
        }
        else
        {
            // The refusal names "familySymbol", not the setter's value.
            Assert.Equal("familySymbol", Assert.Throws<ArgumentExceptionProxy>(() => profile.Profile = symbol).ParamName);
        }
        // Null is refused with ArgumentNullExceptionProxy whether or not a symbol was set before.
        Assert.Throws<ArgumentNullExceptionProxy>(() => profile.Profile = null);
    }
}
