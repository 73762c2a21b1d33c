using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Factory class for creating some of the IfcRoot object types. 
    /// Polishes over some common member assignments.
    /// </summary>
    class IfcRootElementFactory<T> where T : IfcRoot, new()
    {
        /// <summary>
        /// Creates an IfcRoot descendant, assigning the member variables sent as parameters
        /// </summary>
        /// <param name="name">Object name</param>
        /// <param name="description">Object description</param>        
        /// <param name="guid">IfcGloballyUniqueId</param>
        /// <returns> </returns>
        public T MakeElement(string name, string description, IfcGloballyUniqueId guid)
        {
            // The object is built as IfcRoot and cast back to T. The new() constraint guarantees
            // the cast never yields null.
            IfcRoot rootElem = new T();
            rootElem.Name = name;
            rootElem.Description = description;
            // Every element made here shares the one owner history from ContextIFC.
            rootElem.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            rootElem.GlobalId = guid;

            return rootElem as T;
        }
    }
}
