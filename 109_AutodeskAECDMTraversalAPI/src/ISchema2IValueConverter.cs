/*
 * Declares the conversion of a schema component, with optional parameter proxies keyed by property
 * name, into a complex value.
 */
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Collections.Generic;

namespace Autodesk.AECDM.TraversalAPI
{
    public interface ISchema2IValueConverter
    {
        IComplexValue SchemaToIValue(ISchemaComponent schemaComp, IDictionary<string, IPrimitiveParameterProxy>? parameters = null);
    }
}
