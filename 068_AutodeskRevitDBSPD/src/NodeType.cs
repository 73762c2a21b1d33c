namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// The kind of node whose geometry is being collapsed into the scene.
    /// </summary>
    public enum NodeType
    {
        Element,
        Instance,
        LinkedModel,
        Linkedlink,
        RPC
    }
}
