// Stand-in for the visual-programming host's node attributes: MultiReturnAttribute, the output port names of a node returning a dictionary.
using System;
using System.Collections.Generic;

namespace Autodesk.DesignScript.Runtime
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.ReturnValue, AllowMultiple = true)]
    public class MultiReturnAttribute : Attribute
    {
        public MultiReturnAttribute(params string[] values) => Values = values;

        public IEnumerable<string> Values { get; }
    }
}
