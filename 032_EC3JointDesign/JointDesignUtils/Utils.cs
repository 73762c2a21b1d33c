using System;
using AstSTEELAUTOMATIONLib;


namespace JointDesignUtils
{
    /// <summary>Joint parameters, module settings, efforts and beam geometry for the joint checks.</summary>
    public static class Utils
    {
        /// <summary>The joint's parameter of this name, or the default when the joint has none.</summary>
        public static object getJointParameter(IStressModuleJoint joint, string name, object defaultValue)
        {
            return joint.GetParameter(name) ?? defaultValue;
        }

        /// <summary>The module's stored setting; a setting not stored yet is stored with the default.</summary>
        public static object GetOrInitJointNSAModuleSpecificData(IStressModuleJoint joint, INodeStressAppModule module, string name, int defaultValue)
        {
            object value = joint.GetJointNSAModuleSpecificData(module, name);
            if (value != null) return value;
            joint.SetJointNSAModuleSpecificData(module, defaultValue, name);
            return defaultValue;
        }

        /// <summary>Stores the EC3 module's report settings on a joint that has none yet.</summary>
        public static void InitializeEC3JointDesignData(IStressModuleJoint joint, INodeStressAppModule module)
        {
            GetOrInitJointNSAModuleSpecificData(joint, module, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            GetOrInitJointNSAModuleSpecificData(joint, module, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            GetOrInitJointNSAModuleSpecificData(joint, module, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
        }

        public static void getDesignSystem(IStressModuleJoint joint, ref DesignSystem designSystem)
        {
            designSystem = (DesignSystem)Convert.ToInt32(getJointParameter(joint, "DesignSystem", (int)designSystem));
        }

        /// <summary>Slip factor of friction class A, B, C, D (EN 1090-2): 0.5, 0.4, 0.3, 0.2.</summary>
        public static double getFrictionCoefficient(int frictionClass)
        {
            return 0.5 - 0.1 * Math.Max(0, Math.Min(3, frictionClass));
        }

        public static int getDefaultConcreteClass()
        {
            return ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConcreteClass");
        }

        /// <summary>The tensile stress area of a bolt of this diameter (mm²), from the bolt table.</summary>
        public static void getBoltTensileStressArea(string standard, double diameter, out double area)
        {
            area = HostTables.Double("SELECT Area FROM JointBoltAreas WHERE Diameter = $d", "bolt diameter " + diameter, ("$d", diameter));
        }

        /// <summary>
        /// One line per load case: the efforts M, N, V acting on the input object of the given index.
        /// A joint with no load case gets one generated case, "SimpleMax", from its simple torsor.
        /// </summary>
        public static void computeTheEfforts(IStressModuleJoint joint, StressLoadCase[] cases, bool useDetailedTorsors, out double[] M, out double[] N, out double[] V, out string[] names, int inputIndex)
        {
            if (cases == null || cases.Length == 0)
                cases = new[] { joint.GetSimpleMaxTorsor(inputIndex) };
            int n = cases.Length;
            M = new double[n]; N = new double[n]; V = new double[n]; names = new string[n];
            for (int i = 0; i < n; i++)
            {
                names[i] = cases[i].Name;
                M[i] = cases[i].M;
                N[i] = cases[i].N;
                V[i] = cases[i].V;
            }
        }

        /// <summary>The joint point of two beams: the middle of their two nearest ends.</summary>
        public static void getIntersectionPoint(AstObjectsArr inputs, out IPoint3d point, object reserved)
        {
            IBeam a = (IBeam)inputs[0], b = (IBeam)inputs[1];
            DSCGEOMCOMLib.Point3d[] ea = { a.PhysicalCSStart.Origin, a.PhysicalCSEnd.Origin }, eb = { b.PhysicalCSStart.Origin, b.PhysicalCSEnd.Origin };
            DSCGEOMCOMLib.Point3d pa = ea[0], pb = eb[0];
            foreach (DSCGEOMCOMLib.Point3d p in ea)
                foreach (DSCGEOMCOMLib.Point3d q in eb)
                    if (p.DistanceTo(q) < pa.DistanceTo(pb)) { pa = p; pb = q; }
            DSCGEOMCOMLib.Point3d mid = new DSCGEOMCOMLib.Point3dClass();
            mid.Create((pa.x + pb.x) / 2, (pa.y + pb.y) / 2, (pa.z + pb.z) / 2);
            point = mid;
        }

        /// <summary>True when the second beam's section is turned by more than 45° against the first's.</summary>
        public static void isMainBeamRotated(IBeam main, IBeam second, out bool rotated, bool reserved)
        {
            rotated = Math.Abs(main.PhysicalCSMid.YAxis.DotProduct(second.PhysicalCSMid.YAxis)) < Math.Cos(Math.PI / 4);
        }

        /// <summary>The first beam's section axes: up (Y), along (X) and across (Z).</summary>
        public static void getAngleDirections(IBeam main, IBeam second, out IVector3d refVec, out IVector3d levelVec, out IVector3d dipVec)
        {
            refVec = Copy(main.PhysicalCSMid.YAxis);
            levelVec = Copy(main.PhysicalCSMid.XAxis);
            dipVec = Copy(main.PhysicalCSMid.ZAxis);
        }

        public static void movePoint(IPoint3d from, IVector3d direction, double distance, out IPoint3d moved)
        {
            DSCGEOMCOMLib.Vector3d step = Copy(direction);
            step.Normalize();
            step.Multiply(distance);
            DSCGEOMCOMLib.Point3d p = new DSCGEOMCOMLib.Point3dClass();
            p.setFrom((DSCGEOMCOMLib.Point3d)from);
            p.Add(step);
            moved = p;
        }

        private static DSCGEOMCOMLib.Vector3d Copy(IVector3d v)
        {
            DSCGEOMCOMLib.Vector3d c = new DSCGEOMCOMLib.Vector3dClass();
            c.setFrom((DSCGEOMCOMLib.Vector3d)v);
            return c;
        }
    }
}
