/*
 * A three-component point or vector stored as an SdxItem. Each arithmetic operator returns a new
 * SdxXyz parented to its left or only operand and leaves the operands unchanged. Create builds a
 * parentless instance from numbers, another SdxXyz or an array, and Set overwrites the components
 * in place.
 */
namespace ResultsExplorer.Sdx
{
	public class SdxXyz : SdxItem
	{
		public SdxXyz() : this( null, string.Empty ) { }
		public SdxXyz( SdxItem parent, string nodeName ) : base( parent, nodeName ) { }

		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }

		public static SdxXyz operator + ( SdxXyz p1, SdxXyz p2 )
		{
			// The result takes p1 as its parent and uses p1's main node name; p2 only supplies
			// numbers.
			SdxXyz result = new SdxXyz( p1, p1.GetMainNodeName() );
			result.Set( p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z );
			return result;
		}
		public static SdxXyz operator - ( SdxXyz p1, SdxXyz p2 )
		{
			SdxXyz result = new SdxXyz( p1, p1.GetMainNodeName() );
			result.Set( p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z );
			return result;
		}
		public static SdxXyz operator - ( SdxXyz p )
		{
			SdxXyz result = new SdxXyz( p, p.GetMainNodeName() );
			result.Set( -p.X, -p.Y, -p.Z );
			return result;
		}
		public static SdxXyz operator * ( SdxXyz p, double factor )
		{ return ( factor * p ); }
		public static SdxXyz operator * ( double factor, SdxXyz p )
		{
			SdxXyz result = new SdxXyz( p, p.GetMainNodeName() );
			result.Set( p.X * factor, p.Y * factor, p.Z * factor );
			return result;
		}
		public static SdxXyz operator * ( SdxXyz p, int factor )
		{ return ( factor * p ); }
		/// <summary>
		/// An int factor is widened to double, so p * 2 and 2.0 * p give the same components.
		/// </summary>
		public static SdxXyz operator * ( int factor, SdxXyz p )
		{ return ( ((double)factor) * p ); }
		public static SdxXyz operator / ( SdxXyz p, double factor )
		{
			SdxXyz result = new SdxXyz( p, p.GetMainNodeName() );
			// Division by zero follows double rules and gives infinities or NaN rather than an
			// exception.
			result.Set( p.X / factor, p.Y / factor, p.Z / factor );
			return result;
		}

		public static SdxXyz Create( double x, double y, double z )
		{
			SdxXyz result = new SdxXyz();
			result.Set( x, y, z );
			return result;
		}
		public static SdxXyz Create( SdxXyz p )
		{ return SdxXyz.Create( p.X, p.Y, p.Z ); }
		/// <summary>
		/// Reads only the first three elements; a shorter array throws IndexOutOfRangeException.
		/// </summary>
		public static SdxXyz Create( double[] p )
		{ return SdxXyz.Create( p[0], p[1], p[2] ); }

		public void Set( double x, double y, double z )
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}
		public void Set( SdxXyz p )
		{ this.Set( p.X, p.Y, p.Z ); }
		public void Set( double[] p )
		{ this.Set( p[0], p[1], p[2] ); }

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			return true;
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
