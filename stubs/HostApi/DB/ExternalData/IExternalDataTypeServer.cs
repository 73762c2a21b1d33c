// Stand-in for the CAD host's data-model API: IExternalDataTypeServer, a server that makes, draws and picks external data.
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.ExternalData
{
    /// <summary>
    /// Declares the calls the host makes on an external-data server. They make ExternalDataType
    /// objects from a file, a cloud id or a copy, draw and outline them in a view, check and update
    /// their version, and pick, select and recolour their objects. Objects are named by integer
    /// keys, which GetObjectKey and GetExternalObjectId map to and from external ids. Only
    /// PickPolygon and SelectBySketchCurves have bodies; each returns a new empty list, so a server
    /// need not implement them.
    /// </summary>
    public interface IExternalDataTypeServer : IExternalServer
    {
        IList<ExternalDataPropertyInfo> GetTypePropertiesNames();
        ExternalDataType GetNewExternalDataType(Document doc, string filePath, CoordinationModelLinkOptions linkOptions, Transform initialTrf);
        ExternalDataType GetNewExternalDataType(Document doc, string accountId, string projectId, string fileId, string viewName, CoordinationModelLinkOptions linkOptions, Transform initialTrf, out string exceptionMessage);
        ExternalDataType GetNewExternalDataType(Document doc, bool isLocal, ExternalDataType curData);
        void DataRemoved(Document doc, ExternalDataType data);
        void Draw(Document doc, View view, DisplayStyle displayStyle, ExternalDataType data, ElementId handleInstanceId);
        Outline GetOutline(Document doc, View view, ExternalDataType data);
        ExternalDataTypeStatus GetStatus(Document doc, ElementId handleTypeId, ExternalDataType data);
        ExternalDataType GetLatestExternalData(ElementId handleTypeId, ExternalDataType data);
        void RequestUpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data);
        bool UpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data);
        void DataUnloaded(Document doc, ElementId handleTypeId, ExternalDataType data);
        void DataReloaded(Document doc, ElementId handleTypeId, ExternalDataType curData, ExternalDataType newData);
        IList<int> PickPoint(Document doc, View view, ExternalDataType data, ElementId handleInstanceId, int xCoord, int yCoord, double pickEps);
        IList<int> PickBox(Document doc, View view, ExternalDataType data, ElementId handleInstanceId, int xCoordMin, int yCoordMin, int xCoordMax, int yCoordMax);
        bool OverrideGraphicsColor(Document doc, View view, ExternalDataType data, ElementId handleInstanceId, IList<int> objectIds, Color color);
        IList<ExternalDataPropertyInfo> GetAllParameters(ExternalDataType data);
        bool ResetGraphicsColorOverride(Document doc, View view, ExternalDataType data, ElementId handleInstanceId, IList<int> objectIds);
        bool Selected(bool selected, Document doc, ExternalDataType data, ElementId handleInstanceId, IList<int> objectIds);
        bool Preselected(bool preselected, Document doc, View view, ExternalDataType data, ElementId handleInstanceId, int objectId);
        IList<ExternalDataPropertyInfo> GetObjectParameters(ExternalDataType data, int objectKey);
        string GetParameterValue(ExternalDataType data, int objectKey, string paramCategory, string paramInternalName);
        string GetExternalObjectId(ExternalDataType data, int objectKey);
        string GetExternalObjectOriginalId(ExternalDataType data, int objectKey);
        int GetObjectKey(ExternalDataType data, string externalObjectId);
        void UpdateOnDocumentOpened(Document doc);
        ExternalDataType CreateExternalDataTypeFromSourceId(Document doc, string sourceId);
        string GetObjectCategory(ExternalDataType data, int objectKey);
        /// <summary>Servers that can't pick by polygon pick nothing.</summary>
        IList<int> PickPolygon(Document doc, View view, ExternalDataType data, ElementId handleInstanceId, IList<UV> screenPolygonPoints, bool selectInside) => new List<int>();
        string GetTopicId();
        bool AdjustLocalPointForMirroring(Document doc, View view, ElementId handleInstanceId, XYZ inPoint, out XYZ adjustedPoint);
        /// <summary>Servers that can't select by sketch select nothing.</summary>
        IList<int> SelectBySketchCurves(Document doc, ExternalDataType data, ElementId handleInstanceId, IList<IList<XYZ>> curveLoopPoints) => new List<int>();
    }
}
