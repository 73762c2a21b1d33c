using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.Schema
{
	/// <summary>
	/// One node of the schema tree: a property's typeids, its context and its child properties
	/// keyed by id.
	/// </summary>
	public class SchemaProperty
	{
		// properties keyed with key in the schema
		public Dictionary<string, SchemaProperty> Properties { get; set; } = new Dictionary<string, SchemaProperty>();

		// typeids of the properties -> all the subtypes of the current property
		public List<string> Typeids { get; set; } = new List<string>();

		// constructors
		public SchemaProperty(PolymorphismType idType, CONTEXT_TYPE context, List<string> typeids)
		{
			IdType = idType;
			Context = context;
			// The list passed in is kept by reference, not copied.
			Typeids = typeids;
			IsPrimitive = false;
		}

		/// <summary>
		/// Builds a single-typeid concrete node with no context and no children.
		/// </summary>
		public SchemaProperty(string typeid)
		{
			IdType = PolymorphismType.Concrete;
			Typeids.Add(typeid);
			Context = CONTEXT_TYPE.CONTEXT_SINGLE;
			IsPrimitive = false;
		}

		public PolymorphismType IdType { get; set; }

		public CONTEXT_TYPE Context { get; set; }

		public PrimitiveDataType PrimitiveDataType{ get; set; }
		public bool IsPrimitive { get; set; }
	}
}
