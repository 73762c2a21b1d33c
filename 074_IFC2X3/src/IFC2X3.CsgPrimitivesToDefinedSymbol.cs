/*
 * Entity classes of the IFC2X3 schema that each write themselves as the body of one STEP Part 21
 * (P21) instance. The body is the upper-cased runtime type name followed by a parenthesized,
 * comma-separated attribute list. Every WriteToP21 override writes inherited attributes first and
 * its own after. Each attribute becomes "$" when null, "*" when its IsDerived flag is set, or else
 * its value. Entity values are written as "#" plus the target's EIN, while measures, labels,
 * enumerations, logicals, selects and lists call their own WriteToP21.
 */
namespace IFC2X3
{
	using System.Reflection;
	using System.IO;
	using System;
	using System.Collections.Generic;
	using EbInstanceModel;
	/// <summary>
	/// Pyramid primitive with four attributes in P21 order: the inherited Position, then XLength,
	/// YLength and Height.
	/// </summary>
	public class IfcRectangularPyramid : IfcCsgPrimitive3D
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure XLength;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure YLength;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure Height;
		public IfcRectangularPyramid() : 
				base()
		{
		}
		/// <summary>
		/// Example: Position with EIN 7 and a null Height give "IFCRECTANGULARPYRAMID(#7," followed
		/// by the XLength text, a comma, the YLength text and ",$)". The XLength and YLength text
		/// comes from each length's own writer.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			// GetType() gives the runtime type, so a subclass that does not override this method
			// prints its own name here. ToUpper turns "IfcRectangularPyramid" into
			// "IFCRECTANGULARPYRAMID".
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// The cast to object makes this a plain reference comparison, so any == operator the
			// attribute type defines plays no part.
			if ((object)this.Position == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Position).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				// Position is an entity, so it is written as a reference to the target's instance
				// number rather than inline. The number is whatever EIN holds at the moment of
				// writing, so numbering has to be settled before serialization.
				p21File.Write(("#" + this.Position.EIN.ToString()));
			}
			// The separator is written whatever the preceding value was. This keeps the attribute
			// count in the output fixed even when values come out as "$" or "*".
			p21File.Write(",");
			if ((object)this.XLength == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.XLength).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.XLength).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.YLength == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.YLength).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.YLength).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.Height == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Height).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Height).WriteToP21(p21File);
			}
			// Only the closing parenthesis is written; no instance number, terminator or line end
			// is produced by this method.
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Cone primitive with three attributes: Position, Height and BottomRadius.
	/// </summary>
	public class IfcRightCircularCone : IfcCsgPrimitive3D
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure Height;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure BottomRadius;
		public IfcRightCircularCone() : 
				base()
		{
		}
		/// <summary>
		/// Each attribute follows the same three-way choice. With a null Position the output starts
		/// "IFCRIGHTCIRCULARCONE($,".
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Position == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Position).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.Position.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Height == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Height).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Height).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.BottomRadius == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.BottomRadius).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.BottomRadius).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Cylinder primitive with three attributes: Position, Height and Radius.
	/// </summary>
	public class IfcRightCircularCylinder : IfcCsgPrimitive3D
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure Height;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure Radius;
		public IfcRightCircularCylinder() : 
				base()
		{
		}
		/// <summary>
		/// Position is written as a "#" reference; Height and Radius are measures written inline by
		/// their own writers.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Position == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Position).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.Position.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Height == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Height).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Height).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.Radius == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Radius).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Radius).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Sphere primitive with the shortest list among the primitives here: Position and Radius.
	/// </summary>
	public class IfcSphere : IfcCsgPrimitive3D
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure Radius;
		public IfcSphere() : 
				base()
		{
		}
		/// <summary>
		/// Example: Position with EIN 12 and a null Radius produce "IFCSPHERE(#12,$)".
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Position == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Position).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.Position.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Radius == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Radius).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Radius).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Solid defined by a CSG tree whose root is held in a select wrapper rather than a direct
	/// entity field.
	/// </summary>
	public class IfcCsgSolid : IfcSolidModel
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCsgSelect TreeRootExpression;
		public IfcCsgSolid() : 
				base()
		{
		}
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// The select is tested through its wrapped Value rather than itself, and the derived
			// test reads the wrapped value's IsDerived. When a value is present, the select's own
			// WriteToP21 decides how the chosen member appears.
			if ((object)this.TreeRootExpression.Value == null)
			{
				p21File.Write("$");
			}
			else if (this.TreeRootExpression.Value.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				this.TreeRootExpression.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Base for solid models; it declares no attributes of its own.
	/// </summary>
	public class IfcSolidModel : IfcGeometricRepresentationItem
	{
		public IfcSolidModel() : 
				base()
		{
		}
		/// <summary>
		/// Writes the name with an empty list, e.g. "IFCSOLIDMODEL()". Subclasses with attributes,
		/// such as IfcCsgSolid, override this method to write them.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Relates two monetary units by an exchange rate. Of its five attributes, four are entity
	/// references and only ExchangeRate is written inline.
	/// </summary>
	public class IfcCurrencyRelationship : EbInstanceModel.P21Instance
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcMonetaryUnit RelatingMonetaryUnit;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcMonetaryUnit RelatedMonetaryUnit;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveRatioMeasure ExchangeRate;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcDateAndTime RateDateTime;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLibraryInformation RateSource;
		public IfcCurrencyRelationship() : 
				base()
		{
		}
		/// <summary>
		/// Order: RelatingMonetaryUnit, RelatedMonetaryUnit, ExchangeRate, RateDateTime,
		/// RateSource. With all five null the output is "IFCCURRENCYRELATIONSHIP($,$,$,$,$)".
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.RelatingMonetaryUnit == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.RelatingMonetaryUnit).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.RelatingMonetaryUnit.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.RelatedMonetaryUnit == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.RelatedMonetaryUnit).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.RelatedMonetaryUnit.EIN.ToString()));
			}
			p21File.Write(",");
			// ExchangeRate is a measure value, so it is written through its own writer instead of
			// as a "#" reference.
			if ((object)this.ExchangeRate == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.ExchangeRate).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.ExchangeRate).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.RateDateTime == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.RateDateTime).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				// RateDateTime holds an IfcDateAndTime entity, which is a separate instance, so it
				// is referenced by number.
				p21File.Write(("#" + this.RateDateTime.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.RateSource == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.RateSource).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.RateSource.EIN.ToString()));
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Line given by a point and a vector; both attributes are entity references.
	/// </summary>
	public class IfcLine : IfcCurve
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCartesianPoint Pnt;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcVector Dir;
		public IfcLine() : 
				base()
		{
		}
		/// <summary>
		/// Example: point EIN 5 and vector EIN 6 give "IFCLINE(#5,#6)".
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.Pnt == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Pnt).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.Pnt.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Dir == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Dir).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.Dir.EIN.ToString()));
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Offset of a basis curve in 2D. Distance is an IfcLengthMeasure, not the
	/// IfcPositiveLengthMeasure used by the primitives above.
	/// </summary>
	public class IfcOffsetCurve2D : IfcCurve
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCurve BasisCurve;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLengthMeasure Distance;
		/// <summary>
		/// SelfIntersect is a LOGICAL value object. It is written through its own WriteToP21, and a
		/// null field is written as "$".
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public EbInstanceModel.LOGICAL SelfIntersect;
		public IfcOffsetCurve2D() : 
				base()
		{
		}
		/// <summary>
		/// Order: BasisCurve, Distance, SelfIntersect. BasisCurve is typed as any IfcCurve, so it
		/// may reference another offset curve or a line.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.BasisCurve == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.BasisCurve).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.BasisCurve.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Distance == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Distance).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Distance).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.SelfIntersect == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.SelfIntersect).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.SelfIntersect).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// 3D offset curve: the three attributes it shares with the 2D variant, plus RefDirection as a
	/// fourth.
	/// </summary>
	public class IfcOffsetCurve3D : IfcCurve
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCurve BasisCurve;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLengthMeasure Distance;
		[EbInstanceModel.ImmediateAttribute()]
		public EbInstanceModel.LOGICAL SelfIntersect;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcDirection RefDirection;
		public IfcOffsetCurve3D() : 
				base()
		{
		}
		/// <summary>
		/// The first three attributes are written exactly as in IfcOffsetCurve2D; RefDirection
		/// follows last as a "#" reference.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.BasisCurve == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.BasisCurve).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.BasisCurve.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Distance == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Distance).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Distance).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.SelfIntersect == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.SelfIntersect).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.SelfIntersect).WriteToP21(p21File);
			}
			p21File.Write(",");
			if (this.RefDirection == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.RefDirection).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.RefDirection.EIN.ToString()));
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Curve appearance: the inherited Name, then font, width and colour, all three held in select
	/// wrappers.
	/// </summary>
	public class IfcCurveStyle : IfcPresentationStyle
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCurveFontOrScaledCurveFontSelect CurveFont;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcSizeSelect CurveWidth;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcColour CurveColour;
		public IfcCurveStyle() : 
				base()
		{
		}
		/// <summary>
		/// The inherited Name is written here rather than through base.WriteToP21. The base method
		/// writes its own type name and closes the parenthesis, which would split this instance's
		/// single attribute list.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Name == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Name).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Name).WriteToP21(p21File);
			}
			p21File.Write(",");
			// Each select is tested through its Value. With Name null and only CurveColour set,
			// the output is "IFCCURVESTYLE($,$,$," followed by the colour select's text and ")".
			if ((object)this.CurveFont.Value == null)
			{
				p21File.Write("$");
			}
			else if (this.CurveFont.Value.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				this.CurveFont.WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.CurveWidth.Value == null)
			{
				p21File.Write("$");
			}
			else if (this.CurveWidth.Value.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				this.CurveWidth.WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.CurveColour.Value == null)
			{
				p21File.Write("$");
			}
			else if (this.CurveColour.Value.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				this.CurveColour.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Base presentation style with a single attribute, Name. Subclasses such as IfcCurveStyle
	/// write Name as their first attribute.
	/// </summary>
	public class IfcPresentationStyle : EbInstanceModel.P21Instance
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel Name;
		public IfcPresentationStyle() : 
				base()
		{
		}
		/// <summary>
		/// Example: a null Name gives "IFCPRESENTATIONSTYLE($)".
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Name == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Name).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Name).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Named curve font built from a list of dash patterns.
	/// </summary>
	public class IfcCurveStyleFont : EbInstanceModel.P21Instance
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel Name;
		[EbInstanceModel.ImmediateAttribute()]
		public List<IfcCurveStyleFontPattern> PatternList;
		public IfcCurveStyleFont() : 
				base()
		{
		}
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Name == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Name).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Name).WriteToP21(p21File);
			}
			p21File.Write(",");
			// The pattern list has no "$" or "*" branch; its entire text, including any
			// delimiters, comes from the list's WriteToP21.
			this.PatternList.WriteToP21(p21File);
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Font with a scale factor. Its CurveFont is an IfcCurveStyleFontSelect, a different select
	/// type from the one IfcCurveStyle uses.
	/// </summary>
	public class IfcCurveStyleFontAndScaling : EbInstanceModel.P21Instance
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel Name;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCurveStyleFontSelect CurveFont;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveRatioMeasure CurveFontScaling;
		public IfcCurveStyleFontAndScaling() : 
				base()
		{
		}
		/// <summary>
		/// Order: Name, CurveFont, CurveFontScaling. Only CurveFont goes through a select wrapper;
		/// the other two are written inline by their own writers.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.Name == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Name).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Name).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.CurveFont.Value == null)
			{
				p21File.Write("$");
			}
			else if (this.CurveFont.Value.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				this.CurveFont.WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.CurveFontScaling == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.CurveFontScaling).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.CurveFontScaling).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// One visible and invisible segment pair used inside an IfcCurveStyleFont pattern list.
	/// </summary>
	public class IfcCurveStyleFontPattern : EbInstanceModel.P21Instance
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLengthMeasure VisibleSegmentLength;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcPositiveLengthMeasure InvisibleSegmentLength;
		public IfcCurveStyleFontPattern() : 
				base()
		{
		}
		/// <summary>
		/// VisibleSegmentLength is an IfcLengthMeasure and InvisibleSegmentLength an
		/// IfcPositiveLengthMeasure. Both are written inline, and the result looks like
		/// "IFCCURVESTYLEFONTPATTERN(" followed by the two values.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.VisibleSegmentLength == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.VisibleSegmentLength).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.VisibleSegmentLength).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.InvisibleSegmentLength == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.InvisibleSegmentLength).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.InvisibleSegmentLength).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Damper type object. Only PredefinedType is declared here; the other nine attributes it
	/// writes come from base classes.
	/// </summary>
	public class IfcDamperType : IfcFlowControllerType
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcDamperTypeEnum PredefinedType;
		public IfcDamperType() : 
				base()
		{
		}
		/// <summary>
		/// Ten attributes in order: GlobalId, OwnerHistory, Name, Description,
		/// ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType,
		/// PredefinedType. With GlobalId, Name, Description and ApplicableOccurrence null and
		/// OwnerHistory EIN 3, the text begins "IFCDAMPERTYPE($,#3,$,$,$,", and the two lists
		/// follow.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.GlobalId == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.GlobalId).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.GlobalId).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.OwnerHistory == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.OwnerHistory).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				// OwnerHistory is the only attribute of this type written as a "#" reference; the
				// others are written inline or as lists.
				p21File.Write(("#" + this.OwnerHistory.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.Name == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Name).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Name).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.Description == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Description).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Description).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.ApplicableOccurrence == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.ApplicableOccurrence).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.ApplicableOccurrence).WriteToP21(p21File);
			}
			p21File.Write(",");
			// Both collections go straight to their own writers with no null or derived check, as
			// PatternList does in IfcCurveStyleFont.
			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if ((object)this.Tag == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Tag).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.Tag).WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.ElementType == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.ElementType).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.ElementType).WriteToP21(p21File);
			}
			p21File.Write(",");
			// PredefinedType is an enumeration value object, written inline through its own
			// WriteToP21 like the label attributes.
			if ((object)this.PredefinedType == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.PredefinedType).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				((EbInstanceModel.P21Base)this.PredefinedType).WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Pairs a calendar date with a local time; both components are separate entities referenced by
	/// number.
	/// </summary>
	public class IfcDateAndTime : EbInstanceModel.P21Instance
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCalendarDate DateComponent;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLocalTime TimeComponent;
		public IfcDateAndTime() : 
				base()
		{
		}
		/// <summary>
		/// Example: DateComponent EIN 4 with no time gives "IFCDATEANDTIME(#4,$)".
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if ((object)this.DateComponent == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.DateComponent).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.DateComponent.EIN.ToString()));
			}
			p21File.Write(",");
			if ((object)this.TimeComponent == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.TimeComponent).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.TimeComponent.EIN.ToString()));
			}
			p21File.Write(")");
		}
	}
	/// <summary>
	/// Symbol whose definition is given by a select, placed by a 2D Cartesian transformation
	/// operator.
	/// </summary>
	public class IfcDefinedSymbol : IfcGeometricRepresentationItem
	{
		[EbInstanceModel.ImmediateAttribute()]
		public IfcDefinedSymbolSelect Definition;
		[EbInstanceModel.ImmediateAttribute()]
		public IfcCartesianTransformationOperator2D Target;
		public IfcDefinedSymbol() : 
				base()
		{
		}
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Definition is a select tested through its Value, while Target is a direct entity
			// field tested itself and written as a "#" reference.
			if ((object)this.Definition.Value == null)
			{
				p21File.Write("$");
			}
			else if (this.Definition.Value.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				this.Definition.WriteToP21(p21File);
			}
			p21File.Write(",");
			if ((object)this.Target == null)
			{
				p21File.Write("$");
			}
			else if (((EbInstanceModel.P21Base)this.Target).IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write(("#" + this.Target.EIN.ToString()));
			}
			p21File.Write(")");
		}
	}
}
