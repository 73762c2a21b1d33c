using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.Schema
{
	/// <summary>
	/// This class is the implementation of a schema parser.
	/// The parser parses the schema of a given typeId in the following process:
	///		Parse the schema of the typeId and creates a SchemaProperty object with its properties
	///		While there are SchemaProperty objects in the queue, for each schema:
	///			FetchAllInheritsProperties on the given schema
	///			ExpandSubProperties on the given schema
	///			Add non primitive properties of the given schema to the queue.
	///     Prune the schema
	///     Produce a SchemaComponent object with the expanded schema and return it to the caller.
	///     
	/// FetchAllInheritsProperties:
	///		Inspect all 'inherits' from the given schema and expand all inherited schemas
	///		and append their properties to the object's properties.
	///     
	/// ExpandSubProperties:
	///		Inspect all properties of the given schema and expand the non-primitive properties.
	///		These properties are expanded but kept in the schema as values.
	/// 
	/// Prune:
	///		Cut the schema from certain schema typeId to simplify the schema, for example
	///     the schema of the double value:
	///         350.00: {
	///             value: {
	///                 Min: {...}
	///                 Max: {...},
	///                 Value: 350.00
	///             }
	///         }
	///     shoud be tailored to be:
	///         350.00: {
	///             value: 350.00
	///         }
	///
	/// </summary>
	public class SchemaParser : ISchemaParser
	{
		#region Private Properties

		// The schema depository.
		private ISchemaRepository _schemaRepo { get; }

		// Maintain a struct to store the result of parsed schema with typeId as key.
		private Dictionary<string, ISchemaComponent> _cachedComponents = new Dictionary<string, ISchemaComponent>();

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaParser class.
		/// </summary>
		/// <param name="schemaRepository">The schema repository.</param>
		public SchemaParser(ISchemaRepository schemaRepository)
		{
			_schemaRepo = schemaRepository ?? throw new ArgumentNullException(nameof(schemaRepository));
		}
		/// <summary>
		/// return validate result of a single value according to the value defined in schema.
		/// </summary>
		/// <param name="typeId">value typeId.</param>
		/// <param name="value">value.</param>
		/// <typeparam name="T">the type of value.</typeparam>
		/// <returns>validate result.</returns>
		public ValueValidationResult ValidateSchemaValue<T>(string typeId, T value)
		{
			return _schemaRepo.ValidateValue(typeId, value);
		}

		#endregion

		#region public functions
		public ISchemaComponent ParseSchema(string typeId)
		{

			// The cache is keyed by the requested typeId, which can differ from the component's
			// own typeid, as in the category case.
			if (_cachedComponents.TryGetValue(typeId, out var result))
			{
				return result;
			}
			var schema = _schemaRepo.GetSchema(typeId);
			// A typeId unknown to the repository yields null rather than an exception, and null is
			// not cached.
			if (string.IsNullOrEmpty(schema))
			{
				return null;
			}
			var jRoot = JObject.Parse(schema);
			var currentProperty = ParseSchemaProperty(jRoot);
			// Schemas that list the category parameter typeid bypass expansion and pruning and get
			// a fixed hand-built component.
			if(currentProperty.Typeids.Contains("autodesk.revit.parameter:parameter.category-2.0.1")) {
				// category workaround.
				result = GetCategorySchemaComponent("autodesk.revit.parameter:parameter.category-2.0.1");
				_cachedComponents[typeId] = result;
				return result;
			}
			ExpandSchemaProperty(currentProperty);
            SchemaPruner.PruneSchema(currentProperty);
			// Pruning must leave exactly one typeid, because a SchemaComponent carries a single
			// type id.
			if (currentProperty.Typeids.Count != 1)
			{
				throw new ArgumentException("Schema with more than one typeid!");
			}
			result = new SchemaComponent(currentProperty.Typeids[0]);
			result.SetProperties(currentProperty.Properties);
			_cachedComponents[typeId] = result;
			return result;

        }
		#endregion


		#region Private Methods

		/// <summary>
		/// With a referenced property, grab all its inherited properties and append them
		/// to the properties of the current property.
		/// </summary>
		/// <param name="currentProperty"></param>
		private void ExpandSchemaProperty(SchemaProperty currentProperty)
		{
			// A property with several concrete typeids cannot pick one schema to expand, so it is
			// left as is.
			if (IsPolymorphic(currentProperty))
			{
				return;
			}
			var typeid = currentProperty.Typeids[0];
			if (_schemaRepo.GetSchema(typeid) == null)
			{
				return;
			}
			// Breadth-first walk: each dequeued property is given its inherited and expanded
			// sub-properties before its non-primitive children are queued.
			// A child whose typeid already appears on its own path from the root is not queued.
			var q = new Queue<KeyValuePair<SchemaProperty, HashSet<string>>>();
			q.Enqueue(new KeyValuePair<SchemaProperty, HashSet<string>>(currentProperty, new HashSet<string> { typeid }));
			while (q.Count > 0)
			{
				var entry = q.Dequeue();
				var property = entry.Key;
				FetchAllInheritsProperties(property);
				ExpandSubProperties(property);
				foreach (var p in property.Properties)
				{
					if (!p.Value.IsPrimitive)
					{
						var childTypeid = p.Value.Typeids.FirstOrDefault();
						if (entry.Value.Contains(childTypeid))
						{
							continue;
						}
						var path = new HashSet<string>(entry.Value) { childTypeid };
						q.Enqueue(new KeyValuePair<SchemaProperty, HashSet<string>>(p.Value, path));
					}
				}
			}
			return;
        }

		/// <summary>
		/// Grab all the properties inherited by the schema typeid of the current schema property 
		/// and append them to the properties of the current property.
		/// </summary>
		/// <param name="currentProperty"></param>
        private void FetchAllInheritsProperties(SchemaProperty currentProperty)
		{
			// Since we might have duplicated classes inherit from one class in the inheritance tree
			// use a BFS traversal to explore the whole tree but avoid duplicated concrete class types.
			if (IsPolymorphic(currentProperty))
			{
				return;
			}
			var inherits = new Queue<string>();
			// Queues the typeids from the "inherits" array of the given property's schema; it is
			// reused for every ancestor, so the whole inheritance tree is walked.
			var append = new Action<SchemaProperty, Queue<string>>((schemaProperty, queue) =>
			{
				var typeid = schemaProperty.Typeids[0];
				var schema = _schemaRepo.GetSchema(typeid);
				if (schema == null)
				{
					return;
				}
				var root = JObject.Parse(schema);

				var inheritsProperty = (JArray)root["inherits"];
				if (inheritsProperty == null)
				{
					return;
				}


				foreach (var inherit in inheritsProperty.ToObject<List<string>>())
				{
					queue.Enqueue(inherit);
				}
				return;
			});

			append(currentProperty, inherits);

			// Starting from the property's own entries means its own keys shadow inherited ones of
			// the same id.
			var allSubProperties = new Dictionary<string, SchemaProperty>(currentProperty.Properties);
			while (inherits.Count > 0)
			{
				var tid = inherits.Dequeue();
				var schema = _schemaRepo.GetSchema(tid);
				if (schema != null)
				{
					var root = JObject.Parse(schema);
					var inheritProperty = ParseSchemaProperty(root);
					foreach (var inheritSchema in inheritProperty.Properties)
					{
						// The first definition reached in breadth-first order wins, so nearer
						// ancestors take precedence over farther ones.
						if (!allSubProperties.ContainsKey(inheritSchema.Key))
						{
							allSubProperties[inheritSchema.Key] = inheritSchema.Value;
						}
					}
					// Ancestors of this ancestor are queued after it, continuing the breadth-first
					// walk; no visited set is kept.
					append(inheritProperty, inherits);
				}
			}
			currentProperty.Properties = allSubProperties;
        }

		/// <summary>
		/// Expand the properties of the current schema property if it has a property 
		/// that is not primitive.
		/// </summary>
		/// <param name="currentProperty"></param>
        private void ExpandSubProperties(SchemaProperty currentProperty)
        {
            // Iterates over a copy so replacing sub-property contents does not disturb the
            // enumeration.
            var oldProperties = new Dictionary<string, SchemaProperty>(currentProperty.Properties);
			foreach (var kvp in oldProperties)
			{
				if (!kvp.Value.IsPrimitive && !IsPolymorphic(kvp.Value))
				{
					var schema = _schemaRepo.GetSchema(kvp.Value.Typeids[0]);
					if (schema != null)
					{
						var root = JObject.Parse(schema);
						var v = ParseSchemaProperty(root);
						// Only the properties are replaced; the child's typeids, context and
						// polymorphism kind are kept.
						kvp.Value.Properties = v.Properties;
					}
				}
			}
        }

		/// <summary>
		/// Parse JObject to SchemaProperty.
		/// </summary>
		/// <param name="jRoot"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentException"></exception>
		private SchemaProperty ParseSchemaProperty(JObject jRoot)
		{
			var typeId = jRoot["typeid"]?.Value<string>();
			if (typeId == null)
			{
				// This should never happen.
				throw new ArgumentException("Invalid schema without typeid!");
			}

			var tempSchemaProperty = new SchemaProperty(typeId);
			// Primitive status comes only from the typeid, so a schema whose typeid names a
			// primitive type or an enum is marked primitive.
			tempSchemaProperty.PrimitiveDataType = GetPrimitiveDataType(tempSchemaProperty);
			if(tempSchemaProperty.PrimitiveDataType != PrimitiveDataType.None)
			{
                tempSchemaProperty.IsPrimitive = true;

            }

			if (jRoot.Property("properties") != null)
			{
				var properties = (JArray)jRoot["properties"];
				var result = new Dictionary<string, SchemaProperty>();
				foreach (var property in properties)
				{
					// Every entry in "properties" must carry an "id"; a later entry with the same
					// id replaces an earlier one.
					var id = property["id"].Value<string>();
					var typeIds = new List<string>();
					CONTEXT_TYPE contextType = CONTEXT_TYPE.CONTEXT_SINGLE;
					PolymorphismType idType = PolymorphismType.Concrete;

					var _typeid = property["typeid"]?.Value<string>();
					if (_typeid != null)
					{
						typeIds.Add(_typeid);
					}

					// Alternatives are appended after any direct typeid, so Typeids[0] is the
					// direct typeid when one is given.
					if (property["anyOf"]?.Value<JArray>() is JArray anyOf && anyOf != null)
					{
						foreach (var anyOfSubtype in anyOf)
						{
							var implementation = anyOfSubtype?["typeid"]?.Value<string>();
							if (!string.IsNullOrEmpty(implementation))
							{
								typeIds.Add(implementation);
								idType = PolymorphismType.AnyOf;
							}
						}
					}

					// When both anyOf and oneOf list types, OneOf is checked last and decides the
					// polymorphism kind.
					if (property["oneOf"]?.Value<JArray>() is JArray oneOf && oneOf != null)
					{
						foreach (var oneOfSubtype in oneOf)
						{
							var implementation = oneOfSubtype?["typeid"]?.Value<string>();
							if (!string.IsNullOrEmpty(implementation))
							{
								typeIds.Add(implementation);
								idType = PolymorphismType.OneOf;
							}
						}
					}

					contextType = CONTEXT_TYPE.CONTEXT_SINGLE;
					var context = property["context"]?.Value<string>();
					if (!string.IsNullOrEmpty(context))
					{
						// Any context other than "array" or "map" stays single.
						if (context == "array")
						{
							contextType = CONTEXT_TYPE.CONTEXT_ARRAY;
						}
						if (context == "map")
						{
							contextType = CONTEXT_TYPE.CONTEXT_MAP;
						}
					}

					var schemaProperty = new SchemaProperty(idType, contextType, typeIds);
                    schemaProperty.PrimitiveDataType = GetPrimitiveDataType(schemaProperty);
                    if (schemaProperty.PrimitiveDataType != PrimitiveDataType.None)
                    {
                        schemaProperty.IsPrimitive = true;

                    }
                    result[id] = schemaProperty;
				}
				tempSchemaProperty.Properties = result;
			}

			return tempSchemaProperty;
        }

		// Shorten values specified in this schema typeid into the given path, other values are pruned.
		// This is specified for reference type since Revit needs the simpler string to retrieve elements, we need to cut the value part off the schema tree result.
		private static SchemaComponent GetCategorySchemaComponent(string categoryParamTypeId) {
			// Builds data.value with "$typeid" as a string and "$value" as a non-primitive leaf;
			// the parameter id is ignored beyond naming the component.
			var result = new SchemaComponent(categoryParamTypeId);
			var value = new SchemaProperty("Category");
			var valueCategoryTypeId = new SchemaProperty("CategoryTypeId");
			valueCategoryTypeId.IsPrimitive = true;
			valueCategoryTypeId.PrimitiveDataType = PrimitiveDataType.String;
            value.Properties.Add("$typeid", valueCategoryTypeId);
            value.Properties.Add("$value", new SchemaProperty("CategoryValue"));
            var data = new SchemaProperty("autodesk.revit.spec:category-2.0.1");
			data.Properties.Add("value", value);

			var temp = new Dictionary<string, SchemaProperty>();
			temp["data"] = data;
			result.SetProperties(temp);

			return result;
		}

        /// <summary>
        /// return whether a schemaProperty is poymorphic or not.
        /// </summary>
        /// <param name="schemaProperty"></param>
        /// <returns></returns>
        private bool IsPolymorphic(SchemaProperty schemaProperty)
        {
            // Only more-than-one or zero typeids with the Concrete kind count; AnyOf and OneOf
            // lists are not treated as polymorphic here.
            return (schemaProperty.Typeids.Count != 1 && schemaProperty.IdType == PolymorphismType.Concrete) ? true : false;
        }

       private PrimitiveDataType GetPrimitiveDataType(SchemaProperty schemaProperty)
        {
            if(IsPolymorphic(schemaProperty))
            {
                return PrimitiveDataType.None;
            }
            var typeid = schemaProperty.Typeids[0];
            // An enum typeid is mapped to Enum only if its repository schema declares schemaType
            // "enum"; the schema is parsed on each check.
            if(typeid != null && typeid.Contains(".enum:") && JObject.Parse(_schemaRepo.GetSchema(typeid)).GetValue("schemaType")?.Value<string>() == "enum")
            {
                return PrimitiveDataType.Enum;
            }
            // Any other typeid is primitive only when it parses as a PrimitiveDataType member
            // name, such as "String".
            if(Enum.TryParse(typeid, out PrimitiveDataType dataType))
            {
                return dataType;
            }
            return PrimitiveDataType.None;
        }
		#endregion
	}
}
