/*
 * Converts Revit and Advance Steel values (transforms, points, vectors, matrices, polylines,
 * parameter values, efforts, filers and modelers) into bytes in a MemoryStream, and the
 * Deserialize methods read the same layouts back from a byte array. Each reader takes an index by
 * ref and leaves it just past the bytes it consumed, so a caller can chain reads in the same order
 * the writes happened. Numbers written here go through BitConverter in host byte order, and
 * strings are UTF-16 (Encoding.Unicode) preceded by their byte count. Other helpers copy model
 * files to and from byte arrays with SHA-256 hashes, and climb driving passive construction
 * objects to find the top owner of a subelement. Through the attachment data held by
 * SteelModelManager.Instance, they also map Advance Steel objects to Revit subelements, references
 * and code-check status. The rest run code inside a Revit transaction, find or create connection
 * handler types, and pick the solid that serves as a fabrication host body.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;

using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADAccess.Graphics;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.StructuralAnalysis;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;

using Autodesk.SteelConnectionsDB.Tasks;
using Autodesk.SteelConnections.ASRvtGeomConversions;

using Transform = Autodesk.Revit.DB.Transform;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB.Utils
{
   static class SteelModelUtilities
   {
      internal static bool IsAsyncChangesPropagationEnabled;

      /// <summary>
      /// Returns true only when both lists are non-null, have the same length and match element by
      /// element. A null on either side gives false, and two empty lists give true. For example,
      /// [1,2,3] against [1,2,4] stays true through index 1 and becomes false at index 2, where the
      /// loop breaks.
      /// </summary>
      internal static bool AreHashesIdentical(IList<int> hash1, IList<int> hash2)
      {
         bool bRes = false;

         // Without this guard a null list would throw on Count; treating null as "not identical"
         // keeps the result false instead.
         if (hash1 != null && hash2 != null)
         {
            int nCount = hash1.Count;
            // A length mismatch skips the element loop, so bRes keeps its initial false.
            if (nCount == hash2.Count)
            {
               bRes = true;
               for (int i = 0; i < nCount; i++)
               {
                  if (hash1[i] != hash2[i])
                  {
                     bRes = false;
                     break;
                  }
               }
            }
         }

         return bRes;
      }

      /// <summary>
      /// Type tag written as a 4-byte int in front of each parameter value and filer item, and read
      /// back by DeserializeParamValue and DeserializeFiler. The numeric values themselves go into
      /// the bytes, so renumbering a member would make existing byte sequences decode as the wrong
      /// type.
      /// </summary>
      internal enum eDataType
      {
         kInteger = 0,
         kDouble = 1,
         kString = 2,
         kElementId = 3

      };


      /// <summary>
      /// Writes the three basis vectors and then the origin, 4 × 3 doubles = 96 bytes, in exactly
      /// the order DeserializeTrf assigns BasisX, BasisY, BasisZ and Origin.
      /// </summary>
      internal static void SaveTo(this Transform transform, MemoryStream ms)
      {
         XYZ basisX = transform.BasisX;
         XYZ basisY = transform.BasisY;
         XYZ basisZ = transform.BasisZ;
         XYZ origin = transform.Origin;

         basisX.SaveTo(ms);
         basisY.SaveTo(ms);
         basisZ.SaveTo(ms);
         origin.SaveTo(ms);
      }

      /// <summary>
      /// Writes X, Y, Z as three 8-byte doubles (24 bytes). This is the same layout used for
      /// Point3d and Vector3d, so DeserializeXYZ, DeserializePoint3d and DeserializeVector3d all
      /// read one 24-byte block.
      /// </summary>
      internal static void SaveTo(this XYZ pnt, MemoryStream ms)
      {
         ms.Write(BitConverter.GetBytes(pnt.X), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(pnt.Y), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(pnt.Z), 0, sizeof(double));
      }

      /// <summary>
      /// Uses the same 24-byte X, Y, Z layout as the XYZ overload, read back by DeserializePoint3d.
      /// </summary>
      internal static void SaveTo(this Point3d pnt, MemoryStream ms)
      {
         ms.Write(BitConverter.GetBytes(pnt.x), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(pnt.y), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(pnt.z), 0, sizeof(double));
      }

      /// <summary>
      /// Uses the same 24-byte x, y, z layout; effort force and moment vectors and arc normals are
      /// written through this overload.
      /// </summary>
      internal static void SaveTo(this Vector3d vec, MemoryStream ms)
      {
         ms.Write(BitConverter.GetBytes(vec.x), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(vec.y), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(vec.z), 0, sizeof(double));
      }

      /// <summary>
      /// Writes all 16 matrix entries as doubles (128 bytes), with the outer index running first.
      /// DeserializeMatrix3d fills newMat[i][k] in the same order, so rows come back in place.
      /// </summary>
      internal static void SaveTo(this Matrix3d mat, MemoryStream ms)
      {
         double[][] arrayDbl = mat.Values;
         for (int i = 0; i < 4; i++)
         {
            for (int j = 0; j < 4; j++)
            {
               ms.Write(BitConverter.GetBytes(arrayDbl[i][j]), 0, sizeof(double));
            }
         }
      }

      /// <summary>
      /// Layout: a 4-byte vertex count, then for each vertex its 24-byte point and a 4-byte
      /// VertexInfoType tag, followed by 56 bytes of arc data only when the tag is kArc. For
      /// example, two vertices where the second is an arc take 4 + (24 + 4) + (24 + 4 + 56) = 116
      /// bytes.
      /// </summary>
      internal static void SaveTo(this Polyline3d poly, MemoryStream ms)
      {
         int nVertex = poly.VertexCount;
         ms.Write(BitConverter.GetBytes(nVertex), 0, sizeof(int));
         for (int i = 0; i < nVertex; i++)
         {
            Point3d pnt = null;
            poly.GetVertexAt(i, out pnt);
            VertexInfo vInfo = null;
            poly.GetVertexInfoAt(i, out vInfo);
            // -1 is written as the tag when no vertex info is returned; on reading, any tag other
            // than kArc becomes VertexInfo.kNone, so this value round-trips as "no info".
            VertexInfo.VertexInfoType vInfoType = (VertexInfo.VertexInfoType)(-1);
            if (vInfo != null)
            {
               vInfoType = vInfo.Type;
            }
            if (pnt != null)
            {
               pnt.SaveTo(ms);
               ms.Write(BitConverter.GetBytes((int)vInfoType), 0, sizeof(int));
               // The extra arc block is keyed on the same kArc test that DeserializePolyline3d
               // uses; the two sides must agree or every later read would be misaligned.
               if (vInfoType == VertexInfo.VertexInfoType.kArc)
               {
                  vInfo.SaveTo(ms);
               }
            }
         }
      }

      /// <summary>
      /// Writes 56 bytes: an 8-byte radius, then the 24-byte center and the 24-byte normal,
      /// matching the read order in DeserializeVertexInfo.
      /// </summary>
      internal static void SaveTo(this VertexInfo vInfo, MemoryStream ms)
      {
         ms.Write(BitConverter.GetBytes(vInfo.Radius), 0, sizeof(double));
         vInfo.Center.SaveTo(ms);
         vInfo.Normal.SaveTo(ms);
      }

      /// <summary>
      /// Writes a 4-byte eDataType tag followed by the payload. Integers take 4 bytes, doubles 8,
      /// and ElementIds their 64-bit value in 8 bytes. Strings take a 4-byte byte count plus UTF-16
      /// bytes; for example, "Ab" becomes tag 2, count 4 and four bytes. DeserializeParamValue
      /// reverses this exactly.
      /// </summary>
      internal static void SaveTo(this Autodesk.Revit.DB.ParameterValue value, MemoryStream ms)
      {
         if (value is Autodesk.Revit.DB.IntegerParameterValue)
         {
            Autodesk.Revit.DB.IntegerParameterValue val = value as Autodesk.Revit.DB.IntegerParameterValue;
            ms.Write(BitConverter.GetBytes((int)eDataType.kInteger), 0, sizeof(int));
            ms.Write(BitConverter.GetBytes(val.Value), 0, sizeof(int));
         }
         else if (value is Autodesk.Revit.DB.DoubleParameterValue)
         {
            Autodesk.Revit.DB.DoubleParameterValue val = value as Autodesk.Revit.DB.DoubleParameterValue;
            ms.Write(BitConverter.GetBytes((int)eDataType.kDouble), 0, sizeof(int));
            ms.Write(BitConverter.GetBytes(val.Value), 0, sizeof(double));
         }
         else if (value is Autodesk.Revit.DB.ElementIdParameterValue)
         {
            Autodesk.Revit.DB.ElementIdParameterValue val = value as Autodesk.Revit.DB.ElementIdParameterValue;
            ms.Write(BitConverter.GetBytes((int)eDataType.kElementId), 0, sizeof(int));
            // Value.Value is the id's underlying number written as a long, so
            // DeserializeParamValue rebuilds it through new ElementId(Int64).
            ms.Write(BitConverter.GetBytes(val.Value.Value), 0, sizeof(long));
         }
         else if (value is Autodesk.Revit.DB.StringParameterValue)
         {
            Autodesk.Revit.DB.StringParameterValue val = value as Autodesk.Revit.DB.StringParameterValue;
            ms.Write(BitConverter.GetBytes((int)eDataType.kString), 0, sizeof(int));
            // The stored length is in bytes, not characters: UTF-16 uses two bytes per char for
            // ordinary text, which is the count GetString later needs.
            byte[] aBytes = System.Text.Encoding.Unicode.GetBytes(val.Value);
            int nCount = aBytes.Count();
            ms.Write(BitConverter.GetBytes(nCount), 0, sizeof(int));
            ms.Write(aBytes, 0, nCount);
         }
         else
         {
            // Any other ParameterValue subtype writes no bytes at all and only raises the
            // assertion.
            SCAssert.Assert(false, "SaveTo paramValue: Unexpected param value");
         }
      }

      /// <summary>
      /// Layout: the load case name as a 4-byte byte count plus UTF-16 bytes, then the F and M
      /// vectors (48 bytes), then Fx, Fy, Fz, Mx, My, Mz as six doubles (48 bytes). For example,
      /// the name "LC1" takes 6 bytes, giving 4 + 6 + 48 + 48 = 106 bytes per effort.
      /// </summary>
      internal static void SaveTo(this Effort effort, MemoryStream ms)
      {
         byte[] aBytes = System.Text.Encoding.Unicode.GetBytes(effort.LoadCaseName);
         int nCount = aBytes.Count();
         ms.Write(BitConverter.GetBytes(nCount), 0, sizeof(int));
         ms.Write(aBytes, 0, nCount);

         effort.F.SaveTo(ms);
         effort.M.SaveTo(ms);
         ms.Write(BitConverter.GetBytes(effort.Fx), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(effort.Fy), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(effort.Fz), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(effort.Mx), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(effort.My), 0, sizeof(double));
         ms.Write(BitConverter.GetBytes(effort.Mz), 0, sizeof(double));
      }

      /// <summary>
      /// Writes a 4-byte count followed by each effort back to back; DeserializeEfforts reads the
      /// count first to size its array.
      /// </summary>
      internal static void SaveTo(this Effort[] efforts, MemoryStream ms)
      {
         int count = efforts.Length;
         ms.Write(BitConverter.GetBytes(count), 0, sizeof(Int32));
         for (int i = 0; i < count; ++i)
         {
            efforts[i].SaveTo(ms);
         }
      }

      /// <summary>
      /// Layout: the filer version, then the item count, then for each item its key (byte count
      /// plus UTF-16 bytes), a 4-byte eDataType tag and the value. DeserializeFiler consumes the
      /// bytes in this order.
      /// </summary>
      internal static void SaveTo(this IFiler filer, MemoryStream ms)
      {
         int nFilerVersion = filer.ReadVersion();
         ms.Write(BitConverter.GetBytes(nFilerVersion), 0, sizeof(Int32));
         Dictionary<string, object> items = filer.GetItems();

         // A null items dictionary is written as a zero count, so the reader produces a filer with
         // the version and no items.
         int itemCount = items != null ? items.Count : 0;

         ms.Write(BitConverter.GetBytes(itemCount), 0, sizeof(Int32));

         if (itemCount > 0)
         {
            foreach (var kvp in items)
            {
               //write key
               byte[] aBytes = System.Text.Encoding.Unicode.GetBytes(kvp.Key);
               int nCount = aBytes.Count();
               ms.Write(BitConverter.GetBytes(nCount), 0, sizeof(int));
               ms.Write(aBytes, 0, nCount);

               //write value
               var type = kvp.Value.GetType();
               // Dispatches on the exact runtime type of the boxed value; only Int32, double and
               // String have a branch here.
               if (type == typeof(Int32))
               {
                  ms.Write(BitConverter.GetBytes((int)eDataType.kInteger), 0, sizeof(int));
                  ms.Write(BitConverter.GetBytes((int)kvp.Value), 0, sizeof(int));
               }
               else if (type == typeof(double))
               {
                  ms.Write(BitConverter.GetBytes((int)eDataType.kDouble), 0, sizeof(int));
                  ms.Write(BitConverter.GetBytes((double)kvp.Value), 0, sizeof(double));                 
               }
               else if (type == typeof(String))
               {
                  ms.Write(BitConverter.GetBytes((int)eDataType.kString), 0, sizeof(int));
                  byte[] bytes = System.Text.Encoding.Unicode.GetBytes((string)kvp.Value);
                  nCount = bytes.Count();
                  ms.Write(BitConverter.GetBytes(nCount), 0, sizeof(int));
                  ms.Write(bytes, 0, nCount);
               }
            }
         }
      }

      /// <summary>
      /// Writes a one-byte flag (sizeof(Boolean) is 1) that tells the reader whether RevitModeler
      /// data follows. A null body, or any modeler that is not a RevitModeler, writes only the
      /// false flag.
      /// </summary>
      internal static void SaveTo(this IModeler body, MemoryStream ms)
      {
         bool bIsRevit = body != null && body is Autodesk.SteelConnections.ASRvtModeler.RevitModeler;
         ms.Write(BitConverter.GetBytes(bIsRevit), 0, sizeof(Boolean));
         if (bIsRevit)
         {
            (body as Autodesk.SteelConnections.ASRvtModeler.RevitModeler).SaveTo(ms);
         }
      }

      /// <summary>
      /// Rebuilds a fresh Filer from the layout written by SaveTo(IFiler): it restores the version
      /// first, then the items. nIdx ends just past the last item, so the caller can go on reading
      /// later fields.
      /// </summary>
      internal static IFiler DeserializeFiler(Byte[] buff, ref int nIdx)
      {
         Autodesk.AdvanceSteel.ConstructionTypes.Filer filer = new Autodesk.AdvanceSteel.ConstructionTypes.Filer();

         //parse the version
         int version = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
         filer.WriteVersion(version);

         //parse the count of items
         int nCount = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);

         for (int i = 0; i < nCount; i++)
         {
            //parse the key
            int nKeyLength = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
            // nKeyLength is a byte count, so GetString decodes exactly that many bytes, and the
            // index moves by the same amount.
            string key = Encoding.Unicode.GetString(buff, nIdx, nKeyLength); nIdx += nKeyLength;

            //parse the value
            eDataType eType = (eDataType)BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
            // A tag outside these three branches consumes no value bytes and adds no item.
            if (eType == eDataType.kInteger)
            {
               int val = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
               filer.WriteItem(val, key);
            }
            else if (eType == eDataType.kDouble)
            {
               double val = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
               filer.WriteItem(val, key);
            }
            else if (eType == eDataType.kString)
            {
               int nStringLength = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
               string val = Encoding.Unicode.GetString(buff, nIdx, nStringLength); nIdx += nStringLength;
               filer.WriteItem(val, key);
            }
         }

         return filer;
      }

      /// <summary>
      /// Mirrors SaveTo(IModeler): a false flag returns null with nIdx only past the flag byte;
      /// otherwise a new RevitModeler reads its own data.
      /// </summary>
      internal static IModeler DeserializeModeler(Byte[] buff, ref int nIdx)
      {
         bool bIsRevitModeler = BitConverter.ToBoolean(buff, nIdx); nIdx += sizeof(Boolean);
         if (!bIsRevitModeler)
         {
            return null;
         }

         Autodesk.SteelConnections.ASRvtModeler.RevitModeler rvtModeler = new Autodesk.SteelConnections.ASRvtModeler.RevitModeler();
         // nIdx is passed by ref so the modeler's reader moves the shared cursor past whatever it
         // consumed.
         rvtModeler.ReadFrom(buff, ref nIdx);

         return rvtModeler;
      }

      /// <summary>
      /// Reads the 4-byte count and then that many efforts in sequence; a count of zero yields an
      /// empty array and consumes only the count.
      /// </summary>
      internal static Effort[] DeserializeEfforts(Byte[] buff, ref int nIdx)
      {
         int nCount = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
         Effort[] arr = new Effort[nCount];
         for (int i = 0; i < nCount; ++i)
         {
            arr[i] = DeserializeEffort(buff, ref nIdx);
         }
         return arr;
      }

      /// <summary>
      /// Reads the fields in the same order SaveTo(Effort) wrote them: the name length and name,
      /// the F and M vectors, then the six scalar components.
      /// </summary>
      internal static Effort DeserializeEffort(Byte[] buff, ref int nIdx)
      {
         Effort effort = new Effort();

         int nLength = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
         effort.LoadCaseName = Encoding.Unicode.GetString(buff, nIdx, nLength); nIdx += nLength;
         effort.F = DeserializeVector3d(buff, ref nIdx);
         effort.M = DeserializeVector3d(buff, ref nIdx);
         effort.Fx = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         effort.Fy = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         effort.Fz = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         effort.Mx = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         effort.My = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         effort.Mz = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);

         return effort;
      }

      /// <summary>
      /// Reads the eDataType tag and builds the matching Revit ParameterValue subtype. An
      /// unrecognized tag falls to the default case and returns null, having consumed only the
      /// 4-byte tag.
      /// </summary>
      internal static Autodesk.Revit.DB.ParameterValue DeserializeParamValue(Byte[] buff, ref int nIdx)
      {
         Autodesk.Revit.DB.ParameterValue rvtValue = null;

         eDataType eType = (eDataType)BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
         switch (eType)
         {
            case eDataType.kInteger:
               rvtValue = new Autodesk.Revit.DB.IntegerParameterValue();
               (rvtValue as Autodesk.Revit.DB.IntegerParameterValue).Value = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(Int32);
               break;

            case eDataType.kDouble:
               rvtValue = new Autodesk.Revit.DB.DoubleParameterValue();
               (rvtValue as Autodesk.Revit.DB.DoubleParameterValue).Value = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(Double);
               break;

            case eDataType.kElementId:
               rvtValue = new Autodesk.Revit.DB.ElementIdParameterValue();
               (rvtValue as Autodesk.Revit.DB.ElementIdParameterValue).Value = new ElementId(BitConverter.ToInt64(buff, nIdx)); nIdx += sizeof(Int64);
               break;

            case eDataType.kString:
               rvtValue = new Autodesk.Revit.DB.StringParameterValue();

               // The string payload carries its own byte length because, unlike the numeric cases,
               // its size varies.
               int nLength = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
               (rvtValue as Autodesk.Revit.DB.StringParameterValue).Value = Encoding.Unicode.GetString(buff, nIdx, nLength); nIdx += nLength;
               break;

            default:
               break;
         }

         return rvtValue;
      }

      /// <summary>
      /// Reads 24 bytes as X, Y, Z in the order SaveTo(XYZ) wrote them and builds the point from
      /// them.
      /// </summary>
      internal static XYZ DeserializeXYZ(Byte[] buff, ref int nIdx)
      {
         XYZ pnt = new XYZ();
         double dX = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         double dY = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         double dZ = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         pnt = new XYZ(dX, dY, dZ);

         return pnt;
      }

      /// <summary>
      /// Reads the same 24-byte layout as DeserializeXYZ but builds an Advance Steel Point3d.
      /// </summary>
      internal static Point3d DeserializePoint3d(Byte[] buff, ref int nIdx)
      {
         double dX = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         double dY = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         double dZ = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         Point3d pnt = new Point3d(dX, dY, dZ);

         return pnt;
      }

      /// <summary>
      /// Reads the same 24-byte layout, building a Vector3d; effort vectors and arc normals are
      /// read through here.
      /// </summary>
      internal static Vector3d DeserializeVector3d(Byte[] buff, ref int nIdx)
      {
         double dX = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         double dY = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         double dZ = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         Vector3d vec = new Vector3d(dX, dY, dZ);

         return vec;
      }

      /// <summary>
      /// Reads 16 doubles into a new 4×4 jagged array in row order and assigns it to Values all at
      /// once.
      /// </summary>
      internal static Matrix3d DeserializeMatrix3d(Byte[] buff, ref int nIdx)
      {
         Matrix3d mat = new Matrix3d();

         double[][] newMat = new double[4][];
         for (int i = 0; i < 4; ++i)
         {
            newMat[i] = new double[4];
            for (int k = 0; k < 4; k++)
            {
               newMat[i][k] = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
            }
         }

         mat.Values = newMat;

         return mat;
      }

      /// <summary>
      /// Reverses SaveTo(Polyline3d): it reads the vertex count, then each point and tag, plus arc
      /// data when the tag is kArc. Vertices are appended in stored order, and Reinitialize runs
      /// once after the loop, when every vertex is in place.
      /// </summary>
      internal static Polyline3d DeserializePolyline3d(Byte[] buff, ref int nIdx)
      {
         Polyline3d poly = new Polyline3d();

         int nVertex = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
         for (int i = 0; i < nVertex; i++)
         {
            Point3d pnt = DeserializePoint3d(buff, ref nIdx);
            VertexInfo.VertexInfoType vInfoType = (VertexInfo.VertexInfoType)BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);

            // Every tag other than kArc, including the -1 written for vertices without info, maps
            // to VertexInfo.kNone.
            VertexInfo vInfo = VertexInfo.kNone;
            if (vInfoType == VertexInfo.VertexInfoType.kArc)
            {
               vInfo = DeserializeVertexInfo(buff, ref nIdx);
            }

            poly.Append(pnt, vInfo, false);
         }
         poly.Reinitialize();

         return poly;
      }

      /// <summary>
      /// Reads the 8-byte radius, then the center and normal (24 bytes each), and builds the arc
      /// VertexInfo from them.
      /// </summary>
      internal static VertexInfo DeserializeVertexInfo(Byte[] buff, ref int nIdx)
      {
         double dRadius = BitConverter.ToDouble(buff, nIdx); nIdx += sizeof(double);
         Point3d pntCenter = DeserializePoint3d(buff, ref nIdx);
         Vector3d vecNormal = DeserializeVector3d(buff, ref nIdx);
         VertexInfo vInfo = new VertexInfo(dRadius, pntCenter, vecNormal);

         return vInfo;
      }


      /// <summary>
      /// Reads four XYZ blocks and assigns them as BasisX, BasisY, BasisZ and Origin, matching
      /// SaveTo(Transform).
      /// </summary>
      internal static Transform DeserializeTrf(Byte[] buff, ref int nIdx)
      {
         Transform rvtTrf = new Transform();
         rvtTrf.BasisX = DeserializeXYZ(buff, ref nIdx);
         rvtTrf.BasisY = DeserializeXYZ(buff, ref nIdx);
         rvtTrf.BasisZ = DeserializeXYZ(buff, ref nIdx);
         rvtTrf.Origin = DeserializeXYZ(buff, ref nIdx);

         return rvtTrf;
      }

      /// <summary>
      /// Returns o as T, or null when o is null or not a T; T is limited to reference types so null
      /// is a valid result.
      /// </summary>
      internal static T To<T>(this object o) where T : class
      {
         if (o == null || !(o is T)) return null;
         return o as T;
      }

      /// <summary>
      /// Collects the attributes of type T declared directly on the method; inherit is false, so
      /// attributes on overridden base methods are not included. A null info yields an empty list
      /// rather than null.
      /// </summary>
      internal static IList<T> GetAttributeOf<T>(this System.Reflection.MethodInfo info) where T : System.Attribute
      {
         if (info == null) return new List<T>();
         var list = new List<T>();
         var attributes = info.GetCustomAttributes(typeof(T), false);
         foreach (var attribute in attributes)
         {
            var expected = To<T>(attribute);
            if (expected != null) list.Add(expected);
         }

         return list;
      }

      /// <summary>
      /// Recreates the adp file from serialized byte sequence
      /// </summary>
      /// <param name="buff">The byte sequence</param>
      /// <param name="strFullPath">The destination of the file to be restored</param>
      /// <returns></returns>
      internal static bool RestoreModelFromData(Byte[] buff, string strFullPath)
      {
         // Writes the byte array to strFullPath and returns true once the stream is closed; a null
         // buffer or any exception during the write gives false plus an assertion.
         var bRes = false;
         if (buff != null)
         {
            try
            {
               // FileMode.Create replaces an existing file at that path or makes a new one.
               var fs = new FileStream(strFullPath, FileMode.Create, FileAccess.Write);
               var bw = new BinaryWriter(fs);
               fs.Write(buff, 0, buff.Length);
               fs.Flush();
               fs.Close();
               bw.Close();
               bRes = true;
            }
            catch (Exception e)
            {
               // Any exception from opening or writing lands here, so a failed write is reported
               // through the return value rather than thrown.
               bRes = false;
               SCAssert.Assert(false, "Failed to restore attachment", e);
            }
         }
         else
         {
            SCAssert.Assert(false, "Failed to restore attachment");
         }
         return bRes;
      }

      /// <summary>
      /// Recreate data for the attached .adp file - as byte sequence
      /// </summary>
      /// <param name="strFullFilePath">The file to be serialized</param>
      /// <param name="buff">The content of the file</param>
      /// <param name="dataHash">The computed data hash</param>
      /// <returns>Query result</returns>
      internal static bool GetModelDataFromFile(string strFullFilePath, out Byte[] buff, out string dataHash)
      {
         // Reads the whole file into buff and sets dataHash to the lowercase hex SHA-256 of the
         // bytes (64 characters). It returns true only when both steps finish. A null, empty or
         // whitespace path, or any exception, leaves the result false.
         var bRes = false;
         buff = null;
         dataHash = String.Empty;
         if (!String.IsNullOrWhiteSpace(strFullFilePath))
         {
            try
            {
               var fs = new FileStream(strFullFilePath, FileMode.Open, FileAccess.Read);
               BinaryReader br = new BinaryReader(fs);
               // The number of bytes requested equals the file length reported by FileInfo, so
               // ReadBytes takes the whole file in one call.
               long numBytes = new FileInfo(strFullFilePath).Length;
               buff = br.ReadBytes((int)numBytes);
               fs.Close();
               br.Close();

               if (buff != null)
               {
                  using (SHA256 hashFunc = SHA256.Create())
                  {
                     var hashRes = hashFunc.ComputeHash(buff);
                     // Convert.ToHexString yields uppercase; lowering it gives the same form
                     // GetLocalFileHash returns, so the two hashes can be compared as plain
                     // strings.
                     dataHash = Convert.ToHexString(hashRes).ToLowerInvariant();
                     SCAssert.Assert(!String.IsNullOrEmpty(dataHash), $"Invalid hash for file content {strFullFilePath}.");
                     bRes = true;
                  }
               }
               else
               {
                  SCAssert.Assert(false, $"Empty content in file {strFullFilePath}.");
               }
            }
            catch (Exception e)
            {
               SCAssert.Assert(false, "Failed to read binary data from the file", e);
            }
         }
         else
         {
            SCAssert.Assert(false, "Invalid input file path");
         }
         return bRes;
      }

      /// <summary>
      /// Returns the lowercase hex SHA-256 of the file, streaming it from disk instead of loading
      /// it into memory. A null or empty path, or any failure to open or read it, yields an empty
      /// string and an assertion.
      /// </summary>
      internal static string GetLocalFileHash(string strFileFullPath)
      {
         string strRes = String.Empty;
         byte[] hashRes = null;
         if (!String.IsNullOrEmpty(strFileFullPath))
         {            
            try
            {
               using (SHA256 hashFunc = SHA256.Create())
               {
                  using (FileStream fs = File.OpenRead(strFileFullPath))
                  {
                     hashRes = hashFunc.ComputeHash(fs);
                     strRes = Convert.ToHexString(hashRes).ToLowerInvariant();
                  }
               }
            }
            catch (Exception e)
            {
               string strMessage = $"Cannot compute hash for input file {strFileFullPath}";
               SCAssert.Assert(false, strMessage, e);
            }
         }
         else
         {
            SCAssert.Assert(false, "Invalid input file path");
         }
         return strRes;
      }

      /// <summary>
      /// Searches passive driver for input file object
      /// </summary>
      /// <param name="fo">Input filer object - has to be an construction element</param>
      /// <returns>Found passive driver</returns>
      internal static FilerObject GetIndependentDriver(FilerObject fo)
      {
         // Climbs driving passive construction objects and returns the deepest one that has no
         // driver of its own, or null when fo has no driver. For a FeatureObject driven by a
         // connection construction object, it follows the connection's first means; for a
         // FeatureObject driven by an AutoConstructionObject, it follows that object. Other
         // construction elements follow their driving passive object. For example, a feature
         // driven by a connection whose part 0 is a beam with no driver returns that beam.
         FilerObject passiveDriver = null;
         if (null != fo)
         {
            var asFeatureObject = fo as FeatureObject;
            if (null != asFeatureObject)
            {
               PassiveConstructionObject drivingObj = asFeatureObject.DrivingPassiveConstructionObject;
               var autoConnDriver = drivingObj as ConnectionConstructionObject;
               // The connection construction object case is tested before the
               // AutoConstructionObject case, so a driver matching the first test never reaches
               // the second.
               if (null != autoConnDriver)
               {
                  var connection = autoConnDriver.GetConnection();
                  if (null != connection)
                  {
                     //data like this means: 1 column part level 0, 2 column part, level 0, weld
                     //we take the first column part - if this one is independent - this is a connection
                     Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement drvMainPart = connection.getMeans(0);
                     if (null != drvMainPart)
                     {
                        passiveDriver = GetIndependentDriver(drvMainPart);
                        // A null from the recursive call means the part has no driver of its own,
                        // so the part itself is the independent driver.
                        if (null == passiveDriver)
                        {
                           passiveDriver = drvMainPart;
                        }
                     }
                  }
               }
               else if (drivingObj is AutoConstructionObject)
               {
                  passiveDriver = GetIndependentDriver(drivingObj);

                  if (null == passiveDriver)
                  {
                     passiveDriver = drivingObj;
                  }
               }
            }
            else
            {
               // Objects that are not features only count when they are construction elements with
               // a driving passive object; anything else returns null.
               var element = fo as Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement;
               if (element != null && element.HasDrivingPassiveConstructionObject)
               {
                  var drivingObj = element.DrivingPassiveConstructionObject;
                  if (null != drivingObj)
                  {
                     passiveDriver = GetIndependentDriver(drivingObj);
                     if (null == passiveDriver)
                     {
                        passiveDriver = drivingObj;
                     }                    
                  }
               }
            }
         }
         return passiveDriver;
      }

      /// <summary>
      /// Check if input object is a subelement. If this is the case return the top super owner (that has no driver)
      /// </summary>
      /// <param name="fo">Input filer object</param>
      /// <param name="foOwner">The top owner of the input filer object - returned as output parameter</param>
      internal static void GetSubelementOwner(FilerObject fo, ref FilerObject foOwner)
      {
         // Sets foOwner to the topmost owner reached by repeated steps and leaves it untouched
         // when fo has no owner. A UserAutoConstructionObject steps to its driving passive object
         // directly. Other construction elements step to GetIndependentDriver's result, or to the
         // driving object when that is null. Each step overwrites foOwner and recurses from the
         // new owner, stopping when no further owner is found.
         FilerObject owningRule = null;

         if (null != fo)
         {
            //check registration information
            var autoObj = fo as UserAutoConstructionObject;
            // The is test also rejects a null from the as cast, so non-registered objects fall
            // through to the ConstructionElement branch.
            if (autoObj is UserAutoConstructionObject)
            {
               var driverObj = autoObj;
               if (driverObj.HasDrivingPassiveConstructionObject)
               {
                  owningRule = driverObj.DrivingPassiveConstructionObject;
               }
            }
            else if (fo is ConstructionElement)
            {
               var element = fo as ConstructionElement;
               if (element.HasDrivingPassiveConstructionObject)
               {
                  var drivingObj = element.DrivingPassiveConstructionObject;
                  if (null != drivingObj)
                  {
                     owningRule = GetIndependentDriver(drivingObj);

                     if (null == owningRule)
                     {
                        owningRule = drivingObj;
                     }
                  }
               }
            }
         }

         // The recursion ends when a step finds no owning rule, so the last owner written to
         // foOwner is the top one.
         if (owningRule != null)
         {
            foOwner = owningRule;
            GetSubelementOwner(owningRule, ref foOwner);
         }
      }


      // for a givne subelement from an AS document returns the parent from the Revit document
      internal static ElementId GetParentForSubelement(Document doc, Guid subelementUid)
      {
         // Opens the Advance Steel object for the guid and returns its parent's Revit id. The
         // result is InvalidElementId when the object cannot be opened or is not a subelement, and
         // null when the document has no attachments.
         FilerObject fo = SteelModelManager.Instance.GetASObject(doc, subelementUid);
         if (fo == null)
         {
            SCAssert.Assert(false, "Can't open AS object");
            return ElementId.InvalidElementId;
         }

         Guid parentUid;
         if (!IsSubelement(fo, out parentUid))
         {
            return ElementId.InvalidElementId;
         }

         var attDoc = SteelModelManager.Instance.GetAttachments(doc);
         if (attDoc != null)
         {
            // parentUid is the Advance Steel guid of the top owner; the Revit link translates it
            // into the Revit element id.
            return attDoc.RevitLink.GetRevitId(parentUid);
         }

         return null;
      }

      /// <summary>
      /// Checks if an AS element is a child of any element
      /// </summary>
      /// <param name="fo"></param>
      /// <returns></returns>
      internal static bool IsSubelement(FilerObject fo, out Guid parentUid)
      {
         // Returns true with parentUid set when fo is a subelement, and false with Guid.Empty
         // otherwise. A FeatureObject whose driving passive object is not an
         // AutoConstructionObject always counts as a subelement. Any other object counts only when
         // GetSubelementOwner finds an owner for it.
         var bRes = false;
         parentUid = Guid.Empty;

         if (null != fo)
         {
            //determine if element is a subelement

            //Subelements: 
            // - registered (userAuto)
            // - With a driving passive object with no driver of its own (Feature Object) 

            AutoConstructionObject featObjDriver = null;

            // check if this is a subelement
            var feature = fo as FeatureObject;
            if (feature != null)
            {
               featObjDriver = feature.DrivingPassiveConstructionObject as AutoConstructionObject;
            }

            // In this branch the parent is the top super owner of the feature's owner, or the
            // owner itself when it has none above it.
            if (null != feature && null == featObjDriver)
            {
               var owner = feature.GetOwner();//drivign passive
               FilerObject foTopSuperOwner = null;
               GetSubelementOwner(owner, ref foTopSuperOwner);
               if (null != foTopSuperOwner)
               {
                  parentUid = foTopSuperOwner.GetUniqueId();
               }
               else
               {
                  parentUid = owner.GetUniqueId();
               }

               bRes = true;
            }
            else
            {
               //verify if the object has an owner
               FilerObject foTopSuperOwner = null;
               // For non-feature objects, and for features driven by an AutoConstructionObject,
               // the object itself is the starting point of the owner walk.
               GetSubelementOwner(fo, ref foTopSuperOwner);

               if (null != foTopSuperOwner)
               {
                  //if yes - get owner uid
                  parentUid = foTopSuperOwner.GetUniqueId();
                  bRes = true;
               }
            }
         }

         return bRes;
      }


      /// <summary>
      /// Retrieves the revit sub element for the given steel object
      /// </summary>
      /// <param name="doc">The document containing the element</param>
      /// <param name="strHandle">The Steel element handle</param>
      /// <returns>The sub element</returns>
      internal static Subelement GetRvtSubelementFromASObjHandle(Document doc, String strHandle)
      {
         // Turns the Advance Steel handle into its external guid through the Revit link and
         // resolves it with GetRvtSubelementFromASGuid. The result is null when the document has
         // no attachments or link.
         Subelement rvtSubelem = null;
         var att = SteelModelManager.Instance.GetAttachments(doc);
         if (att != null)
         {
            var rel = att.RevitLink;
            if (rel != null)
            {
               Guid guid = rel.GetExtUniqueId(strHandle);
               rvtSubelem = GetRvtSubelementFromASGuid(doc, guid);
            }
         }
         return rvtSubelem;
      }



      /// <summary>
      /// Retrieves the revit sub element for the given guid
      /// </summary>
      /// <param name="doc">The document containing the element</param>
      /// <param name="elemUid">Unique Identifier</param>
      /// <returns>The sub element</returns>
      internal static Subelement GetRvtSubelementFromASGuid(Document doc, Guid elemUid)
      {
         // Returns the Revit subelement for an Advance Steel guid, or null when there is none. It
         // looks up the guid's main element in the stored subelement info; if that main element is
         // the guid itself, the object is a main element and no subelement is returned. Otherwise
         // it needs both a valid Revit id for the parent and a stored subelement index other than
         // -1.
         Subelement rvtSubelem = null;
         var att = SteelModelManager.Instance.GetAttachments(doc);
         if (att != null)
         {
            var rel = att.RevitLink;
            if (rel != null)
            {
               try
               {
                  Guid parentGuid = att.SubelementsInfo.GetMainElement(elemUid);//from db
                  {
                     if (parentGuid != elemUid)
                     {

                        //we areNOT looking for a main element
                        var parentRvtId = rel.GetRevitId(parentGuid);
                        if (parentRvtId != ElementId.InvalidElementId)
                        {
                           int nSubElemRvtId = att.SubelementsInfo.GetRvtSubelementId(elemUid);
                           if (nSubElemRvtId != -1)
                           {
                              // The subelement is addressed by the parent's Revit id plus the
                              // numeric subelement id kept in the attachment's subelement info.
                              rvtSubelem = doc.GetSubelement(parentRvtId, nSubElemRvtId);
                           }
                        }
                     }
                  }
               }
               catch (Exception ex)
               {
                  // Any exception from the lookups is asserted and swallowed, so callers only see
                  // a null result.
                  SCAssert.Assert(false, "Failed to get subelement: ", ex);
               }
            }
         }
         return rvtSubelem;
      }

      /// <summary>
      /// Retrieves the Code check status for the given structural connection
      /// </summary>
      /// <param name="doc">The document representing structural connection</param>
      /// <param name="connectionId">The id of the connection element</param>
      /// <returns>The ID representing the status</returns>
      internal static int GetASCodeCheckStatus(Document doc, ElementId connectionId)
      {
         // Returns the status as its int value. Invalid inputs and missing elements give None, as
         // does any check status other than kError (which maps to Error) or kCheckAccepted (which
         // maps to Passed).
         if (doc == null || connectionId == ElementId.InvalidElementId)
         {
            return (int)StructuralConnectionCodeCheckingStatus.None;
         }

         Element rvtConn = doc.GetElement(connectionId);
         if (rvtConn == null)
         {
            return (int)StructuralConnectionCodeCheckingStatus.None;
         }

         StructuralConnectionCodeCheckingStatus ccStatus = StructuralConnectionCodeCheckingStatus.None;

         //retrieve steel document
         var att = SteelModelManager.Instance.GetAttachments(doc);
         if (att != null)
         {
            RvtExtLink rel = att.RevitLink;
            // The Advance Steel object is opened inside a read-only fabrication transaction scoped
            // by using, so the transaction is disposed as soon as the status has been read.
            using (var trans = new FabricationReadOnlyTransaction(doc))
            {
               // The Revit connection id maps to an Advance Steel handle through the link, and the
               // handle opens the filer object.
               var fo = FilerObject.GetFilerObjectByHandle(rel.GetExtHandle(connectionId));
               if (null != fo)
               {
                  var udr = fo as UserAutoConstructionObject;
                  if (null != udr)
                  {
                     if (udr.CheckStatus == UserAutoConstructionObject.NodeStatus.kError)
                     {
                        ccStatus = StructuralConnectionCodeCheckingStatus.Error;
                     }
                     else if (udr.CheckStatus == UserAutoConstructionObject.NodeStatus.kCheckAccepted)
                     {
                        ccStatus = StructuralConnectionCodeCheckingStatus.Passed;
                     }
                  }
               }
            }
         }

         return (int)ccStatus;
      }

      internal static void ForceGraphicsRegen(Document doc, RvtExtLink rel, HashSet<string> elems)
      {
         // For each Advance Steel handle, the matching Revit element is marked with a graphics
         // change so its display is rebuilt. Handles with no Revit id are skipped, and elements
         // without steel properties only raise an assertion.
         foreach (string strHandle in elems)
         {
            ElementId eId = rel.GetRevitId(strHandle);
            if (ElementId.InvalidElementId != eId)
            {
               Element elem = doc.GetElement(eId);
               SteelElementProperties sel = SteelElementProperties.GetSteelElementProperties(elem);
               if (sel != null)
               {
                  sel.SetChanged(SteelElementRegenChangeType.kGraphics);
               }
               else
               {
                  SCAssert.Assert(false, "AS associated object without cell?");
               }
            }
         }
      }

      /// <summary>
      /// Returns the last active view, which is a 3d view from the Revit Document
      /// </summary>
      /// <param name="doc">The current Revit document</param>
      /// <returns></returns>
      internal static View Get3dView(Document doc)
      {
         // Returns the active view when it is a usable 3D view, because it is inserted at the
         // front of the list. Otherwise it returns the first view in collector order that is 3D,
         // valid, printable and not a template, or null when none qualifies.
         View view = null;

         //display 3d view
         var collector = new FilteredElementCollector(doc);
         var finderView = new ElementClassFilter(typeof(View));
         collector.WherePasses(finderView);

         var allViews = collector.ToElements() as System.Collections.Generic.List<Element>;
         allViews.Insert(0, doc.ActiveView);

         foreach (var v in allViews)
         {
            var vw = v as View;
            if (vw != null && vw.ViewType == ViewType.ThreeD && vw.IsValidObject && vw.CanBePrinted && vw.IsTemplate == false)
            {
               view = vw;
               break;
            }
         }

         return view;
      }

      internal static bool IsAnyTaskInProgress(Document document, bool bCheckChangeRequests = false) 
      {
         // Reports true when the attachment has queued tasks. With bCheckChangeRequests set, it
         // also returns true when Revit change requests are queued or the undo info holds pending
         // tasks. A null document, or one without attachments, gives false.
         bool bRes = false;
         if (document == null)
         {
            return bRes;
         }

         var attDoc = SteelModelManager.Instance.GetAttachments(document);
         if (attDoc != null)
         {
            var tasks = attDoc.Tasks;
            if (tasks != null)
            {
               bRes = tasks.Any();
            }
            // The extra checks only run when no task is queued and the caller asked for them, so
            // the cheaper Tasks test decides most calls.
            if ((bRes == false) && bCheckChangeRequests)
            {
               bRes = attDoc.RevitChanges.Any();
               if (!bRes)
               {
                  var undoInfo = attDoc.GetUndoInfo();
                  if (undoInfo != null)
                  { 
                     var filer = undoInfo.GetPendingTasks();
                     if (filer.Any())
                     {
                        bRes = true;
                     }
                  }
               }
            }
         }
         return bRes;
      }

      internal static T StartAndCommit<T>(Document doc, string name, Func<T> function, IFailuresPreprocessor preprocessor = null)
      {
         // Runs function and returns its result, or default(T) when it did not run or an exception
         // occurred before it returned. If the caller already has a transaction open (the document
         // is modifiable), function runs inside it and nothing is committed here. A read-only
         // document never runs function.
         var tReturn = default(T);
         Transaction transaction = null;
         try
         {
            // A transaction is only opened when none is active and the document can be changed; it
            // is the only one this method commits or rolls back.
            if ((doc.IsModifiable == false) && (doc.IsReadOnly == false))
            {
               transaction = new Transaction(doc, name);
               transaction.Start();
            }
            if (doc.IsModifiable && (doc.IsReadOnly == false))
            {
               tReturn = function();
            }
            if (transaction != null)
            {
               // The preprocessor is attached only to a transaction opened here, just before
               // Commit; a caller's own transaction keeps its existing failure handling.
               if (preprocessor != null)
               {
                  var options = transaction.GetFailureHandlingOptions(); //FailureHandlingOptions
                  options.SetFailuresPreprocessor(preprocessor);
                  transaction.SetFailureHandlingOptions(options);
               }
               transaction.Commit();
            }
         }
         catch (Exception ex)
         {
            // The rollback runs only for a transaction that actually started, which also covers a
            // Commit that threw; the exception itself is reported by assertion, not rethrown.
            if (transaction != null && transaction.HasStarted())
            {
               transaction.RollBack();
               transaction.Dispose();
            }
            SCAssert.Assert(false, ex);
         }
         return tReturn;
      }

      internal static StructuralConnectionHandlerType LoadConnType(Document doc, string ruleRunName)
      {
         // Looks up the palette data for ruleRunName and returns the document's connection handler
         // type whose ConnectionGuid equals the palette TypeId. When none exists, it creates one
         // from the palette description, TypeId, category and input points. It returns null when
         // the palette has no data for the name.
         StructuralConnectionHandlerType fsType = null;

         var paletteTypeInfo = ConnectionTypesContainer.Instance.GetStructuralConnectionData(ruleRunName);
         if (paletteTypeInfo != null)
         {
            List<StructuralConnectionHandlerType> types = new List<StructuralConnectionHandlerType>();

            var collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(StructuralConnectionHandlerType));
            // The type list stays empty when the collector finds nothing, which sends the lookup
            // below straight to creating a new type.
            if (collector.Count() > 0)
            {
               types = collector.Cast<StructuralConnectionHandlerType>().ToList();
            }

            fsType = types
               .Where(x => x.ConnectionGuid.Equals(paletteTypeInfo.TypeId))
               .FirstOrDefault();

            if (fsType == null)
            {
               List<ConnectionInputPointInfo> inputPoints = new List<ConnectionInputPointInfo>();

               // Each palette input point becomes a ConnectionInputPointInfo built from its
               // selection text, input member index and restriction type, in palette order.
               foreach (var ip in paletteTypeInfo.InputPointsInfo)
               {
                  inputPoints.Add(new ConnectionInputPointInfo(
                     ip.PointSelectionText, ip.InputPointRestriction.InputMemberIndex, ip.InputPointRestriction.RestrictionType));
               }

               fsType = StructuralConnectionHandlerType.Create(doc, paletteTypeInfo.Description, paletteTypeInfo.TypeId,
                  paletteTypeInfo.Description, new ElementId(paletteTypeInfo.GetRvtCategory()), inputPoints);
            }
         }

         return fsType;
      }

      /// <summary>
      /// Extracts the values of the code check parameters and asigns these values to the element type (global)
      /// </summary>
      /// <param name="doc">Current document</param>
      /// <param name="connRvt">The structural connection - either new of existing one</param>
      internal static void SaveParametersToType(Document doc, StructuralConnectionHandler connRvt)
      {
         // Copies the connection's detailed parameters onto its element type, whose parameters are
         // shared by every instance of that type. It returns early when the document has no steel
         // attachments.
         var steelDoc = SteelModelManager.Instance.GetAttachments(doc);
         if (steelDoc == null)
         {
            return;
         }

         //Set the element type parameters - the type parameters are global across entire document
         nint buff;
         // The callback fills an unmanaged buffer and returns the item count; with a count of zero
         // or less, nothing is applied and no buffer is freed here.
         var count = SteelModelManager.Instance.ExtModelCallback.GetDetailedParametersBuffer(doc, connRvt.Id, out buff);
         if (count > 0)
         {
            var rvtConnType = doc.GetElement(connRvt.GetTypeId()) as StructuralConnectionHandlerType;
            if (rvtConnType != null)
            {
               rvtConnType.SetDetailedParameters(buff, count, false);
            }
            // The buffer is freed whether or not the type was found, once SetDetailedParameters
            // has used it.
            MarshalBufferManager.Free(buff);
         }
      }



      /// <summary>
      /// Opens each object id and adds the Revit Reference built from its unique id to the caller's
      /// set; ids that fail to open are skipped.
      /// </summary>
      static void GetReferencesHashSet(Document doc, IEnumerable<ObjectId> objectIds, HashSet<Reference> references)
      {
         foreach (var objId in objectIds)
         {
            var connectedElem = DatabaseManager.Open(objId);
            if (connectedElem != null)
            {
               var refConnectedElement = SteelElementProperties.GetReference(doc, connectedElem.GetUniqueId());
               references.Add(refConnectedElement);
            }
         }
      }

      /// <summary>
      /// Goes one hop further than GetReferencesHashSet: for each connected object that is a
      /// MainAlias, it adds references for the objects connected to that alias. Other connected
      /// objects are ignored.
      /// </summary>
      static void GetReferencesHashSetFromMainAliases(Document doc, IEnumerable<ObjectId> connectedObjs, HashSet<Reference> referencesHashSet)
      {
         foreach (var objectId in connectedObjs)
         {
            var connectedElement = DatabaseManager.Open(objectId);
            if (null != connectedElement)
            {
               var connectedAliasMain = connectedElement as MainAlias;
               if (null != connectedAliasMain)
               {
                  IEnumerable<ObjectId> connectedObjectIds;
                  connectedAliasMain.GetConnectedObjects(out connectedObjectIds);

                  GetReferencesHashSet(doc, connectedObjectIds, referencesHashSet);
               }
            }
         }
      }

      /// <summary>
      /// Sets the references from the same assembly linked to this reference via connection RHS position of the elements
      /// </summary>
      /// <param name="doc">The current Revit document</param>
      /// <param name="reference">The reference - as hold in revit </param>
      /// <param name="referencesHashSet">The hash set of reference of the related members forming a connection assembly with the given reference</param>
      public static void GetSteelAssemblyForReference(Document doc, Reference reference, HashSet<Reference> referencesHashSet)
      {
         //Retrieve filer object from current reference
         var asFilerObject = GetFilerObjectFromReference(doc, reference);

         //directly connected object ids
         var activeConstructElement = asFilerObject as Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement;
         // Main parts add the references of the objects connected to them directly. Connection
         // welds and bolts reach the assembly through the main parts they join. Any object that is
         // not an active construction element, or is a Connection, is handled as a possible
         // driving rule in the else branch.
         if (activeConstructElement != null && !(asFilerObject is Connection))
         {
            var alias = activeConstructElement as MainAlias;
            if (null != alias)
            {
               IEnumerable<ObjectId> connectedObjectIds;
               alias.GetConnectedObjects(out connectedObjectIds);

               GetReferencesHashSet(doc, connectedObjectIds, referencesHashSet);
            }
            else
            {
               var weldPattern = activeConstructElement as WeldPattern;
               if (null != weldPattern)
               {
                  // Welds whose assembly location is anything other than kConnection add nothing
                  // to the set.
                  if (weldPattern.AssemblyLocation != Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement.eAssemblyLocation.kConnection)
                  {
                     return;
                  }
                  IEnumerable<ObjectId> connectedObjectIds;
                  weldPattern.GetConnectedObjects(out connectedObjectIds);
                  GetReferencesHashSetFromMainAliases(doc, connectedObjectIds, referencesHashSet);
                  return;
               }

               var boltPattern = activeConstructElement as BoltPattern;
               if (null != boltPattern)
               {
                  IEnumerable<ObjectId> connectedObjectIds;
                  boltPattern.GetConnectedObjects(out connectedObjectIds);
                  GetReferencesHashSetFromMainAliases(doc, connectedObjectIds, referencesHashSet);
                  return;
               }
            }
         }
         else
         {
            //check if this object has a driving connections
            UserAutoConstructionObject connectionConstructionObject = asFilerObject as UserAutoConstructionObject;
            // A rule object adds the references of objects connected to its main-part drivers;
            // other objects leave the set unchanged.
            if (connectionConstructionObject != null)
            {
               GetReferencesHashSetFromMainAliases(doc, connectionConstructionObject.Drivers, referencesHashSet);
            }
         }
      }

      /// <summary>
      /// Retrieves the steel assembly to backing element mapping
      /// </summary>
      /// <param name="doc">The Revit document</param>
      /// <param name="reference">The backing element</param>
      /// <returns>Searh result</returns>
      public static Tuple<Reference, HashSet<Reference>> GetSteelAssemblyAndMainElementForReference(Document doc, Reference reference)
      {
         // Collects the assembly for the reference, then picks as main element the main part
         // (excluding Connection objects) with the largest Volume. A strict greater-than keeps the
         // first of equal maxima: volumes 0.5, 2.0, 2.0 pick the first 2.0. If no part has a
         // volume above 0, the main reference is null.
         var referencesHashSet = new HashSet<Reference>();
         Reference rvtReferenceForConnectedObject = null;

         GetSteelAssemblyForReference(doc, reference, referencesHashSet);

         double dMaxVolume = 0;
         foreach (var item in referencesHashSet)
         {
            var asFilerObject = GetFilerObjectFromReference(doc, item);

            // Get fabrication part from filer object
            if (asFilerObject is MainAlias && !(asFilerObject is Connection))
            {
               var alias = asFilerObject as MainAlias;
               if (alias.Volume > dMaxVolume)
               {
                  rvtReferenceForConnectedObject = item;
                  dMaxVolume = alias.Volume;
               }
            }
         }

         return new Tuple<Reference, HashSet<Reference>>(rvtReferenceForConnectedObject, referencesHashSet);
      }
      /// <summary>
      /// Returns true when the Element has multiple Fabrication Host solids. If so, there are elements in the family, marked as
      /// "Non-Steel", intended to be used as a analytical element (e.g. for the weld).
      /// </summary>
      internal static bool HasMultipleFabricationHostSolids(Element rvtElem)
      {
         // Returns true only for steel family instances whose geometry yields more than one solid
         // with faces and positive volume; null elements and non-steel instances give false.
         if (rvtElem == null)
         {
            return false;
         }

         var famInst = rvtElem as FamilyInstance;
         if (famInst == null || famInst.StructuralMaterialType != StructuralMaterialType.Steel)
         {
            return false;
         }

         // Fine detail keeps the small solids in the extracted geometry, references are not needed
         // for counting, and hidden objects are left out.
         Options opts = new Options()
         {
            ComputeReferences = false,
            DetailLevel = ViewDetailLevel.Fine, // We want to keep Revit tolerance while computing little solids
            IncludeNonVisibleObjects = false
         };
         GeometryElement geometryElem = rvtElem.get_Geometry(opts);
         IEnumerable<Solid> solidsEnumerable = GetSolidsFromGeometryElem(geometryElem);

         if (solidsEnumerable == null)
         {
            return false;
         }
         // Solids inside nested geometry instances are included in the count, because
         // GetSolidsFromGeometryElem recurses into them.
         return solidsEnumerable.Count() > 1;
      }

      /// <summary>
      /// Returns Solids geometry specific for sending Fabrication Host, skipping Solids that are meant to represent
      /// analytical elements (e.g. weld for troubleshooting connection properties) that for Family with multiple profiles
      /// are extracted as separated Solids.
      /// </summary>
      internal static Solid SelectSolidForFabricationHostBody(Document doc, Element rvtElem, IEnumerable<Solid> solids)
      {
         // Returns null for null or empty input and the only solid when there is exactly one. For
         // a steel family instance with several solids, it returns the first whose material's
         // structural asset class is Metal; if there is none, or the element is not a steel
         // instance, it returns the first solid.
         if (solids == null)
         {
            return null;
         }

         // Reuses the sequence when it is already a read-only list, so it is enumerated once
         // rather than per Count and index.
         IReadOnlyList<Solid> solidList = solids as IReadOnlyList<Solid> ?? solids.ToList<Solid>();
         if (solidList.Count == 0)
         {
            return null;
         }
         if (solidList.Count == 1)
         {
            return solidList[0];
         }

         var famInst = rvtElem as FamilyInstance;
         if (famInst != null && famInst.StructuralMaterialType == StructuralMaterialType.Steel)
         {
            foreach (var item in solidList)
            {
               StructuralAssetClass? assetClass = GetStructuralAssetClassForSolid(doc, famInst, item);
               if (assetClass.GetValueOrDefault() == StructuralAssetClass.Metal)
               {
                  return item;
               }
            }
         }

         // Best guess for older families: take the first solid
         return solidList[0];
      }

      /// <summary>
      /// Returns Material for Solid from FamilyInstance (for never we time take only material assigned as 'Structural Material'),
      /// where Solid is piece of Family geometry.
      /// </summary>
      private static Material GetMaterialForSolid(Document doc, FamilyInstance famInst, Solid solid)
      {
         // Finds the material assigned to the solid's geometry tag on the family instance; any
         // null argument, an invalid material id or a non-Material element gives null.
         if (doc == null || famInst == null || solid == null)
         {
            return null;
         }

         ElementId id = famInst.GetMaterialIdForGeometryTag(solid.Id);
         if (id == ElementId.InvalidElementId)
         {
            return null;
         }

         return doc.GetElement(id) as Material;
      }

      /// <summary>
      /// Returns Revit StructuralAssetClass for Solid from FamilyInstance, where Solid is piece of Family geometry.
      /// </summary>
      private static StructuralAssetClass? GetStructuralAssetClassForSolid(Document doc, FamilyInstance famInst, Solid solid)
      {
         // Follows solid, material, structural asset property set and structural asset in turn; a
         // missing link at any step returns null, so callers can treat "unknown" separately from a
         // real class.
         if (doc == null || famInst == null || solid == null)
         {
            return null;
         }

         Material mat = GetMaterialForSolid(doc, famInst, solid);
         if (mat == null || mat.StructuralAssetId == ElementId.InvalidElementId)
         {
            return null;
         }

         PropertySetElement assetPropSetElem = doc.GetElement(mat.StructuralAssetId) as PropertySetElement;
         if (assetPropSetElem == null)
         {
            return null;
         }
         StructuralAsset structuralAsset = assetPropSetElem.GetStructuralAsset();
         if (structuralAsset == null)
         {
            return null;
         }

         return structuralAsset.StructuralAssetClass;
      }

      internal static IEnumerable<Solid> GetSolidsFromGeometryElem(GeometryElement geometryElem)
      {
         // Gathers solids that have faces and positive volume, and recurses into each
         // GeometryInstance. For a null geometry element it returns an empty list, never null.
         List<Solid> solidList = new List<Solid>();
         if (geometryElem == null)
         {
            return solidList;
         }

         IEnumerable<Solid> solids = geometryElem.OfType<Solid>();
         if (solids != null)
         {
            foreach (Solid solid in solids)
            {
               if (solid.Faces.IsEmpty == false && solid.Volume > 0)
               {
                  solidList.Add(solid);
               }
            }
         }

         IEnumerable<GeometryInstance> instances = geometryElem.OfType<GeometryInstance>();
         if (instances == null)
         {
            return solidList;
         }
         foreach (GeometryInstance instance in instances)
         {
            // GetInstanceGeometry returns the instance's geometry placed in the model, so nested
            // solids join the list in the same coordinates as top-level ones.
            solidList.AddRange(GetSolidsFromGeometryElem(instance.GetInstanceGeometry()));
         }

         return solidList;
      }

      internal static FilerObject GetFilerObjectFromReference(Document doc, Reference reference)
      {
         // Resolves the Revit reference to its fabrication unique id, converts that to a handle
         // through the current database's uid dictionary, and opens the filer object by handle. It
         // returns null when there is no current fabrication document or database.
         FilerObject filerObject = null;

         //Switch to fabrication database
         var fabricationDocument = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
         if (null != fabricationDocument)
         {
            var database = fabricationDocument.CurrentDatabase;
            if (database != null)
            {
               var uniqueId = SteelElementProperties.GetFabricationUniqueID(doc, reference);

               string handle = database.getUidDictionary().GetHandle(uniqueId);

               //Get filer object  
               filerObject = FilerObject.GetFilerObjectByHandle(handle);
            }
         }

         return filerObject;
      }
   }

}
