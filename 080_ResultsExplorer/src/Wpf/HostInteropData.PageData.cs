using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Newtonsoft.Json;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Addin;

namespace ResultsExplorer.Wpf
{
    /// <summary>
    /// Property names are lower camel case so they match the JSON the page reads and writes.
    /// </summary>
    public class ResultTypeSelection
    {
        /// <summary>
        /// Ordered list of all active result type states.
        /// </summary>
        public List<string> activeStates { get; set; } = new List<string>();

        /// <summary>
        /// Ids of all selected load cases.
        /// </summary>
        public List<string> selectedLoadCasesIds { get; set; } = new List<string>();
    }

    public class ResultSetBaseData
    {
        /// <summary>
        /// GUID of the Result Set in the document
        /// </summary>
        public String Guid { get; set; } = string.Empty;
        /// <summary>
        /// Model Name currently connected to Result Set
        /// </summary>
        public string ModelName { get; set; } = string.Empty;
        /// <summary>
        /// Result obj name
        /// </summary>
        public String ResultName { get; set; } = string.Empty;
        /// <summary>
        /// Analysis Name for which the result was created through tool running
        /// </summary>
        public String AnalysisName { get; set; } = string.Empty;

        /// <summary>
        /// Actual type of results. It is a unique id which identifies the result.
        /// </summary>
        public string ResultType { get; set; } = string.Empty;
        /// <summary>
        /// Time of result obj creation
        /// </summary>
        public string CreationTime { get; set; } = string.Empty;
        /// <summary>
        /// Status of the results, None if no error, else it indicates errors.
        /// </summary>
        public string Status { get; set; } = string.Empty;

        /// <summary>
        /// Provide Vendor Name that generated the result.
        /// </summary>
        public string ResultVendor { get; set; } = string.Empty;

        /// <summary>
        /// Defined as the negation of != so the two operators cannot disagree.
        /// </summary>
        public static bool operator == (ResultSetBaseData data1, ResultSetBaseData data2) {
            return !(data1 != data2);
        }

        public static bool operator !=(ResultSetBaseData data1, ResultSetBaseData data2) {
            // Null equals only null, and null never equals an instance.
            if (ReferenceEquals(data1, null) || ReferenceEquals(data2, null))
            {
                return !ReferenceEquals(data1, data2);
            }
            bool ret = false;
            // Guid is left out, so two sets with different Guids but the same other fields compare
            // equal.
            if (data1.ModelName != data2.ModelName ||
               data1.ResultName != data2.ResultName ||
               data1.AnalysisName != data2.AnalysisName ||
               data1.ResultType != data2.ResultType ||
               data1.CreationTime != data2.CreationTime ||
               data1.Status != data2.Status ||
               data1.ResultVendor != data2.ResultVendor )
            {
                ret = true;
            }      
            return ret;
        }

        /// <summary>
        /// Equals and GetHashCode call the object base versions, so they use reference identity and
        /// do not agree with ==. Do not rely on them in hash collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj as ResultSetBaseData);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class ResultSetData : ResultSetBaseData
    {


        public static bool operator ==(ResultSetData data1, ResultSetData data2)
        {
           return (!(data1 != data2));
        }

        /// <summary>
        /// Compare ResultSetData(detailed data) .
        /// </summary>
        /// <example>This sample shows how to call the <see cref="operator !="/>operator.
        /// <code>
        /// if (data1 != data2)
        /// {
        /// }
        /// </code>
        /// </example>
        public static bool operator !=(ResultSetData data1, ResultSetData data2)
        {
            if (ReferenceEquals(data1, null)) {
                if (ReferenceEquals(data2, null))
                {
                    return false;
                }
                return true;
            }

            if (ReferenceEquals(data2, null))
            {
                return true;
            }
            bool ret = false;
            // The full JSON comparison also covers Guid and ResultDataJson, so it is stricter than
            // the base comparison alone.
            if (
               (ResultSetBaseData)data1 != (ResultSetBaseData)data2 || //Compare the base class
               !data1.LoadCaseIds.SequenceEqual(data2.LoadCaseIds) ||
               !data1.ElementIds.SequenceEqual(data2.ElementIds) ||
               JsonConvert.SerializeObject(data1) != JsonConvert.SerializeObject(data2) // ResultDataJson is of type list, which doesn't implement SequenceEqual. Convert to string
               ) {
                ret = true;
            }       
            return ret;
        }


        public override bool Equals(object obj)
        {
            return base.Equals(obj as ResultSetData);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    
        /// <summary>
        /// Element and load ids are 64-bit values, matching ElementId.Value.
        /// </summary>
        public long[] LoadCaseIds { get; set; } = Array.Empty<long>();

        public long[] ElementIds { get; set; } = Array.Empty<long>();


        public List<DialogGridTreeResult> ResultDataJson { get; set; } = Array.Empty<DialogGridTreeResult>().ToList();


    }

    public class LoadData
    {
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Holds an ElementId as text, for example "312456", so the page does not lose precision on
        /// 64-bit ids.
        /// </summary>
        public string Id { get; set; } = string.Empty;
    }

    public class ApplicationData
    {
        public ResultSetData ResultSetData { get; set; } = new ResultSetData();
        public LoadData[] LoadsData { get; set; } = Array.Empty<LoadData>();

        public string[] LoadSelection { get; set; } = Array.Empty<string>();
        public ResultTypeSelection ResultTypeSelection { get; set; } = new ResultTypeSelection();
    }
}
