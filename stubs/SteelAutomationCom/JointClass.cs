// Stand-in for the steel automation COM library: a joint of the in-memory model; it creates the rule's objects and re-runs the rule.
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class JointClass : AstObject, Joint
    {
        public JointClass(AstModel model, IRule rule) : base(eClassType.kConnector)
        {
            model.Add(this);
            Rule = rule;
        }

        public IRule Rule { get; }
        /// <summary>The rule's saved properties (what SaveData last wrote).</summary>
        public JointFiler Data { get; private set; } = new JointFiler();
        public List<string> Messages { get; } = new List<string>();
        public AstObjectsArr InputObjects { get; set; } = new AstObjectsArrClass();
        public AstObjectsArr CreatedObjects { get; set; } = new AstObjectsArrClass();

        public AstObjectsArr CreateObjectsArray() => new AstObjectsArrClass();
        public RulePage CreateRulePage() => new RulePage();
        public BoltHoleDefinition CreateBoltHoleParameter() => new BoltHoleDefinitionClass();

        private T Created<T>(T obj, Role role) where T : AstObject
        {
            obj.Role = role;
            return Model.Add(obj);
        }

        public plate CreatePlatePoly(Role role, IAugPolygon3d contour, double thickness)
        {
            var c = new AugPolygon3dClass();
            foreach (var v in ((AugPolygon3d)contour).Vertices) c.AppendVertex(v);
            return Created(new plateClass(c, thickness), role);
        }

        /// <summary>A length × width rectangle centred on the CS origin, length along X.</summary>
        public plate CreatePlateRectangular(Role role, double length, double width, double thickness, ICS3d cs)
        {
            var c = new AugPolygon3dClass();
            foreach (var (x, y) in new[] { (1, 1), (-1, 1), (-1, -1), (1, -1) })
            {
                var p = new Point3dClass();
                p.Create(x * length / 2, y * width / 2, 0);
                c.AppendVertex(p);
            }
            c.TransformBy(((CS3d)cs).Matrix3d);
            return Created(new plateClass(c, thickness), role);
        }

        public StraightBeam CreateStraightBeam(string sectionClass, string sectionName, Role role, IPoint3d start, IPoint3d end, ICS3d cs) =>
            Created(new StraightBeamClass(new ProfTypeClass(sectionClass, sectionName), (Point3d)start, (Point3d)end, ((CS3d)cs).ZAxis), role);

        public Bolt CreateBoltInfinitMid(Role role, string grade, string boltSet, double dx, double dy, double nx, double ny, double diameter, ICS3d cs) =>
            Created(new BoltClass(grade, boltSet, dx, dy, (int)nx, (int)ny, diameter, (CS3d)cs) { BoltSet = boltSet }, role);

        public Weld CreateWeld(Role role, eWeldType type, double thickness, IPoint3d point, ICS3d cs) =>
            Created(new WeldClass(type, thickness, (Point3d)point, (CS3d)cs), role);

        public void DisplayStringMessage(string message, bool modal) => Messages.Add(message);

        public void SaveData(IRule rule)
        {
            Data = new JointFiler();
            rule.OutField(Data);
        }

        public void LoadData(IRule rule) => rule.InField(Data.Reopen());

        private ModelTransaction m_LastRun;

        /// <summary>Undoes the rule's last run (its objects, its cuts on the inputs) and runs CreateObjects again in a transaction; a failed run leaves nothing of itself.</summary>
        public void UpdateDrivenConstruction()
        {
            m_LastRun?.Undo();
            m_LastRun = null;
            var t = Model.StartTransaction();
            try
            {
                Rule.CreateObjects();
                t.Commit();
                m_LastRun = t;
            }
            catch
            {
                t.Abort();
                throw;
            }
        }

        /// <summary>What the last run added and which beams it cut.</summary>
        public ModelTransaction LastRun => m_LastRun;

        public override string Describe() => $"joint {Rule?.GetType().Name} on {string.Join(",", InputObjects.Cast<IAstObject>().Select(o => o.Handle))}";
    }
}
