using System;
using System.Diagnostics;

namespace Autodesk.Revit.DB.ResultsBuilder
{
	/// <summary>
	/// Mutable 3D vector of doubles. Copy construction, scaling and Normalize return new instances
	/// and leave the source unchanged.
	/// </summary>
	[DebuggerDisplay("X={x}, Y={y}, Z={z}")]
   internal class Vector3
   {
      /// <summary>
      /// Initialize Vector3 without any initialization.
      /// </summary>
      public Vector3()
      {
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="v"></param>
      public Vector3(Vector3 v)
      {
         x = v.x;
         y = v.y;
         z = v.z;
      }

      /// <summary>
      /// Initialize by Doubles.
      /// </summary>
      /// <param name="x"></param>
      /// <param name="y"></param>
      /// <param name="z"></param>
      public Vector3(Double x, Double y, Double z)
      {
         this.x = x;
         this.y = y;
         this.z = z;
      }

      public Double X
      {
         get { return x; }
         set { x = value; }
      }

      public Double Y
      {
         get { return y; }
         set { y = value; }
      }

      public Double Z
      {
         get { return z; }
         set { z = value; }
      }

      /// <summary>
      /// Retrieve the magnitude of the vector
      /// </summary>
      public Double Length
      {
         // Euclidean magnitude, e.g. (3, 4, 0) gives 5.
         get { return Math.Sqrt(x * x + y * y + z * z); }
      }

      //Calculates the cross product of this vector with another
      public Vector3 CrossProduct(Vector3 other)
      {
         // Right-handed cross product, e.g. (1,0,0) x (0,1,0) gives (0,0,1). The result is
         // perpendicular to both inputs.
         return new Vector3(y * other.z - other.y * z, other.x * z - x * other.z,
                            x * other.y - other.x * y);
      }

      /// <summary>
      /// Multiply vector by constant
      /// </summary>
      public static Vector3 operator *(Vector3 v, Double c)
      {
         // Scales a copy so the operand keeps its values, e.g. (1,2,3) * 2 gives (2,4,6).
         Vector3 myVec = new Vector3(v);
         myVec.x *= c;
         myVec.y *= c;
         myVec.z *= c;
         return myVec;
      }

      // Normalizes the vector
      public Vector3 Normalize()
      {
         Vector3 normedVec = new Vector3(this);

         Double magnitude = Length;

         // A zero vector comes back as a zero copy, which avoids dividing by zero and getting NaN
         // components.
         if (magnitude != 0.0)
         {
            normedVec.x = normedVec.x / magnitude;
            normedVec.y = normedVec.y / magnitude;
            normedVec.z = normedVec.z / magnitude;
         }

         return normedVec;
      }

      private Double x;
      private Double y;
      private Double z;
   }
}
