namespace IFC2X3
{
    /// <summary>
    /// Smoke test that only builds an object. It writes nothing and asserts nothing.
    /// </summary>
    public class Testing
    {
        /// <summary>
        /// Tests by creating objects
        /// </summary>
        public static void Test2X3()
        {
            // create an organization, set the name attribute
            new IfcOrganization().Name = (IfcLabel)"Example Organization";
        }
    }
}
