/*
 * Tests DependenciesUtils queries over what a beam drives in a steel model attached to the framing
 * document. The constructor opens the document, creates and fetches its attached model, makes that
 * model's document current, and writes a W10X12 beam. Dispose closes the attached model, and xUnit
 * builds a new instance for each test, so each test starts from a new model. Tests write
 * construction objects, connections and means through InModel and link them to the beam or a
 * connection before querying.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Utils;
using Xunit;
using AsConnection = Autodesk.AdvanceSteel.Connection.Connection;
using DocumentManager = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager;

[Collection("steel model")]
public class DependenciesUtilsTests : IDisposable
{
    private readonly Document m_doc;
    private readonly SteelAttDocument m_att;
    private readonly StraightBeam m_beam;

    /// <summary>A beam in the framing model's steel model.</summary>
    public DependenciesUtilsTests()
    {
        m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));
        Autodesk.SteelConnectionsDB.SteelModelManager.Instance.CreateAttachedModel(m_doc);
        m_att = Autodesk.SteelConnectionsDB.SteelModelManager.Instance.GetAttachments(m_doc);
        DocumentManager.SetCurrentDocument(m_att.ASDoc);
        m_beam = new StraightBeam("W Shapes#W10X12", new Point3d(0, 0, 0), new Point3d(6000, 0, 0), Vector3d.kZAxis);
        m_beam.WriteToDb();
    }

    public void Dispose() => Autodesk.SteelConnectionsDB.SteelModelManager.Instance.CloseAttachedModel(m_doc);

    /// <summary>
    /// Writes the object to the database and returns the same instance, so an object can be built
    /// and stored in one expression.
    /// </summary>
    private static T InModel<T>(T fo) where T : FilerObject
    {
        fo.WriteToDb();
        return fo;
    }

    /// <summary>A connection object driven by the beam whose connection has the one means.</summary>
    private ConnectionConstructionObject Connect(AtomicElement means)
    {
        var conn = new AsConnection();
        conn.Means.Add(means);
        var cco = InModel(new ConnectionConstructionObject { ConnectionObject = conn });
        m_beam.DrivenConObjs.Add(cco);
        return cco;
    }

    [Fact]
    public void OnlyJointsThatCareAboutFeaturesAreKeptWhenAsked()
    {
        var caring = InModel(new UserAutoConstructionObject { UpdateWhenDriverFeatChanged = true });
        var notCaring = InModel(new UserAutoConstructionObject());
        var plainAuto = InModel(new AutoConstructionObject());
        m_beam.DrivenConObjs.AddRange(new PassiveConstructionObject[] { caring, notCaring, plainAuto });
        Connect(InModel(new ScrewBoltPattern()));

        // With true only the object whose UpdateWhenDriverFeatChanged is set is returned. With
        // false all three are returned in the order added, while the connection object added by
        // Connect is in neither list.
        Assert.Equal(new[] { caring.GetUniqueId() }, DependenciesUtils.GetDrivenJoints(m_beam, true));
        Assert.Equal(new[] { caring.GetUniqueId(), notCaring.GetUniqueId(), plainAuto.GetUniqueId() }, DependenciesUtils.GetDrivenJoints(m_beam, false));
    }

    [Fact]
    public void DrivenMeansSplitIntoBoltsAndWelds()
    {
        var bolts = InModel(new ScrewBoltPattern());
        var weld = InModel(new WeldPattern());
        Connect(bolts);
        Connect(weld);
        m_beam.DrivenConObjs.Add(InModel(new UserAutoConstructionObject()));

        // Bolts and welds are found through the means of each connected object's connection.
        // GetAllDriven counts three, the two connection objects plus the user object.
        Assert.Equal(new[] { bolts.GetUniqueId() }, DependenciesUtils.GetDrivenBolts(m_beam));
        Assert.Equal(new[] { weld.GetUniqueId() }, DependenciesUtils.GetDrivenWelds(m_beam));
        Assert.Equal(3, DependenciesUtils.GetAllDriven(m_beam).Count());
    }

    [Fact]
    public void BoltHolesAreTheObjectsTwoLevelsDownOnceEachAndOnlyThoseInTheModel()
    {
        // The path runs from the bolts to their connection, then to its driven construction
        // objects, then to their driven objects. hole2 is reached twice but listed once, and
        // notInModel is never written so it is left out. The beam plays no part.
        var bolts = InModel(new ScrewBoltPattern());
        var conn = new AsConnection();
        conn.Means.Add(bolts);
        bolts.ConnectionObject = conn;
        var hole1 = InModel(new ConnectionHoleFeature(null));
        var hole2 = InModel(new ConnectionHoleFeature(null));
        var notInModel = new ConnectionHoleFeature(null);
        var first = InModel(new ConnectionConstructionObject());
        first.DrivenObjects.AddRange(new FilerObject[] { hole1, hole2 });
        var second = InModel(new ConnectionConstructionObject());
        second.DrivenObjects.AddRange(new FilerObject[] { hole2, notInModel });
        conn.DrivenConObjs.AddRange(new PassiveConstructionObject[] { first, second });

        Assert.Equal(new[] { hole1.GetUniqueId(), hole2.GetUniqueId() }, DependenciesUtils.GetBoltHoles(bolts, m_att).ToArray());
    }
}
