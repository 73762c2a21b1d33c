// Stand-in for the visual-programming host's node attributes: IsVisibleInDynamoLibraryAttribute, whether a member shows in the node library.
using System;

namespace Autodesk.DesignScript.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public class IsVisibleInDynamoLibraryAttribute : Attribute
    {
        public IsVisibleInDynamoLibraryAttribute(bool visible) => Visible = visible;

        public bool Visible { get; }
    }
}
