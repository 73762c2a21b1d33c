namespace ResultsExplorer.Sdx
{
	public partial class SdxMeasureUnits : SdxDictionary< string, SdxUnitInfo >
	{
		public SdxMeasureUnits() : this( null, string.Empty ) { }

		public int Measure { get; set; }

		/// <summary>Tip pravilnog ForgeTypeId za pripadnu mjeru: Autodesk.Revit.DB.UnitType.* </summary>
		public Autodesk.Revit.DB.ForgeTypeId MeasureUnitType { get; set; }
		/// <summary>Tip jedinice u koju se konvertira: Autodesk.Revit.DB.DisplayUnitType.* </summary>
		public Autodesk.Revit.DB.ForgeTypeId DisplayUnitType { get; set; }
		public double MaxValue { get; set; }
		public double MinValue { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxMeasureUnits Create( SdxItem parent )
		{
			// Created under the node name "qnt", which matches the default QuantityAttributeName
			// of SdxList.
			SdxMeasureUnits res = new SdxMeasureUnits( parent, "qnt" );
			return res;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			// Measure starts at 0, so the object stays invalid until a measure is set.
			return ( 0 != this.Measure );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
