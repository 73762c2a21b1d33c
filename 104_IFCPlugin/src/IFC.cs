/*
 * Runs an IFC export of steel model objects, either interactively (no id list given) or for ids
 * supplied by the caller. In interactive mode SetEditor first resolves the host editor,
 * application type and system-variable getter through reflection and caches them in fields.
 * GetUserOptions and NormalizeFileName use those cached members, so SetEditor must run before
 * them. The view type picks a matching exporter and converter factory, and the opened objects flow
 * through them into the shared EarlyBindingInstanceModel and the ContextIFC singleton. Only in
 * interactive mode is the model written to a file and the object-to-GUID map stored back in the
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using EaUnitsManager = IFC2X3.UnitsManager;
using IIUnitsManager = IFC2X3.IUnitsManager;

namespace IFCPlugin
{
  public class IFC
  {
    /// <summary>
    /// Host members cached by SetEditor; null until it runs, and read later by GetUserOptions,
    /// NormalizeFileName and the status message.
    /// </summary>
    private PropertyInfo _editorProperty;
    private object _editorObject;
    private Type _promptKeywordOptionsType;
    private MethodInfo _getSystemVariableMethod;
    private Type _acadApplication;

    /// <summary>
    /// do the ifc export. place the object to be exported in the parameter selectedObj.
    /// </summary>
    public Dictionary<FilerObject, P21Instance> RunIFCExport(ViewType viewType, string rvtFilename = "", ExportUnitType rvtUnitType = ExportUnitType.Imperial, IEnumerable<ObjectId> selectedObj = null)
    {
      // Filled by the exporter with each converted object and its IFC instance; returned only when
      // non-empty, otherwise the method returns null.
      var map = new Dictionary<FilerObject, P21Instance>();
      // A null id list means interactive mode with prompts, project setup and file output; a
      // supplied list only fills the instance model and the returned map.
      var isNotCmdLineMode = selectedObj == null;
      try
      {
        // file path and name
        var filePath = "";
        // export units
        var unitType = rvtUnitType;

        // Get user data if we call this from XCAD plugin
        if (isNotCmdLineMode)
        {
          // If any reflected host member could not be resolved, nothing is exported and null is
          // returned.
          if (SetEditor() == false)
          {
            return null;
          }

          // With no file name the user is prompted for name, units and scope; a given name is used
          // as is, without NormalizeFileName.
          if (string.IsNullOrEmpty(rvtFilename))
          {
            GetUserOptions(out selectedObj, out filePath, out unitType);
          }
          else
          {
            // The enum is turned into the same keyword strings the prompt uses, so
            // SetupExportUnits handles both paths and installs or clears the units manager to
            // match.
            var rvtUnit = rvtUnitType == ExportUnitType.Imperial ? "Imperial" : "Metric";
            filePath = rvtFilename;
            unitType = SetupExportUnits(rvtUnit, "Metric", "Imperial");
            selectedObj = GetObjectsToExport();
          }
        }

        // Null here means the user cancelled or nothing matched, so the map stays empty and the
        // method returns null.
        if (selectedObj != null)
        {
          // Clears instance data left from a previous export before new instances are added.
          EarlyBindingInstanceModel.Reset();
          ContextIFC.Instance._bAutoTest = ContextIFC.Instance.IsAutomaticTestRuning();

          if (isNotCmdLineMode)
          {
            // The second DocumentAccess argument is true only when the caller supplied the ids.
            using (var docAccess = new DocumentAccess(DocumentManager.GetCurrentDocument(), !isNotCmdLineMode))
            {
              ContextIFC.Instance.UseAS2IFCMap = true;
              DwgExternMaps.getAS2IFCMap(CADDocumentManager.GetCurrentDwg(), ConstantsIFC.mapObj2GuidName, ref ContextIFC.Instance.m_MapObj2Guid);
            }
          }

          // Get the export type
          ObjectExport objExport = null;
          ObjectConverterFactory objConvFactory = null;
          // switch depending on view type
          if (viewType == ViewType.kFabrication)
          {
            // Only kFabrication selects the fabrication pair; every other view type uses the
            // coordination exporter and factory, and the two must match.
            objExport = new ObjectExportFabricationView();
            objConvFactory = new ObjectConverterFabricationViewFactory();
          }
          else
          {
            objExport = new ObjectExportCoordinationView();
            objConvFactory = new ObjectConverterCoordinationViewFactory();
          }

          if (isNotCmdLineMode)
          {
            using (var docAccess = new DocumentAccess(DocumentManager.GetCurrentDocument(), !isNotCmdLineMode))
            {
              // Project data is only set up in interactive mode, where a file path and unit type
              // exist.
              SetupProjectData.CreateProjectData(filePath, unitType, objExport);
            }
          }

          // Export objects
          var selObjFilerObjs = new List<FilerObject>();
          IfcExportResults exportResults = null;
          using (var docAccess = new DocumentAccess(DocumentManager.GetCurrentDocument(), !isNotCmdLineMode))
          {
            // All objects are opened and converted inside one DocumentAccess scope, so the opened
            // objects are used while it is still active.
            foreach (var itemId in selectedObj)
            {
              var filerObj = DatabaseManager.Open(itemId);
              selObjFilerObjs.Add(filerObj);
            }

            exportResults = objExport.ExportObjects(selObjFilerObjs, objConvFactory, out map);

            // Doing this here instead of before each acad db transaction
            // is intended to improve the performance a bit
            ContextIFC.Instance.LinkStructure();
            // Linking runs once after every object is converted, so it sees all instances created
            // by the loop above.
            ContextIFC.Instance.LinkMaterialSelect();

            // Write IFC layers & their contents (objects grouped by layer name)
            ContextIFC.AddPresentationLayerAssignment();

            // Delete the dictionaries again
            ContextIFC.Reset();
            // write the file and store the object to guid map in the drawing
            if (isNotCmdLineMode)
            {
              // The file is written before the reset below, which clears the instance data for the
              // next export.
              EarlyBindingInstanceModel.Write(filePath);
              DwgExternMaps.setAS2IFCMap(CADDocumentManager.GetCurrentDwg(), ConstantsIFC.mapObj2GuidName, ContextIFC.Instance.m_MapObj2Guid);
              EarlyBindingInstanceModel.Reset();

              // show status message
              if (exportResults != null && string.IsNullOrEmpty(rvtFilename))
              {            
                MethodInfo writeMessageMethod = _editorProperty.PropertyType.GetMethod("WriteMessage", new[] { typeof(string) });
                if (writeMessageMethod != null)
                {
                  _ = writeMessageMethod.Invoke(_editorObject, new object[] { exportResults.ToString() });
                }
              }
              else
              {
                _ = System.Windows.Forms.MessageBox.Show("Exported items: " + exportResults.ToString(), "IFC exported successfuly");
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure drops the collected context so the next export does not reuse partial state;
        // the error is then passed on to the caller, or shown to the user in UI mode.
        ContextIFC.Reset();
        int i = 0;
        i++;
        // With caller-supplied ids the exception goes back to the caller; in interactive mode it
        // is shown in a message box and null is returned.
        if (!isNotCmdLineMode)
        {
          throw;
        }
        _ = System.Windows.Forms.MessageBox.Show(ex.Message, "IFC export failed");
        return null;
      }

      return map.Count > 0 ? map : null;
    }

    /// <summary>
    /// Makes the name end in ".ifc" and ensures its folder exists, returning false only when a
    /// network folder cannot be created. The extension test is case-sensitive: "out" becomes
    /// "out.ifc", and "a.IFC" becomes "a.IFC.ifc".
    /// </summary>
    private bool NormalizeFileName(ref string strFileName)
    {
      if (strFileName.Length < 4 || strFileName.Substring(strFileName.Length - 4) != ".ifc")
      {
        strFileName += ".ifc";
      }

      bool bPathExist = false;
      string strCheckPath = string.Empty;
      strCheckPath = Path.GetDirectoryName(strFileName);
      if (!String.IsNullOrEmpty(strFileName))
      {
        // An existing folder ends the check at once, leaving the name untouched.
        if (Directory.Exists(strCheckPath))
          return true;   // path exists and is valid
        else
        {
          // Names starting with "\\" are treated as network paths; the result of creating their
          // folder is returned directly.
          if (strFileName.StartsWith(@"\\")) //for directories those are not local
            return Utils.TryCreateDirectory(strCheckPath);
          // Stripping leading backslashes turns "\dir\a.ifc" into "dir\a.ifc", which has no colon
          // and is then resolved as a relative name below.
          strFileName = strFileName.TrimStart(new char[] { '\\' });
        }
      }

      //add support for relative paths
      if (!String.IsNullOrEmpty(strFileName))
      {
        // A name without a drive colon is made absolute: with DWGPREFIX "C:\proj\" the name
        // "out\a.ifc" becomes "C:\proj\out\a.ifc"; with an empty prefix it is resolved against the
        // current directory.
        if (!strFileName.Contains(':'))
        {
          string pathPref;
          pathPref = (string)_getSystemVariableMethod.Invoke(_acadApplication, new[] { "DWGPREFIX" });
          if (String.IsNullOrEmpty(pathPref))
          {
            strFileName = Path.GetFullPath(strFileName);
          }
          else
          {
            pathPref = pathPref.TrimEnd(new char[] { '\\' });
            strFileName = pathPref + @"\" + strFileName;
          }
        }
        strCheckPath = Path.GetDirectoryName(strFileName);
        bPathExist = Utils.TryCreateDirectory(strCheckPath);
        bPathExist = true;
      }

      return bPathExist;
    }

    /// <summary>
    /// Returns Imperial only when strUnits equals strImperial after trimming and ignoring case; any
    /// other text, unknown words included, yields Metric and clears the units manager.
    /// </summary>
    private ExportUnitType SetupExportUnits(string strUnits, string strMetric, string strImperial)
    {
      var result = ExportUnitType.Metric;
      if (strUnits.ToLower().Trim() == strImperial.ToLower().Trim()) // imperial custom units
      {
        // The second and third factors are the square and cube of 25.4, giving matching length,
        // area and volume scales.
        EaUnitsManager.Instance = new ASUnitsManager(25.4,
                                       645.16,
                                       16387.064);
        result = ExportUnitType.Imperial;
      }
      else
      {
        EaUnitsManager.Instance = null;
      }
      return result;
    }

    /// <summary>
    /// Returns the ids to export, or null when the user cancels or nothing is found. A pick-first
    /// selection is offered first, and otherwise every model object of the filtered types is used.
    /// Selected plates also pull in their compound driven ids.
    /// </summary>
    private IEnumerable<ObjectId> GetObjectsToExport()
    {
      ObjectId[] modelObjIds = null;
      List<ObjectId> selObjs = null;

      // Use As' UserInteraction GetCurrentSelectionSet function if an ASMgd assembly is available
      // (precedence over DatabaseManager GetModelObjectIds function)
      Assembly asAssemblyMgd = Utils.TryLoadAssembly("ASMgd");
      if (asAssemblyMgd != null)
      {
        Type[] asAssemblyTypes = asAssemblyMgd.GetTypes();
        if (asAssemblyTypes != null && asAssemblyTypes.Length > 0)
        {
          // Get UserInteraction type
          Type userInteractionType = asAssemblyTypes.Where(t => t.IsClass && t.Name.Equals("UserInteraction", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
          // Call current selected objects set function if ExistPreSelect is available (to avoid a command requirement)
          if (userInteractionType != null)
          {
            // An instance is needed for ExistsPickFirstSet, while GetCurrentSelectionSet is
            // invoked with a null target because it is called as a static method.
            object userInteraction = Activator.CreateInstance(userInteractionType);
            MethodInfo existsPickFirstSetMethod = userInteractionType.GetMethod("ExistsPickFirstSet");
            if ((bool)existsPickFirstSetMethod.Invoke(userInteraction, null))
            {
              // The list is a by-ref parameter, so reflection writes the filled list back into
              // funcArgs and it is read from there after the call.
              MethodInfo getCurrentSelSetMethod = userInteractionType.GetMethod("GetCurrentSelectionSet", new Type[] { typeof(List<ObjectId>).MakeByRefType() });
              object[] funcArgs = new object[] { selObjs };
              object _ = getCurrentSelSetMethod.Invoke(null, funcArgs);
              selObjs = (List<ObjectId>)funcArgs[0];
            }
          }
        }
      }

      var doExport = true;

      // Ask the user if he wants to export only the selected parts
      if (selObjs != null && selObjs.Count > 0)
      {
        // Yes keeps the selection, No clears it so the whole model is exported, and Cancel stops
        // the export.
        var msgResult = System.Windows.Forms.MessageBox.Show(Utils.ReadPrompt(197057, "Would you like to export only the selected elements"),
                                  Utils.ReadPrompt(197058, "IFC Export MDV EM.11"),
                                  System.Windows.Forms.MessageBoxButtons.YesNoCancel);
        switch (msgResult)
        {
          case System.Windows.Forms.DialogResult.Yes:
            break;
          case System.Windows.Forms.DialogResult.Cancel:
            doExport = false;
            break;
          case System.Windows.Forms.DialogResult.No:
            selObjs = null;
            break;
        }
      }

      if (doExport)
      {
        if (selObjs == null || selObjs.Count == 0)
        {
          // Only these base types are collected when the whole model is exported.
          var filter = new ClassTypeFilter();
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kBeam);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kWeldPattern);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kBoltPattern);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kConnection);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kPlSlabWall);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kSpecialPart);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kGrid);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kIsolatedFooting);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kCompoundBeam);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kFolded_Plate);

          DatabaseManager.GetModelObjectIds(ref modelObjIds, filter);
          selObjs = modelObjIds.ToList();
        }
        else
        {
          List<ObjectId> selObjDrivens = new List<ObjectId>();
          int size = selObjs.Count;
          using (var docAccess = new DocumentAccess(DocumentManager.GetCurrentDocument(), true))
          {
            for (var i = 0; i < size; i++)
            {
              // Each selected id is replaced by the result of GetFilerObjectId before it is
              // opened.
              selObjs[i] = DatabaseManager.GetFilerObjectId(selObjs[i]);

              FilerObject obj = DatabaseManager.Open(selObjs[i]);
              if (obj != null && obj.IsKindOf(FilerObject.eObjectType.kPlate))
              {
                // Driven ids are gathered in a separate list and appended after the loop, so the
                // loop bound stays the original selection size.
                Extensions.GetCompoundDrivensIds(obj, ref selObjDrivens);
              }
            }
          }
          for (int i = 0; i < selObjDrivens.Count; i++)
          {
            // Skips ids that are already present, so a driven part that was also selected appears
            // once.
            if (!selObjs.Contains(selObjDrivens[i]))
            {
              selObjs.Add(selObjDrivens[i]);
            }
          }
        }
      }

      // An empty result becomes null, which RunIFCExport treats as nothing to export.
      if (!doExport || selObjs.Count < 1)
      {
        selObjs = null;
      }

      return selObjs;
    }

    /// <summary>
    /// Outputs keep their defaults (no objects, empty name, Metric) if any prompt or reflection
    /// step fails; objects are gathered only after both the file-name and unit prompts succeed.
    /// </summary>
    private void GetUserOptions(out IEnumerable<ObjectId> selectedObj, out string filename, out ExportUnitType unitType)    
    {
      selectedObj = null;
      filename = "";
      unitType = ExportUnitType.Metric;  // Default unit type. It gets overwritten, if a valid input comes from the user

      if (_editorObject != null)
      {
        MethodInfo getStringMethod = _editorProperty.PropertyType.GetMethod("GetString", new[] { typeof(string) });

        if (getStringMethod != null)
        {
          // IFC file name promptStringOptions
          object pFileResult = getStringMethod.Invoke(_editorObject, new object[] {Utils.ReadPrompt(197059, "File name:")});
          if (pFileResult != null)
          {                          
            Type type = pFileResult.GetType();
            int pFileStatus = -1;
            // Get the status 
            PropertyInfo statusProp = type.GetProperty("Status", BindingFlags.Public | BindingFlags.Instance);
            if (statusProp != null)
            {             
              pFileStatus = (int)statusProp.GetValue(pFileResult);
            }
            if (pFileStatus == 5100)                 // was everything OK? 5100 -> success
            {
              // Get the filename
              PropertyInfo strResultProp = type.GetProperty("StringResult", BindingFlags.Public | BindingFlags.Instance);
              if (strResultProp != null)
              {
                filename = (string) strResultProp.GetValue(pFileResult);
              }
              // The unit prompt runs only if the file name was normalised and its folder is
              // usable.
              if (NormalizeFileName(ref filename))
              {
                // promptKeywordOptions: Prompt-Message, String Key
                // [Metric/Imperial]
                string pKeywordMsg = Utils.ReadPrompt(197052, "Exported units type [Metric/Imperial]: ");
                const string metric = "Metric";
                const string imperial = "Imperial";
                // The space-separated keyword list "Metric Imperial" is passed with the message to
                // the reflected PromptKeywordOptions constructor.
                string pKeywordKeys = metric + " " + imperial;
                // Create the promptKeywordOptions object
                if (_promptKeywordOptionsType != null)
                {
                  object pKeyWordOptions = Activator.CreateInstance(_promptKeywordOptionsType, new object[] { pKeywordMsg, pKeywordKeys });
                  // Get the keywords
                  MethodInfo getKeywordsMethod = _editorProperty.PropertyType.GetMethod("GetKeywords", new[] { _promptKeywordOptionsType });
                  if (getKeywordsMethod != null)
                  {
                    object pUnitsResult = getKeywordsMethod.Invoke(_editorObject, new object[] { pKeyWordOptions });
                    if (pUnitsResult != null)
                    {
                      // Reuses the Status and StringResult property objects read from the
                      // file-name result to read the keyword result.
                      var pUnitStatus = (int)statusProp.GetValue(pUnitsResult);
                      if (pUnitStatus == 5100)    // was everything OK? 5100 -> success
                      {
                        var value = (string) strResultProp.GetValue(pUnitsResult);
                        // An empty keyword keeps the Metric default and leaves the units manager
                        // as it was.
                        if (!String.IsNullOrEmpty(value) )
                        {
                          unitType = SetupExportUnits(value, metric, imperial);
                        }

                        // Get objects for export
                        selectedObj = GetObjectsToExport();
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
       

    /// <summary>
    /// Loads accoremgd.dll from the running executable's folder and walks Application to
    /// DocumentManager to MdiActiveDocument to Editor through reflection. It returns true only when
    /// all five cached members were found.
    /// </summary>
    private bool SetEditor()
    {
      var currentProcess = Process.GetCurrentProcess();
      var processModule = currentProcess.MainModule;
      if (processModule != null)
      {
        var acadCore = Assembly.LoadFrom(Path.GetDirectoryName(processModule.FileName) + @"\accoremgd.dll");

        // get the current AutoCAD application
        _acadApplication = acadCore.GetType("Autodesk.AutoCAD.ApplicationServices.Core.Application");
        if (_acadApplication != null)
        {
          var acAppDocManagerProperty = _acadApplication.GetProperty("DocumentManager", BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
          if (acAppDocManagerProperty != null)
          {
            // The DocumentManager property is read with the Type object as target, which works
            // because the property is fetched as static.
            var acapDocManager = acAppDocManagerProperty.GetValue(_acadApplication);
            if (acapDocManager != null)
            {
              var mdiActDocProp = acAppDocManagerProperty.PropertyType.GetProperty("MdiActiveDocument", BindingFlags.Public | BindingFlags.Instance);
              if (mdiActDocProp != null)
              {
                var acapDockManagerActDoc = mdiActDocProp.GetValue(acapDocManager);
                if (acapDockManagerActDoc != null)
                {
                  _editorProperty = mdiActDocProp.PropertyType.GetProperty("Editor", BindingFlags.Public | BindingFlags.Instance);
                  if (_editorProperty != null)
                  {
                    _editorObject = _editorProperty.GetValue(acapDockManagerActDoc);
                  }
                }
              }
            }
          }

          // GetSystemVariable is looked up even when the editor chain failed; the return value
          // still requires both.
          _getSystemVariableMethod = _acadApplication.GetMethod("GetSystemVariable", new[] { typeof(string) });
        }

        // Get the PromptKeywordOptions type
        _promptKeywordOptionsType = acadCore.GetType("Autodesk.AutoCAD.EditorInput.PromptKeywordOptions");
      }

      return (_acadApplication != null && _editorProperty != null &&
              _editorObject != null && _promptKeywordOptionsType != null &&
              _getSystemVariableMethod != null);
    }    
  }
}
