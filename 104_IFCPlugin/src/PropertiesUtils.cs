/*
 * Builds IFC2X3 property entities (single values, value lists, enumerations, enumerated values and
 * property sets) and a faceted boundary representation from a modeler body. The property helpers
 * take a target IFC value type and a raw object, and convert the object with System.Convert or a
 * string cast. The three list-based helpers share one private conversion routine. Every property
 * helper adds its entity to the shared early-binding instance model, except
 * CreatePropertyListValue when its list is empty and the brep converter, which registers nothing.
 * A typical caller creates single values, collects them into a list, wraps them in a property set
 * and then links that set to objects through a defines-by-properties relationship.
 */
using System;
using System.Collections.Generic;

using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;

using IFC2X3;

namespace IFCPlugin
{

    // Supplementary class to create IFC standard property set
    // used for extending the available IFC properties
    //
    internal class PropertiesUtils
    {
        /// <summary>
        /// Gives the set a new global id (the null argument means no source object) and the owner
        /// history held by the ContextIFC singleton at call time, then registers it.
        /// </summary>
        public static IfcPropertySet CreatePropertySet(string name,
                                                       string description,
                                                       List<IfcProperty> listProp)
        {
            IfcPropertySet ifcPropertySet = new IfcPropertySet();

            ifcPropertySet.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
            ifcPropertySet.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcPropertySet.Name = name;

            ifcPropertySet.Description = description;
            ifcPropertySet.HasProperties = listProp;   

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcPropertySet);


            return ifcPropertySet;
        }


        public static IfcPropertySingleValue CreatePropertySingleValue(string name,
                                                                       string description,
                                                                       Type type,
                                                                       object value,
                                                                       IfcUnit unit)
        {
            IfcPropertySingleValue ifcPropSingleValue = new IfcPropertySingleValue();

            ifcPropSingleValue.Name = name;
            // A null description leaves the Description property at its default instead of
            // overwriting it.
            if (description != null)
            {
                ifcPropSingleValue.Description = description;
            }

            // A failed conversion is swallowed; the property is still added to the instance model,
            // but without a nominal value.
            try
            {
                IfcValue ifcValue;

                // Compares exact Type objects, so a subclass of a listed IFC type falls through to
                // no nominal value.
                if (type == typeof(IfcLabel))
                {
                    ifcValue = new IfcValue();
                    // The "as string" cast gives a null label for a non-string value, such as a
                    // boxed int, without throwing.
                    ifcValue.Value = new IfcLabel { Value = value as string };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcInteger))
                {
                    ifcValue = new IfcValue();
                    // Convert.ToInt32 rounds a double to the nearest even integer (2.5 becomes 2,
                    // 3.5 becomes 4). It throws on a non-numeric string or a value outside the
                    // Int32 range, which lands in the catch below.
                    ifcValue.Value = new IfcInteger { Value = Convert.ToInt32(value) };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcReal))
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcReal { Value = Convert.ToDouble(value) };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcPositiveLengthMeasure))
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcPositiveLengthMeasure { Value = Convert.ToDouble(value) };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcBoolean))
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcBoolean { Value = Convert.ToBoolean(value) };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcTimeStamp))
                {
                    ifcValue = new IfcValue();
                    // Convert.ToDateTime parses a string value, and a null value gives
                    // DateTime.MinValue. The result of GetTimeStamp is narrowed with an int cast
                    // before it is stored.
                    ifcValue.Value = new IfcTimeStamp { Value = (int)IfcTimeStamp.GetTimeStamp(Convert.ToDateTime(value)) };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcIdentifier))
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcIdentifier() { Value = value as string };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcPlaneAngleMeasure))
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcPlaneAngleMeasure { Value = Convert.ToDouble(value) }; ;
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                else if (type == typeof(IfcCountMeasure))
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcCountMeasure() { Value = Convert.ToInt32(value) };
                    ifcPropSingleValue.NominalValue = ifcValue;
                }
                // The unit is set on both paths, so a property whose value failed to convert still
                // carries the caller's unit.
                ifcPropSingleValue.Unit = unit;

                EbInstanceModel.EarlyBindingInstanceModel.Add(ifcPropSingleValue);
              
            }
            catch (Exception)
            {
                // NominalValue is only assigned after its wrapper is built, so when a conversion
                // throws, the property keeps no value at all rather than a partial one.
                ifcPropSingleValue.Unit = unit;
                EbInstanceModel.EarlyBindingInstanceModel.Add(ifcPropSingleValue);
            }

            return ifcPropSingleValue;

        }

        /// <summary>
        /// Uses the same type mapping as CreatePropertySingleValue, but has no IfcCountMeasure
        /// branch and no try/catch. A failed conversion therefore propagates to the caller and no
        /// list is returned. When the type matches no branch, the result is an empty list, and
        /// values is never enumerated.
        /// </summary>
        private static List<IfcValue> ConvertValueToListIfcValue(Type type, List<object> values)
        {
            // Output order follows input order: element i of the result wraps values[i].
            List<IfcValue> ifcListValues = new List<IfcValue>();

            IfcValue ifcValue;
            if (type == typeof(IfcLabel))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcLabel { Value = val as string };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcInteger))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcInteger { Value = Convert.ToInt32(val) };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcReal))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcReal { Value = Convert.ToDouble(val) };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcPositiveLengthMeasure))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcPositiveLengthMeasure { Value = Convert.ToDouble(val) };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcBoolean))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcBoolean { Value = Convert.ToBoolean(val) };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcTimeStamp))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcTimeStamp { Value = (int)IfcTimeStamp.GetTimeStamp(Convert.ToDateTime(val)) };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcIdentifier))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcIdentifier() { Value = val as string };
                    ifcListValues.Add(ifcValue);
                }
            }
            else if (type == typeof(IfcPlaneAngleMeasure))
            {
                foreach (object val in values)
                {
                    ifcValue = new IfcValue();
                    ifcValue.Value = new IfcPlaneAngleMeasure { Value = Convert.ToDouble(val) };

                    ifcListValues.Add(ifcValue);
                }
            }

            return ifcListValues;
        }
        /// <summary>
        /// The entity is returned to the caller in every case, but it is added to the instance
        /// model only when conversion produced at least one value. For example, passing
        /// typeof(IfcCountMeasure) gives an empty list, so nothing is registered.
        /// </summary>
        public static IfcPropertyListValue CreatePropertyListValue(string name,
                                                                   string description,
                                                                   Type type,
                                                                   List<object> values,
                                                                   IfcUnit unit)
        {
            IfcPropertyListValue ifcPropListValue = new IfcPropertyListValue();

            ifcPropListValue.Name = name;
            if (description != null)
            {
                ifcPropListValue.Description = description;
            }

            ifcPropListValue.ListValues = ConvertValueToListIfcValue(type, values);
            ifcPropListValue.Unit = unit;

            // Either an empty values list or an unmapped type gives Count 0 here.
            if (ifcPropListValue.ListValues.Count != 0)
            {
                EbInstanceModel.EarlyBindingInstanceModel.Add(ifcPropListValue);
            }
            return ifcPropListValue;
        }

        /// <summary>
        /// Unlike the list-value helper, this registers the entity even when the converted
        /// enumeration values are empty. The reference is typically an entity returned by
        /// CreatePropertyEnumeration.
        /// </summary>
        public static IfcPropertyEnumeratedValue CreatePropertyEnumeratedValue(string name,
                                                                               string description,
                                                                               Type type,
                                                                               List<object> values,
                                                                               IfcPropertyEnumeration enumerationReference)
        {
            IfcPropertyEnumeratedValue ifcPropEnumVal = new IfcPropertyEnumeratedValue();

            ifcPropEnumVal.Name = name;
            if (description != null)
            {
                ifcPropEnumVal.Description = description;
            }
            ifcPropEnumVal.EnumerationValues = ConvertValueToListIfcValue(type, values);
            ifcPropEnumVal.EnumerationReference = enumerationReference;

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcPropEnumVal);
           
            return ifcPropEnumVal;
        }

        /// <summary>
        /// Defines the allowed values that enumerated-value properties can point to through
        /// EnumerationReference. It takes no description, and it registers the entity even when the
        /// converted list is empty.
        /// </summary>
        public static IfcPropertyEnumeration CreatePropertyEnumeration(string name, 
                                                                       Type type, 
                                                                       List<object> values, 
                                                                       IfcUnit unit)
        {
            IfcPropertyEnumeration ifcPropEnum = new IfcPropertyEnumeration();

            ifcPropEnum.Name = name;
            ifcPropEnum.EnumerationValues = ConvertValueToListIfcValue(type, values);
            ifcPropEnum.Unit = unit;

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcPropEnum);

            return ifcPropEnum;
        }

        /// <summary>
        /// Convert a modeler body to an Ifc Brep
        /// </summary>
        /// <param name="body">Modeler body</param>
        /// <returns>Ifc brep</returns>
        public static IfcFacetedBrep ConvertModelerToIfcBrep(ModelerBody body)
        {
            // When the body reports no vertices or no faces, the brep comes back with Outer unset.
            // None of the shell, face, bound, loop or point entities built here are added to the
            // instance model.
            IfcFacetedBrep ifcBrep = new IfcFacetedBrep();

            Point3d[] vertex;
            ModelerBody.FaceInfo[] faceInfos;

            // getBrepInfo fills a vertex array and per-face contours that refer to those vertices
            // by index.
            body.getBrepInfo(out vertex, out faceInfos);

            if (vertex != null && faceInfos != null)
            {
                // The vertices are converted once, so faces that share a vertex share the same
                // IfcCartesianPoint. Contour indices are applied to this list directly, so it must
                // be addressed by the positions of the body's vertex array. For example, an outer
                // contour of {0, 1, 2, 3} uses the first four converted points.
                List<IfcCartesianPoint> ifcVertices = vertex.ToIfcCartesianPoints();
               
                IfcClosedShell outerShell = new IfcClosedShell();                
                ifcBrep.Outer = outerShell;

                outerShell.CfsFaces = new List<IfcFace>();
                foreach (ModelerBody.FaceInfo faceInfo in faceInfos)
                {
                    IfcFace ifcFace = new IfcFace();
                    outerShell.CfsFaces.Add(ifcFace);
                    ifcFace.Bounds = new List<IfcFaceBound>();
                    IfcFaceOuterBound outerBound = new IfcFaceOuterBound();
                    ifcFace.Bounds.Add(outerBound);
                    // An orientation of true means the loop is used in the order its points are
                    // listed.
                    outerBound.Orientation = true;

                    IfcPolyLoop ifcLoop = new IfcPolyLoop();
                    outerBound.Bound = ifcLoop;
                    ifcLoop.Polygon = new List<IfcCartesianPoint>();
                    foreach (int idx in faceInfo.OuterContour)
                    {
                        ifcLoop.Polygon.Add(ifcVertices[idx]);
                    }

                    // Faces without holes may report null here. Each inner contour becomes its own
                    // IfcFaceBound, added after the face's outer bound.
                    if (faceInfo.InnerContours != null)
                    {
                        foreach (int[] innerContour in faceInfo.InnerContours)
                        {
                            IfcFaceBound innerBound = new IfcFaceBound();                            
                            ifcFace.Bounds.Add(innerBound);
                            innerBound.Orientation = true;

                            IfcPolyLoop ifcLoop2 = new IfcPolyLoop();
                            innerBound.Bound = ifcLoop2;
                            ifcLoop2.Polygon = new List<IfcCartesianPoint>();

                            foreach (int idx in innerContour)
                            {
                                ifcLoop2.Polygon.Add(ifcVertices[idx]);
                            }
                        }
                    }

                }
            }
            return ifcBrep;
        }
    }
}
