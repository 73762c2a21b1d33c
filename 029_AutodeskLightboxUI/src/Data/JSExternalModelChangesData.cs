namespace Autodesk.LightboxUI
{
    /// <summary>
    /// How many associated elements of the current cloud model were added, modified and deleted.
    /// </summary>
    public class JSExternalModelChangesData
    {
        public int AddedElementsNo { get; set; }
        public int ModifiedElementsNo { get; set; }
        public int DeletedElementsNo { get; set; }
    }
}
