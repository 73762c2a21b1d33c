/*
 * Builds open 3D centrelines for bolts of several shapes, each returned as a Polyline3d made from
 * an array of points and a parallel array of VertexInfo bend data. Every builder places its first
 * vertex Projection along YVec from a start point and then walks vertex by vertex, deriving each
 * point from the previous one or from the previous bend's centre. Each bend has BoltValues.Radius,
 * a centre one radius from its vertex, and the normal YVec × Xvec. BoltValues supplies the
 * dimensions, and Depth() is the drop from the top vertex to the lowest point of the bolt.
 */
using System.Linq;
using Autodesk.AdvanceSteel.Geometry;

namespace ZalviRo
{
    internal static class PolylineFunc
    {
        /// <summary>
        /// Picks between two layouts. When the width equals the bend diameter (for example Radius
        /// 20 and Width_Extension 40), the bottom is a single half circle and needs 4 vertices;
        /// otherwise two bends joined by a straight run need 6.
        /// </summary>
        public static Polyline3d GetU(Point3d USBP, BoltValues BoltDets, Vector3d Xvec, Vector3d YVec, bool FlatOption)
        {
            Point3d[] Vertexes;
            VertexInfo[] VertexIfs;
            int Verts = 6;
            int FuncType = 0;
            if(BoltDets.Radius * 2 == BoltDets.Width_Extension)
            {
                Verts = 4;
                FuncType = 1;
            }
            else
            {
                Verts = 6;
                FuncType = 0;
            }

            // FlatOption turns Xvec a quarter turn about YVec and then reverses it, so the U lies
            // in a plane rotated around the bolt axis instead of the Xvec–YVec plane.
            if (FlatOption)
            {
                Xvec = Xvec.RotateBy(Geometry.DegreesToRadians(90), YVec).GetVectorInverse();
            }
            
            // Every point slot is filled by the loop below; VertexInfo slots that are not
            // reassigned keep a default value and get no bend here.
            Vertexes = Enumerable.Repeat(new Point3d(), Verts).ToArray();
            VertexIfs = Enumerable.Repeat(new VertexInfo(), Verts).ToArray();
            double toolPercent = 5;
            switch (FuncType)
            {
                case 0:
                    // HalfPoint shifts half the width along Xvec, so USBP lies midway between the
                    // legs. Trace with Projection 50, Embedment 300, Radius 20 and Width_Extension
                    // 100: V0 is 50 above HalfPoint, and V1 is 330 lower with its bend centre 20
                    // along -Xvec. V2 is 20 below that centre, V3 is 60 further along -Xvec, and
                    // V4 is 20 past the second centre. V5 rises 330 and ends level with V0, 50 to
                    // the other side of USBP.
                    Point3d HalfPoint = USBP.GetPointInDirection(Xvec, BoltDets.Width_Extension / 2);
                    for (int i = 0; i <= Verts - 1; i++, toolPercent += 5)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    Vertexes[i] = HalfPoint.GetPointInDirection(YVec, BoltDets.Projection);
                                    break;
                                }

                            case 1:
                                {
                                    // Stopping the leg at Depth minus Radius leaves room for the
                                    // bend, so the bend's lowest point lands exactly Depth below
                                    // V0.
                                    Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Depth() - BoltDets.Radius);
                                    VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius), YVec.CrossProduct(Xvec)); ;
                                    break;
                                }

                            case 2:
                                {
                                    // This is taken from the stored centre rather than from V1, so
                                    // V2 is the bottom of the first bend, one radius below its
                                    // centre.
                                    Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Radius);
                                    break;
                                }

                            case 3:
                                {
                                    // The straight run is the width less both bend radii, so the
                                    // two bends plus this run span exactly Width_Extension.
                                    Vertexes[i] = Vertexes[i - 1].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Width_Extension - BoltDets.Radius * 2);
                                    // The second centre lies one radius above V3 because the curve
                                    // turns upward into the return leg.
                                    VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(YVec, BoltDets.Radius), YVec.CrossProduct(Xvec));
                                    break;
                                }

                            case 4:
                                {
                                    Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius);
                                    break;
                                }

                            case 5:
                                {
                                    // Rising the same Depth - Radius as the first leg ends this
                                    // leg level with V0.
                                    Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec, BoltDets.Depth() - BoltDets.Radius);
                                    break;
                                }
                        }
                    }

                    break;
                case 1:
                    // With no straight bottom, V1's bend centre falls on USBP's line and V2 sits
                    // one radius beyond it along -Xvec at V1's height, so V1 to V2 is one half
                    // circle. V3 then rises back to the level of V0.
                    var Point = USBP.GetPointInDirection(Xvec, BoltDets.Width_Extension / 2);
                    for (int i = 0, l = Verts - 1; i <= l; i++, toolPercent += 5)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    Vertexes[i] = Point.GetPointInDirection(YVec, BoltDets.Projection);
                                    break;
                                }

                            case 1:
                                {
                                    Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Depth() - BoltDets.Radius);
                                    VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius), YVec.CrossProduct(Xvec)); ;
                                    break;
                                }

                            case 2:
                                {
                                    Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius);
                                    break;
                                }

                            case 3:
                                {
                                    Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec, BoltDets.Depth() - BoltDets.Radius);
                                    break;
                                }
                        }
                    }

                    break;
            }

            return new Polyline3d(Vertexes, VertexIfs, false, true);
        }

        /// <summary>
        /// Builds a straight two-point bolt. The top vertex is Projection above USBP and the bottom
        /// is Depth() below it, which puts the bottom Embedment below USBP.
        /// </summary>
        public static Polyline3d GetI(Point3d USBP, BoltValues BoltDets, Vector3d Xvec, Vector3d YVec)
        {
            Point3d[] Vertexes;
            VertexInfo[] VertexIfs;
            int Verts = 2;
            // {0: BP, 1: End}

            Vertexes = Enumerable.Repeat(new Point3d(), Verts).ToArray();
            VertexIfs = Enumerable.Repeat(new VertexInfo(), Verts).ToArray();

            Vertexes[0] = USBP.GetPointInDirection(YVec, BoltDets.Projection);
            Vertexes[1] = Vertexes[0].GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Depth());

            return new Polyline3d(Vertexes, VertexIfs, false, true);
        }

        /// <summary>
        /// Builds a leg with one bend and a foot. Unlike GetU, the leg starts at USBP itself with
        /// no half-width shift.
        /// </summary>
        public static Polyline3d GetJ(Point3d USBP, BoltValues BoltDets, Vector3d Xvec, Vector3d YVec, bool FlatOption)
        {
            Point3d[] Vertexes;
            VertexInfo[] VertexIfs;
            int Verts = 4;

            Vertexes = Enumerable.Repeat(new Point3d(), Verts).ToArray();
            VertexIfs = Enumerable.Repeat(new VertexInfo(), Verts).ToArray();

            // FlatOption here only reverses Xvec, mirroring the hook to the other side of the leg,
            // whereas GetU turns it a quarter turn.
            if (FlatOption)
            {
                Xvec = Xvec.GetVectorInverse();
            }

            double toolPercent = 5;
            var Point = USBP;
            for (int i = 0, l = Verts - 1; i <= l; i++, toolPercent += 5)
            {
                switch (i)
                {
                    case 0:
                        {
                            Vertexes[i] = Point.GetPointInDirection(YVec, BoltDets.Projection);
                            break;
                        }

                    case 1:
                        {
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Depth() - BoltDets.Radius);
                            VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius), YVec.CrossProduct(Xvec)); ;
                            break;
                        }

                    case 2:
                        {
                            Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Radius);
                            break;
                        }

                    case 3:
                        {
                            // The foot runs Width_Extension - 2×Radius along -Xvec. With Radius 20
                            // and Width_Extension 100 it runs 60, so its end lies 80 from the
                            // leg's line once the bend's 20 is added.
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Width_Extension - BoltDets.Radius * 2);
                            break;
                        }
                }
            }

            return new Polyline3d(Vertexes, VertexIfs, false, true);
        }

        /// <summary>
        /// Uses the same leg and first bend as GetJ, but the bend continues to a half circle and
        /// the hook turns back upward.
        /// </summary>
        public static Polyline3d GetJRound(Point3d USBP, BoltValues BoltDets, Vector3d Xvec, Vector3d YVec, bool FlatOption)
        {
            Point3d[] Vertexes;
            VertexInfo[] VertexIfs;
            int Verts = 4;

            Vertexes = Enumerable.Repeat(new Point3d(), Verts).ToArray();
            VertexIfs = Enumerable.Repeat(new VertexInfo(), Verts).ToArray();

            if (FlatOption)
            {
                Xvec = Xvec.GetVectorInverse();
            }

            double toolPercent = 5;
            var Point = USBP;
            for (int i = 0, l = Verts - 1; i <= l; i++, toolPercent += 5)
            {
                switch (i)
                {
                    case 0:
                        {
                            Vertexes[i] = Point.GetPointInDirection(YVec, BoltDets.Projection);
                            break;
                        }

                    case 1:
                        {
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Depth() - BoltDets.Radius);
                            VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius), YVec.CrossProduct(Xvec)); ;
                            break;
                        }

                    case 2:
                        {
                            // V2 is one radius past the centre along -Xvec at V1's height, so the
                            // arc from V1 to V2 is a half circle of diameter 2×Radius.
                            Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius);
                            break;
                        }

                    case 3:
                        {
                            // The return rises Width_Extension - Radius from V2, which ends it
                            // Width_Extension above the bottom of the bend. With Radius 20 and
                            // Width_Extension 100 it rises 80.
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec, BoltDets.Width_Extension - BoltDets.Radius);
                            break;
                        }
                }
            }

            return new Polyline3d(Vertexes, VertexIfs, false, true);
        }

        /// <summary>
        /// Follows GetU's six-vertex path from USBP without the half-width shift, but ends with a
        /// return leg whose length is set by JReturn instead of a second full leg.
        /// </summary>
        public static Polyline3d GetJFlat(Point3d USBP, BoltValues BoltDets, Vector3d Xvec, Vector3d YVec, bool FlatOption)
        {
            Point3d[] Vertexes;
            VertexInfo[] VertexIfs;
            int Verts = 6;

            Vertexes = Enumerable.Repeat(new Point3d(), Verts).ToArray();
            VertexIfs = Enumerable.Repeat(new VertexInfo(), Verts).ToArray();

            if (FlatOption)
            {
                Xvec = Xvec.GetVectorInverse();
            }

            double toolPercent = 5;
            var Point = USBP;
            for (int i = 0, l = Verts - 1; i <= l; i++, toolPercent += 5)
            {
                switch (i)
                {
                    case 0:
                        {
                            Vertexes[i] = Point.GetPointInDirection(YVec, BoltDets.Projection);
                            break;
                        }

                    case 1:
                        {
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Depth() - BoltDets.Radius);
                            VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius), YVec.CrossProduct(Xvec)); ;
                            break;
                        }

                    case 2:
                        {
                            Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(YVec.GetVectorInverse(), BoltDets.Radius);
                            break;
                        }

                    case 3:
                        {
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Width_Extension - BoltDets.Radius * 2);
                            VertexIfs[i] = new VertexInfo(BoltDets.Radius, Vertexes[i].GetPointInDirection(YVec, BoltDets.Radius), YVec.CrossProduct(Xvec)); ;
                            break;
                        }

                    case 4:
                        {
                            Vertexes[i] = VertexIfs[i - 1].Center.GetPointInDirection(Xvec.GetVectorInverse(), BoltDets.Radius);
                            break;
                        }

                    case 5:
                        {
                            // V4 sits one radius above the lowest point, so rising JReturn -
                            // Radius ends the return JReturn above the bottom. With JReturn 100
                            // and Radius 20 the straight return is 80.
                            Vertexes[i] = Vertexes[i - 1].GetPointInDirection(YVec, BoltDets.JReturn - BoltDets.Radius);
                            break;
                        }
                }
            }

            return new Polyline3d(Vertexes, VertexIfs, false, true);
        }

        /// <summary>
        /// Holds the dimensions the builders read. Projection is measured up from USBP and
        /// Embedment down from it, and Depth() adds the two to give the full drop from the top
        /// vertex.
        /// </summary>
        public struct BoltValues
        {
            public double Projection;
            public double Projection2;
            public double Embedment;
            public double Width_Extension;
            public double Radius;
            public double JReturn;

            public double Depth()
            {
                return Projection + Embedment;
            }

            public double ValueMinusRad(double Distance)
            {
                return Projection + Embedment;
            }
        }
    }
}
