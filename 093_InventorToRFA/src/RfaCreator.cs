/*
 * Converts a CAD file, plus an XML options file, into either a Revit family (.rfa) or an IFC file,
 * depending on the extension of the output file name. Run deserializes the options and builds a
 * template manager. For RFA output it builds the family document and leaves it open, with a save
 * flag set; Dispose later saves it with a 3D preview and closes it. For IFC output it builds the
 * same family, loads it into a new project with one instance per family type, saves that project
 * to a temporary .rvt, exports IFC, then closes the project and deletes the temporary file.
 * Because the family document is held in m_familyDocument between Run and Dispose, Run must be
 * followed by Dispose, for example through a using block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ATFRevitGrpcInterface;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Structure;
using InventorToRFA.Utils;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using FamilyParameter = Autodesk.Revit.DB.FamilyParameter;
using Options = Autodesk.Revit.DB.Options;
using View = Autodesk.Revit.DB.View;

// ReSharper disable once CheckNamespace
namespace InventorToRFA
{
internal class RfaCreator : RFADocumentCreatorBase, IDisposable
{
    private readonly Application m_application;
    private readonly string m_outputFileName;
    private readonly string m_cadFileName;
    private readonly string m_optionsFileName;
    /// <summary>
    /// Selects Metric or ImperialFractionalInches as the display unit for template lookup.
    /// </summary>
    private readonly bool m_bMetricUnits;
    /// <summary>
    /// True only for a ".rfa" extension in any letter case, e.g. "Part.RFA"; "out.ifc", or a name
    /// with no extension, takes the IFC path.
    /// </summary>
    private readonly bool m_bIsRFA;

    /// <summary>
    /// Set by CreateRFA and closed by Dispose; it is still null if CreateRFA fails before the
    /// family document is created.
    /// </summary>
    private Document m_familyDocument;

    /// <summary>
    /// Set only after CreateRFA returns normally on the RFA path, so a failed run or an IFC run is
    /// closed without saving.
    /// </summary>
    private bool m_bOkToSave;

    public RfaCreator(Application application, string outputFileName, string cadFileName,
        string optionsFileName, bool metricUnits)
    {
        if (application == null) throw new ArgumentNullException("Application must not be null");

        m_application = application;
        m_outputFileName = outputFileName;
        m_cadFileName = cadFileName;
        m_optionsFileName = optionsFileName;
        m_bMetricUnits = metricUnits;

        string fileExtension = Path.GetExtension(m_outputFileName);
        m_bIsRFA = string.Equals(fileExtension, ".rfa", StringComparison.OrdinalIgnoreCase);
    }

    public void Run()
    {
        try
        {
            string fileType = m_bIsRFA ? "RFA" : "IFC";
            Logger.Log($"{fileType} Creation started at {DateTime.Now}.");

            // Options are read before any document is created, so a bad options file fails before
            // Revit does any work.
            ExportSettings exportSettings = ExtractSettings();

            RevitTemplateManager templateManager =
                new RevitTemplateManager(
                    m_application,
                    m_application.Language,
                    m_bMetricUnits ? DisplayUnit.Metric : DisplayUnit.ImperialFractionalInches);

            if (m_bIsRFA)
            {
                CreateRFA(templateManager, exportSettings);
                m_bOkToSave = true;
            }
            else
            {
                CreateIFC(templateManager, exportSettings);
            }

            Logger.Log($"{fileType} Created at {DateTime.Now}.");
        }
        catch (Exception e)
        {
            //Log any unhandled exception before rethrowing it to the caller.
            Logger.Log(e);
            // The rethrow leaves m_bOkToSave false, so Dispose closes the family document without
            // saving it.
            throw;
        }
    }

    /// <summary>
    /// The IFC path reuses CreateRFA by building RFA settings that carry the same Data and custom
    /// template; CreateRFA leaves the family document in m_familyDocument for CreateRVT to use.
    /// </summary>
    private void CreateIFC(RevitTemplateManager templateManager, ExportSettings exportSettings)
    {
        // check export settings
        DerivedSubstituteIFCExportSettings ifcExportSettings = exportSettings as DerivedSubstituteIFCExportSettings;
        if (ifcExportSettings == null) throw new ApplicationException("Wrong export settings.");

        // create substitute RFA
        DerivedSubstituteRFAExportSettings rfaExportSettings = new DerivedSubstituteRFAExportSettings
        {
            Data = exportSettings.Data,
            CustomFamilyTemplateFileName = exportSettings.CustomFamilyTemplateFileName
        };

        CreateRFA(templateManager, rfaExportSettings);

        // create substitute RVT
        Document revitDocument = CreateRVT(templateManager, m_familyDocument);

        string path = m_outputFileName;
        // The "N" format gives 32 hex digits without hyphens, so each run gets its own temporary
        // project file name.
        string tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rvt");

        try
        {
            // delete IFC if exists
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            // export to IFC
            revitDocument.SaveAs(tempPath);
            using (RevitTransaction transaction = new RevitTransaction(revitDocument, "Export as IFC"))
            {
                string directory = Path.GetDirectoryName(path);
                string fileName = Path.GetFileName(path);
                
                IFCExportOptions ifcOptions = new IFCExportOptions();
                
                // The requested version is mapped to an IFCVersion; an unsupported value throws,
                // which still runs the cleanup in the finally block.
                bool fio = RevitAPIWrapper.IFCFileVersionSupport(ifcExportSettings.FileVersion, out IFCVersion iFCFileVersion);
                if (!fio)
                {
                    throw new ApplicationException($"IFC File Version not supported: {ifcExportSettings.FileVersion}");
                }

                ifcOptions.FileVersion = iFCFileVersion;
                
                // Export receives the directory and file name separately, so the output name,
                // extension included, is taken from the given path.
                revitDocument.Export(directory, fileName, ifcOptions);

                transaction.Commit();
            }
        }
        finally
        {
            revitDocument.Close(false);
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
        }
    }

    /// <summary>
    /// Loads the family into a new project created from the manager's project template and places
    /// one instance of each family type. Instances are spaced 10 units apart along X (feet, Revit's
    /// internal unit), e.g. three types land at x = 0, 10 and 20.
    /// </summary>
    private Document CreateRVT(RevitTemplateManager templateManager, Document sourceDocument)
    {
        if (sourceDocument == null) throw new ArgumentNullException("sourceDocument");

        string projectTemplate = templateManager.GetRevitProjectTemplate();
        Document projectDocument = m_application.NewProjectDocument(projectTemplate);

        Family family = sourceDocument.LoadFamily(projectDocument);
        if (family == null) throw new ApplicationException("Failed to load family into project.");

        using (RevitTransaction transaction = new RevitTransaction(projectDocument, "New family instance"))
        {
            double x = 0.0, y = 0.0, z = 0.0;
            ISet<ElementId> familySymbolIds = family.GetFamilySymbolIds();

            // get all family symbols / types
            foreach (ElementId familySymbolId in familySymbolIds)
            {
                FamilySymbol familySymbol = family.Document.GetElement(familySymbolId) as FamilySymbol;
                // An inactive symbol cannot be placed, so each one is activated inside the
                // transaction before its instance is created.
                familySymbol.Activate();

                XYZ point = new XYZ(x, y, z);
                
                // create family instance of each family type
                projectDocument.Create.NewFamilyInstance(point, familySymbol, StructuralType.NonStructural);

                // increment x so that instances do not overlap
                x += 10.0;
            }

            transaction.Commit();
        }

        return projectDocument;
    }

    /// <summary>
    /// Uses the custom family template when its name is non-empty, and otherwise the manager's
    /// generic model template; a null result throws. Units are set first, then the family type and
    /// parameters are created in one transaction, followed by geometry, connectors and the
    /// component description.
    /// </summary>
    private void CreateRFA(RevitTemplateManager templateManager, ExportSettings exportSettings)
    {
        // check export settings
        DerivedSubstituteRFAExportSettings rfaExportSettings = exportSettings as DerivedSubstituteRFAExportSettings;
        if (rfaExportSettings == null) throw new ApplicationException("Wrong export settings.");

        // create family document for substitution
        string familyTemplate = rfaExportSettings.CustomFamilyTemplateFileName;
        if (string.IsNullOrEmpty(familyTemplate))
        {
            familyTemplate = templateManager.GetRevitFamilyTemplate(RevitFamilyTemplateType.GenericModel);
        }

        if (familyTemplate == null)
        {
            throw new ApplicationException("Cannot find template.");
        }
        
        Logger.Log($"Template path: {familyTemplate}");

        m_familyDocument = m_application.NewFamilyDocument(familyTemplate);

        FamilyManager familyManager = m_familyDocument.FamilyManager;

        Logger.Log("Family Document created.");
        
        IRevitObjectFactory revitObjectFactory = new RevitObjectFactory(m_familyDocument, m_application.Create);
        IRevitElementManager revitElementManager = new RevitElementManager(m_familyDocument);
        RevitUtils revitUtils = new RevitUtils(m_familyDocument);

        IDerivedSubstituteFamilyCreatorFactory derivedSubstituteFamilyCreatorFactory =
            new DerivedSubstituteFamilyCreatorFactory(revitElementManager, revitObjectFactory, revitUtils);

        // ensure that the document unit is aligned with computer region and language settings
        // e.g. number formats dwith fraction foot and cannot be used by family parameters
        SetProjectUnits(m_familyDocument, revitObjectFactory);

        // create parameters
        DerivedSubstituteData data = exportSettings.Data;
        using (RevitTransaction transaction = new RevitTransaction(revitObjectFactory.Document,
                   "Create family parameters"))
        {
            // create family type
            Logger.Log($"Creating family type {data.SingleFamilyType}");
            // The family type must exist before the parameters are created so that the parameters
            // have a type to receive their values.
            FamilyType newType = familyManager.NewType(data.SingleFamilyType);

            // create parameters
            CreateParameters(familyManager, derivedSubstituteFamilyCreatorFactory.GetFamilyParameterCreator(),
                data.Parameters);
            transaction.Commit();
        }

        // create geometry
        Matrix orientationMatrix = new Matrix();
        if (data.BimComponentDescription != null)
        {
            orientationMatrix = data.BimComponentDescription.Orientation;
        }

        IMatrixCreator matrixCreator = derivedSubstituteFamilyCreatorFactory.GetMatrixCreator();
        Transform transform = matrixCreator.Create(orientationMatrix);
        Logger.Log(transform);

        IDerivedSubstituteGeometriesCreator geometriesCreator =
            derivedSubstituteFamilyCreatorFactory.GetGeometriesCreator();
            
        // The CAD file is copied into the log before geometry creation, so it is kept even if that
        // step throws.
        Logger.CopyFile(m_cadFileName);
        
        geometriesCreator.Create(m_cadFileName, m_familyDocument, transform, true);

        // get creators
        IConnectorCreator connectorCreator = derivedSubstituteFamilyCreatorFactory.GetConnectorCreator();
        IConnectorLinkCreator connectorLinkCreator = derivedSubstituteFamilyCreatorFactory.GetConnectorLinkCreator();

        // create connectors
        CreateConnectors(connectorCreator, data.Connectors, connectorLinkCreator, data.ConnectorLinks);

        // add component descriptions
        if (data.BimComponentDescription != null)
        {
            IComponentDescriptionCreator componentDescriptionCreator =
                derivedSubstituteFamilyCreatorFactory.GetComponentDescriptionCreator();
            componentDescriptionCreator.Create(data.BimComponentDescription, familyManager);
        }

        // done, do not dispose family document here
    }

    /// <summary>
    /// The whole options file is read as one string and deserialized into the RFA or IFC settings
    /// type, chosen by m_bIsRFA; CreateRFA and CreateIFC then check that the settings have the type
    /// they expect.
    /// </summary>
    private ExportSettings ExtractSettings()
    {
        string optionsString = File.ReadAllText(m_optionsFileName);

        // log settings
        Logger.Log("Export Settings:");
        
        Logger.CopyFile(m_optionsFileName);

        if (m_bIsRFA)
        {
            return XmlStringSerializer.FromXmlString<DerivedSubstituteRFAExportSettings>(optionsString);
        }

        return XmlStringSerializer.FromXmlString<DerivedSubstituteIFCExportSettings>(optionsString);
    }

    /// <summary>
    /// Imports the DWG into the given view, copies the imported element within the same document
    /// with the transform applied, and then deletes the original, so only the transformed copy
    /// remains. If the import returns InvalidElementId, nothing is copied or deleted.
    /// </summary>
    private static void ImportDWGToView3D(Document revitDocument, string dwgFilePath, View3D view3D, Transform transform)
    {
        DWGImportOptions options = new DWGImportOptions { AutoCorrectAlmostVHLines = true };

        // the imported DWG cube line CS is different from Revit cube line CS
        ElementId importedDWGId;
        revitDocument.Import(dwgFilePath, options, view3D, out importedDWGId);
        if (importedDWGId != ElementId.InvalidElementId)
        {
            List<ElementId> importedDWGIds = new List<ElementId> { importedDWGId };

            // transform it back then copy to the new family document
            CopyPasteOptions cpopts = new CopyPasteOptions();
            ElementTransformUtils.CopyElements(revitDocument, importedDWGIds, revitDocument, transform, cpopts);

            // delete imported DWG
            revitDocument.Delete(importedDWGId);
        }
    }

    /// <summary>
    /// For a family document, this returns the first 3D view found, or null if there is none. For
    /// other documents, it returns the first printable 3D view and creates an isometric one if none
    /// exists. The view found is switched to Realistic when its display style can be changed.
    /// </summary>
    private static View3D GetAny3DView(Document doc, bool isRfa)
    {
        View3D foundView = null;

        // find any existing 3D view
        FilteredElementCollector collector = new FilteredElementCollector(doc);
        collector.OfClass(typeof(View3D));
        IList<Element> elements = collector.ToElements();
        // The collector is filtered to View3D, so every element can be cast in the loop.
        foreach (View3D view in elements)
        {
            if (view.ViewType == ViewType.ThreeD)
            {
                if (isRfa)
                {
                    foundView = view;
                    break;
                }
                else
                {
                    if (view.CanBePrinted)
                    {
                        foundView = view;
                        break;
                    }
                }
            }
        }

        // create a new isometric 3D view if none existed for non-RFA documents
        if (!isRfa && foundView == null)
        {
            foundView = CreateISOView(doc);
        }

        if (foundView != null && foundView.CanModifyDisplayStyle())
        {
            foundView.DisplayStyle = DisplayStyle.Realistic;
        }

        return foundView;
    }

    /// <summary>
    /// Returns the first ViewFamilyType whose family is ThreeDimensional, and throws
    /// ArgumentException if the document has none.
    /// </summary>
    private static ElementId FindView3DFamilyType(Document doc)
    {
        // find View Family Type for the new 3D view
        FilteredElementCollector collector = new FilteredElementCollector(doc);

        collector.OfClass(typeof(ViewFamilyType));
        foreach (Element element in collector)
        {
            ViewFamilyType viewFamilyType = element as ViewFamilyType;
            if (viewFamilyType != null && viewFamilyType.ViewFamily == ViewFamily.ThreeDimensional)
            {
                return element.Id;
            }
        }

        throw new ArgumentException("Cannot find View Family Type for 3D view");
    }

    private static View3D CreateISOView(Document doc)
    {
        ElementId view3DFamilyTypeId = FindView3DFamilyType(doc);

        // create a new isometric 3D view
        return View3D.CreateIsometric(doc, view3DFamilyTypeId);
    }

    /// <summary>
    /// Sets every printable view that is not 3D, and whose display style can be changed, to
    /// hidden-line display.
    /// </summary>
    private static void SetToHiddenLine(Document doc)
    {
        FilteredElementCollector collector = new FilteredElementCollector(doc);
        collector.OfClass(typeof(View));
        IList<Element> elements = collector.ToElements();
        foreach (View view in elements)
        {
            if (view.ViewType != ViewType.ThreeD && view.CanBePrinted && view.CanModifyDisplayStyle())
            {
                view.DisplayStyle = DisplayStyle.HLR;
            }
        }
    }

    /// <summary>
    /// On the save path, the finally block clears the document and the flag, so a second Dispose
    /// call goes to the branch at the end, where the null-conditional Close does nothing.
    /// </summary>
    public void Dispose()
    {
        if (m_bOkToSave)
        {
            Logger.Log($"Saving {m_outputFileName} ...");
            // delete the file first or saveas will fail
            if (File.Exists(m_outputFileName))
            {
                File.Delete(m_outputFileName);
            }

            try
            {
                SaveAsOptions saveAsOptions = new SaveAsOptions();
                // When the family has no 3D view, PreviewViewId is left unset and SaveAs uses its
                // default preview.
                View3D previewView = GetPreviewView(m_familyDocument);
                if (previewView != null)
                {
                    saveAsOptions.PreviewViewId = previewView.Id;
                }

                m_familyDocument.SaveAs(m_outputFileName, saveAsOptions);
                Logger.CopyFile(m_outputFileName);
            }
            catch (Exception e)
            {
                Logger.Log(e.Message);
                // Only the exception message is logged before the rethrow, and the finally block
                // still closes the document.
                throw;
            }
            finally
            {
                Logger.Log("Closing Revit Document");
                m_familyDocument.Close(false);
                m_familyDocument = null;
                m_bOkToSave = false;
                Logger.Log("===========================================");
            }

            return;
        }

        Logger.Log("Closing Revit Document");
        // Reached for IFC runs and failed RFA runs: the family document is closed without saving,
        // or skipped if it was never created.
        m_familyDocument?.Close(false);
    }

    /// <summary>
    /// Returns the first 3D view in the family document, or null if it has none.
    /// </summary>
    private static View3D GetPreviewView(Document familyDocument)
    {
        // find any existing 3D view
        View3D previewView = null;
        FilteredElementCollector collector = new FilteredElementCollector(familyDocument);
        collector.OfClass(typeof(View3D));
        IList<Element> elements = collector.ToElements();
        foreach (View3D view in elements)
        {
            if (view.ViewType == ViewType.ThreeD)
            {
                previewView = view;
                break;
            }
        }

        return previewView;
    }
}
}
