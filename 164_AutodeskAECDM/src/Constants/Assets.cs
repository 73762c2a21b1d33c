namespace Autodesk.AECDM.DataTypes.Constants.Assets
{
    /// <summary>
    /// Type ids of the asset entities this part writes.
    /// </summary>
    public static class AssetTypeIds
    {
        public const string ScenarioModel = TypeIds.Aec.Forma.ScenarioModel;
    }
}
