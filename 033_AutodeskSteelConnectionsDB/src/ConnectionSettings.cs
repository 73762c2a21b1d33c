/*
 * Holds the inputs and status of one steel connection calculation run, and moves them to and from
 * an IFiler. Weld type, continuity and thickness start from static defaults that are read from
 * settings once for the type, and the other values start empty or zero. Save writes version 2,
 * then each value under a named key, then the efforts. Load reads the same keys back, so both
 * methods must keep identical key names. Load overwrites the later values only when an item is
 * present, and it reads efforts only from version 2 onward.
 */
using System; // Exception

using Autodesk.AdvanceSteel.StructuralAnalysis;
using Autodesk.AdvanceSteel.ConstructionTypes; // IFiler
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess; // AstorSettings

namespace Autodesk.SteelConnectionsDB {

  //-----------------------------------------------------------------------------------

  /// <summary><para/>
  /// Contains the settings for the run of each steel connection calculation.
  ///</summary>  
  internal class ConnectionSettings {

    //---------------------------------------------------------------------------------

    internal ConnectionSettings() {
      
      // set default values for some members
      this.BeamMaterial     = string.Empty;
      this.PlateMaterial    = string.Empty;
      this.ModuleName       = string.Empty;
      this.ReportPath       = string.Empty;
      this.UseDetailedTorsors = 0;
      this.WeldType       = ConnectionSettings._weldType;
      this.WeldContinuous = ConnectionSettings._weldContinuous;
      this.CalculationStatus  = 0;
      this.WeldThickness    = ConnectionSettings._weldThickness;
      this.WeldLength       = 0.0;
      this.Efforts = new System.Collections.Generic.List<AdvanceSteel.StructuralAnalysis.Effort>();
    }

    //---------------------------------------------------------------------------------
    
    internal string BeamMaterial { get; set; }
    internal string PlateMaterial { get; set; }
    internal string ModuleName { get; set; }
    internal string ReportPath { get; set; }

    internal int UseDetailedTorsors { get; set; }
    internal int WeldType { get; set; }
    internal int WeldContinuous { get; set; }
    internal int CalculationStatus { get; set; }
    internal double WeldThickness { get; set; }
    internal double WeldLength { get; set; }
    internal System.Collections.Generic.List<Autodesk.AdvanceSteel.StructuralAnalysis.Effort> Efforts { get; set; }

    //---------------------------------------------------------------------------------
    
    internal AdvanceSteel.ConstructionTypes.IFiler Save() {

      AdvanceSteel.ConstructionTypes.Filer filer = new AdvanceSteel.ConstructionTypes.Filer();
      // Load reads efforts only when the version is greater than 1, so this number must stay at 2
      // or above while efforts are written.
      filer.WriteVersion(2);

      filer.WriteItem(this.BeamMaterial, "RvtParam_BeamMaterial");
      filer.WriteItem(this.PlateMaterial, "RvtParam_PlateMaterial");

      filer.WriteItem(this.ModuleName, "RvtParam_ModuleName");
      filer.WriteItem(this.ReportPath, "RvtParam_ReportPath");
      // UseDetailedTorsors is stored under the UseLoadCases key, and Load reads that same key, so
      // renaming it on either side loses the value.
      filer.WriteItem(this.UseDetailedTorsors, "RvtParam_UseLoadCases");

      filer.WriteItem(this.WeldType, "RvtParam_WeldType");
      filer.WriteItem(this.WeldContinuous, "RvtParam_WeldContinuous");

      filer.WriteItem(this.CalculationStatus, "RvtParam_CalculationStatus");
      filer.WriteItem(this.WeldThickness, "RvtParam_WeldThickness");
      filer.WriteItem(this.WeldLength, "RvtParam_WeldLength");
      // Efforts are written after all the named items through an extension method, and Load reads
      // them back with ReadEfforts after the same items.
      Efforts.WriteEfforts(ref filer);

      return filer;
    }

    //---------------------------------------------------------------------------------

    internal void Load(AdvanceSteel.ConstructionTypes.IFiler filer) {

      if (null == filer)
        return;
      
      try {

        int verion = (int)filer.ReadVersion();

        // These four are cast without a null check, so a null item becomes a null string rather
        // than string.Empty.
        this.BeamMaterial = (string)filer.ReadItem("RvtParam_BeamMaterial");
        this.PlateMaterial = (string)filer.ReadItem("RvtParam_PlateMaterial");

        this.ModuleName = (string)filer.ReadItem("RvtParam_ModuleName");
        this.ReportPath = (string)filer.ReadItem( "RvtParam_ReportPath");

        // all values below are optional  to allow simplified upgrading and forward compatibility

        object val = null;

        // A null result keeps the current value; a boxed value of another type makes the unboxing
        // cast throw, which skips every later read.
        val = (object)filer.ReadItem("RvtParam_UseLoadCases");
        if (null != val)
          this.UseDetailedTorsors = (int)val;
        
        val = (object)filer.ReadItem( "RvtParam_WeldType");
        if (null != val)
          this.WeldType = (int)val;
        
        val = (object)filer.ReadItem( "RvtParam_WeldContinuous");
        if (null != val)
          this.WeldContinuous = (int)val;
        
        val = (object)filer.ReadItem( "RvtParam_CalculationStatus");
        if (null != val)
          this.CalculationStatus = (int)val;
       
        val = (object)filer.ReadItem( "RvtParam_WeldThickness");
        if (null != val)
          this.WeldThickness = (double)val;
        
        val = (object)filer.ReadItem( "RvtParam_WeldLength");
        if (null != val)
          this.WeldLength = (double)val;

        // Version 1 data carries no efforts, so Efforts keeps its current list, which is empty on
        // a fresh instance.
        if (verion > 1) {
          this.Efforts = ExtensionMethods.ReadEfforts(filer);
        }
      }
      catch (Exception ex) {
        // Any read failure is reported here and not rethrown; properties assigned before the
        // failure keep their new values.
        SCAssert.Assert(false, ex);
      }
    }

    //---------------------------------------------------------------------------------
    // force savings enhancement for steel weld settings 
    private static int _weldType  = AstorSettings.Instance.GetDefaultInt(800, "UpperSeam");
    /// <summary>
    /// Like _weldType, this is read once when the type's statics are initialized and is shared by
    /// all instances, so later changes to the settings are not seen.
    /// </summary>
    private static int _weldContinuous = AstorSettings.Instance.GetDefaultInt(800, "Closed");
    private static double _weldThickness = AstorSettings.Instance.GetDefaultDouble(800, "Thickness");
  }
}
