namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// A translated light and its transform within the top instance, kept to place it again for
    /// each instance of the same geometry.
    /// </summary>
    internal class LightData
    {
        public LightData(SPDElement property, Transform lightSourceTrf)
        {
            Property = property;
            LightSourceTrf = lightSourceTrf;
        }

        public SPDElement Property { get; }
        public Transform LightSourceTrf { get; }
    }
}
