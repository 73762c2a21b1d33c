// Stand-in for the CAD host's data-model API: ParameterValue, the value of a parameter held apart from any element.
namespace Autodesk.Revit.DB
{
    public class ParameterValue : APIObject
    {

        /// <summary>A copy of the value.</summary>
        public ParameterValue Copy() => (ParameterValue)MemberwiseClone();
    }
}
