/*
 * Converts Revit rendering data into SPD scene elements and named parameters, covering appearance
 * and rendering assets, lights, decals, the sun and sky environment, backgrounds, camera and tone
 * mapping. translateAsset sets an element's type from the asset's UI category and passes each kept
 * property to TranslateProperty. TranslateProperty stores the value according to its property
 * type, then turns connected assets into child elements named "<parent>|<property>|Connected",
 * which it fetches through SPDScene and fills by calling translateAsset again. Tiling elements
 * share the scene's BaseMaterialArray and BaseMaterialMap: "base_materials" children must be
 * registered before "tiles", and "base_material_index" is resolved against that list afterwards.
 * Most public methods wrap any failure in a TranslationException carrying the item's name. Two
 * pieces of static state live outside the calls: the light group status cache held here, and the
 * per-view film sizes read from SPDExporter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Lighting;
using Autodesk.Revit.DB.Visual;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Static helpers with no instance state. The only static fields are the number culture and the
    /// cached light group status at the end of the class.
    /// </summary>
    public static class ExporterUtility
    {
        /// <summary>
        /// Searches depth first and returns the first match. The asset's own properties are checked
        /// first, then sub-assets, then assets connected to plain properties, in index order. A
        /// connected asset can also match by its own Name, so the result may be an Asset. Returns
        /// null when nothing matches.
        /// </summary>
        public static AssetProperty FindAssetByName(Asset pAsset, string assetName)
        {
            // A null asset gives a null result, typed as AssetProperty.
            if (pAsset == null)
            {
                return pAsset;
            }

            // The direct lookup runs before any descent, so a match on the current level beats a
            // deeper one with the same name.
            var property = pAsset.FindByName(assetName);
            if (property == null)
            {
                int assetSize = pAsset.Size;
                for (int i = 0; i < assetSize; ++i)
                {
                    var subAsset = pAsset.Get(i) as Asset;
                    if (subAsset != null)
                    {
                        property = FindAssetByName(subAsset, assetName);
                        if (property != null)
                        {
                            return property;
                        }
                    }
                    else
                    {
                        // A plain property can carry connected assets. These are searched too,
                        // since the name may only exist inside them.
                        var connectedProperties = pAsset.Get(i).GetAllConnectedProperties().ToList();
                        for (int j = 0; j < connectedProperties.Count; ++j)
                        {
                            subAsset = connectedProperties[j] as Asset;
                            if (subAsset != null)
                            {
                                // This compares the connected asset's own name, not a property
                                // name inside it. A match returns the whole asset.
                                if (subAsset.Name == assetName)
                                {
                                    property = subAsset;
                                    return property;
                                }

                                property = FindAssetByName(subAsset, assetName);
                                if (property != null)
                                {
                                    return property;
                                }
                            }
                        }
                    }
                }
            }
            return property;
        }
        /// <summary>
        /// Derives a category from the "UIDefinition" string, taking the text between its first and
        /// last separator. For example, "ui/metal/view.xml" becomes "ui\metal\view.xml", giving
        /// "metal" and then "Metal". Likewise "ui/metalUI.xml/view" gives "metalUI.xml", which is
        /// cut to "metal" and returned as "Metal".
        /// </summary>
        public static string GetAssetCategory(Asset pAsset)
        {
            // "__DEFAULT__" is the sentinel for "no usable category". translateAsset checks for it
            // explicitly.
            string category = "__DEFAULT__";
            var property = FindAssetByName(pAsset, "UIDefinition");
            // Only a String300 property is read. Any other type, or a missing property, leaves the
            // sentinel in place.
            if (property != null && property.Type == AssetPropertyType.String300)
            {
                string uiUrl = (property as AssetPropertyString).Value;
                if (string.IsNullOrEmpty(uiUrl))
                {
                    return category;
                }

                // Forward slashes are normalised first, so both separator styles are split the
                // same way.
                uiUrl = uiUrl.Replace('/', '\\');
                int last = uiUrl.IndexOf("\\") + 1;
                int length = uiUrl.LastIndexOf("\\") - last;
                // last is IndexOf plus one, so it is at least 0. length is zero or negative
                // whenever the string has fewer than two separators, for example "a\b" or "ab",
                // and those cases return the sentinel.
                if (last < 0 || length <= 0)
                {
                    return category;
                }

                category = uiUrl.Substring(last, length);
                // Cuts the segment at "UI.xml", dropping that suffix and anything after it within
                // the segment.
                int contain = category.IndexOf("UI.xml");
                if (-1 != contain)
                {
                    category = category.Substring(0, contain);
                }

                // Only the first character is upper-cased; the rest keeps its original case.
                category = category.Substring(0, 1).ToUpper() + category.Substring(1);
            }

            return category;
        }
        /// <summary>
        /// Fallback content: type "Generic", an opaque diffuse of 0.31 on each colour channel, and
        /// glossiness 0.5. translateAsset uses it for small appearance assets without a '-' in
        /// their name and for appearance assets that have no category.
        /// </summary>
        public static void CreatDefaultGenericPreset(SPDElement element)
        {
            element.Type = "Generic";
            var diffuseValue = new SPDParameterValue.Vec4f(0.31f, 0.31f, 0.31f, 1.0f);
            var diffuseParam = new SPDParameterValue(diffuseValue);
            element.addParameter("generic_diffuse", diffuseParam);
            var glossinessParam = new SPDParameterValue(0.50f);
            element.addParameter("generic_glossiness", glossinessParam);
        }
        /// <summary>
        /// Fills an element from an asset. An appearance asset with four or fewer properties is
        /// treated as a preset reference or a generic default and gets no per-property translation.
        /// Otherwise the category decides the type, and each property either passes the
        /// MappingTable check or is copied whole when the category is "__DEFAULT__". Any failure is
        /// rethrown as a TranslationException naming the asset.
        /// </summary>
        public static void translateAsset(Asset pAsset, SPDElement element, SPDScene spdScene)
        {
            try
            {
                int assetSize = pAsset.Size;
                // Small appearance assets are not walked property by property; only their name
                // decides the result.
                if (assetSize <= 4 && pAsset.AssetType == AssetType.Appearance)
                {
                    var presetName = pAsset.Name;
                    // A name containing '-' is kept as a library preset reference. Any other name
                    // gets the generic default.
                    if (!presetName.Contains('-'))
                    {
                        CreatDefaultGenericPreset(element);
                    }
                    else
                    {
                        //preset
                        element.Type = "Preset";
                        element.PresetName = "ProteinLibrary://" + presetName;
                    }
                    return;
                }

                //determine type
                element.Type = ExporterUtility.GetAssetCategory(pAsset);
                // An appearance asset without a category gets the generic default. A
                // non-appearance asset without a category keeps "__DEFAULT__" as its type, and all
                // of its properties are translated below.
                if (element.Type == "__DEFAULT__" && pAsset.AssetType == AssetType.Appearance)
                {
                    CreatDefaultGenericPreset(element);
                    return;
                }

                for (int assetIndex = 0; assetIndex < assetSize; ++assetIndex)
                {
                    var property = pAsset.Get(assetIndex);
                    var propertyName = property.Name;
                    // These four size properties are marked "length" before the mapping lookup,
                    // which receives unit by ref. TranslateProperty then tags the value in feet.
                    string unit = string.Empty;
                    if (propertyName == "rectangle_width" ||
                        propertyName == "rectangle_length" ||
                        propertyName == "disc_radius" ||
                        propertyName == "sphere_radius")
                    {
                        unit = "length";
                    }
                    // The light profile properties are skipped here. translateLight writes
                    // "lightProfileFileName" itself from an extracted IES file.
                    if (propertyName == "lightProfileCacheData" || propertyName == "lightProfileFileName")
                    {
                        continue;
                    }

                    // With "__DEFAULT__" the mapping table is bypassed, so every remaining
                    // property is translated.
                    if (element.Type == "__DEFAULT__" || MappingTable.ParameterExists(element.Type, propertyName, ref unit))
                    {
                        TranslateProperty(property, unit, element, spdScene);
                    }
                }
                // The rename comes after the loop so that the mapping lookups above still use the
                // original category name. Any category containing "Prism" is renamed.
                if (element.Type.Contains("Prism"))
                {
                    element.Type = "Microfacet";
                }
            }
            catch (Exception ex)
            {
                // Wrapping the exception keeps the inner exception and adds the asset name, or
                // "Unknown" when the asset is null.
                throw new TranslationException($"Error occurred while translating asset: {pAsset?.Name ?? "Unknown"}", ex);
            }
        }

        /// <summary>
        /// Translates a Rendering asset with no category or mapping filter. Every property goes
        /// through with isRPC set, so string values are stored verbatim instead of being resolved
        /// as texture paths.
        /// </summary>
        public static void translateRPCAsset(Asset pAsset, SPDElement element, SPDScene spdScene)
        {
            try
            {
                if (pAsset.AssetType != AssetType.Rendering)
                {
                    // This throw is inside the try block, so callers receive it as a
                    // TranslationException whose inner exception is this one.
                    throw new InvalidOperationException("Translate non-RPC asset using this method.");
                }

                int assetSize = pAsset.Size;
                for (int assetIndex = 0; assetIndex < assetSize; ++assetIndex)
                {
                    var property = pAsset.Get(assetIndex);
                    var unit = string.Empty;
                    TranslateProperty(property, unit, element, spdScene, true);
                }
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating RPC asset: {pAsset?.Name ?? "Unknown"}", ex);
            }
        }
        /// <summary>
        /// Turns every asset connected to a property of a tiling element into its own texture
        /// element and links each one. It is called from TranslateProperty after the property's own
        /// value has been stored. "base_materials" refills the scene's BaseMaterialArray, and
        /// "tiles" registers each tile against that array.
        /// </summary>
        private static void HandleTilingPattern(AssetProperty pProperty, SPDElement parentElem, SPDScene pScene)
        {
            if (pProperty == null)
            {
                return;
            }

            var propertyName = pProperty.Name;
            // Uses the same space and slash replacement as TranslateProperty, so link parameter
            // names match the stored parameter names.
            propertyName = propertyName.Replace(" ", "_");
            propertyName = propertyName.Replace("/", "_");

            // The raw name is compared here, not the normalised one. Starting "base_materials"
            // from an empty array means a later "tiles" property sees only this element's base
            // materials.
            if (pProperty.Name == "base_materials")
            {
                pScene.BaseMaterialArray.Clear();
            }

            for (int index = 0; index < pProperty.NumberOfConnectedProperties; ++index)
            {
                var connectProperty = pProperty.GetConnectedProperty(index);
                if (connectProperty is Asset subAsset)
                {
                    bool textureExists = false;
                    var propertyValueName = parentElem.UniqueName + "|" + propertyName;
                    // An index suffix is added only when there are several connected assets. For a
                    // parent "M" and property "tiles" with three children, the names are
                    // "M|tiles_0|Connected", "M|tiles_1|Connected" and "M|tiles_2|Connected". With
                    // one child the name is "M|tiles|Connected".
                    if (pProperty.NumberOfConnectedProperties > 1)
                    {
                        propertyValueName = propertyValueName + "_" + index.ToString();
                    }

                    propertyValueName += "|Connected";
                    if (pProperty.Name == "base_materials")
                    {
                        // Base material names are appended in connection order. That position is
                        // what a later "base_material_index" value refers to.
                        pScene.BaseMaterialArray.Add(propertyValueName);
                    }

                    if (pProperty.Name == "tiles")
                    {
                        // Maps the tile's element name to the scene's BaseMaterialArray.
                        // HandleTilingAppearance looks this entry up by element UniqueName when
                        // the tile's own "base_material_index" is translated.
                        pScene.BaseMaterialMap.Add(propertyValueName, pScene.BaseMaterialArray);
                    }

                    // The child asset is translated into the returned element only when getTexture
                    // sets the flag to true. The link parameter below is added either way.
                    var pChildTextureElem = pScene.getTexture(propertyValueName, ref textureExists);
                    if (textureExists)
                    {
                        translateAsset(subAsset, pChildTextureElem, pScene);
                    }

                    var pChildParam = new SPDParameterValue(propertyValueName);
                    pChildParam.IsLink = true;
                    if (pProperty.Name == "tiles")
                    {
                        // The tile's position is stored as the link's tag, as a string such as
                        // "2".
                        pChildParam.ParamTag = string.Empty + index.ToString();
                    }

                    // The "ELEM_" prefix marks a link parameter. Its value is the child element's
                    // name, and IsLink is set.
                    parentElem.addParameter("ELEM_" + propertyName, pChildParam);
                }
            }
        }

        /// <summary>
        /// Resolves a tiling appearance's "base_material_index" into a link to one base material.
        /// For example, with a registered list [A, B, C] and index 1, the element gets
        /// "ELEM_material" set to B. Nothing is added when no list is registered for the element
        /// name or the index is not below the list's count.
        /// </summary>
        private static void HandleTilingAppearance(AssetProperty pProperty, SPDElement parentElem, SPDScene pScene)
        {
            if (parentElem.Type == "TilingAppearance" && pProperty.Name == "base_material_index")
            {
                var property = pProperty as AssetPropertyInteger;
                var parentName = parentElem.UniqueName;
                IList<string> children;
                pScene.BaseMaterialMap.TryGetValue(parentName, out children);
                if (children != null && children.Count > property.Value)
                {
                    string linkValue = children[property.Value];
                    var linkParam = new SPDParameterValue(linkValue);
                    linkParam.IsLink = true;
                    parentElem.addParameter("ELEM_material", linkParam);
                }
            }
        }

        /// <summary>
        /// The central converter. It builds one parameter, fills it according to the property's
        /// type and adds it under the property name with spaces and slashes replaced by
        /// underscores. It then handles connected assets. Reference, Asset, Properties, Time and
        /// unrecognised types add no parameter here, although their connected assets are still
        /// processed. isRPC keeps strings verbatim. Any failure becomes a TranslationException
        /// naming the property.
        /// </summary>
        public static void TranslateProperty(AssetProperty pProperty, string unit, SPDElement parentElem, SPDScene pScene, bool isRPC = false)
        {
            try
            {
                if (pProperty == null)
                {
                    return;
                }

                SPDParameterValue pSPDParam = new SPDParameterValue();
                // A unit of "length" comes from translateAsset or the mapping table and tags the
                // stored value as feet.
                if (unit == "length")
                {
                    pSPDParam.ParamUnit = SPDParameterValue.Unit.UNIT_FOOT;
                }

                var propertyName = pProperty.Name;
                // For example, "a b/c" is stored as "a_b_c". HandleTilingPattern and the link
                // names below use the same form.
                propertyName = propertyName.Replace(" ", "_");
                propertyName = propertyName.Replace("/", "_");
                switch (pProperty.Type)
                {
                    case AssetPropertyType.Boolean:
                        {
                            var pBoolProperty = pProperty as AssetPropertyBoolean;
                            pSPDParam.Value = pBoolProperty.Value;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Enum:
                        {
                            var pEnumProperty = pProperty as AssetPropertyEnum;
                            pSPDParam.Value = pEnumProperty.Value;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Integer:
                        {
                            var pIntProperty = pProperty as AssetPropertyInteger;
                            pSPDParam.Value = pIntProperty.Value;
                            parentElem.addParameter(propertyName, pSPDParam);
                            // This runs after the integer is stored, so a tiling appearance's
                            // "base_material_index" keeps its raw value and also gains an
                            // "ELEM_material" link.
                            HandleTilingAppearance(pProperty, parentElem, pScene);
                        }
                        break;
                    case AssetPropertyType.UInt64:
                        {
                            var pUInt64Property = pProperty as AssetPropertyUInt64;
                            pSPDParam.Value = pUInt64Property.Value;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Float:
                        {
                            var pFloatProperty = pProperty as AssetPropertyFloat;
                            pSPDParam.Value = pFloatProperty.Value;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Double:
                        {
                            var pDoubleProperty = pProperty as AssetPropertyDouble;
                            pSPDParam.Value = pDoubleProperty.Value;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Double2:
                        {
                            var pDoubleArray2dProp = pProperty as AssetPropertyDoubleArray2d;
                            var doubleArray2d = pDoubleArray2dProp.Value;
                            // Both components are narrowed from double to float.
                            var vec2f = new SPDParameterValue.Vec2f((float)doubleArray2d[0], (float)doubleArray2d[1]);
                            pSPDParam.Value = vec2f;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Double3:
                        {
                            var pDoubleArray3dProp = pProperty as AssetPropertyDoubleArray3d;
                            var doubleArray3d = pDoubleArray3dProp.GetValueAsDoubles();
                            var vec3f = new SPDParameterValue.Vec3f((float)doubleArray3d[0], (float)doubleArray3d[1], (float)doubleArray3d[2]);
                            pSPDParam.Value = vec3f;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Double4:
                        {
                            var pDoubleArray4dProp = pProperty as AssetPropertyDoubleArray4d;
                            var doubleArray4d = pDoubleArray4dProp.GetValueAsDoubles();
                            // Parameters that MappingTable lists for degamma get their RGB
                            // channels converted to linear with Degamma; alpha is copied
                            // unchanged. For example, a red channel of 0.5 is stored as about
                            // 0.214.
                            if (MappingTable.ParameterToDegamma(propertyName))
                            {
                                var vec4f = new SPDParameterValue.Vec4f((float)Degamma(doubleArray4d[0]), (float)Degamma(doubleArray4d[1]), (float)Degamma(doubleArray4d[2]), (float)doubleArray4d[3]);
                                pSPDParam.Value = vec4f;
                            }
                            else
                            {
                                SPDParameterValue.Vec4f vec4f = new SPDParameterValue.Vec4f((float)doubleArray4d[0], (float)doubleArray4d[1], (float)doubleArray4d[2], (float)doubleArray4d[3]);
                                pSPDParam.Value = vec4f;
                            }
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.DoubleMatrix44:
                        {
                            var pMat4x4Prop = pProperty as AssetPropertyDoubleMatrix44;
                            var doubleArray = pMat4x4Prop.Value;
                            var mat4x4 = new SPDParameterValue.Mat4x4f();
                            // The source array is row-major. Element [r, c] comes from index
                            // r*4+c, so [1, 2] reads index 6.
                            for (int rowIndex = 0; rowIndex < 4; ++rowIndex)
                            {
                                for (int columnIndex = 0; columnIndex < 4; ++columnIndex)
                                {
                                    mat4x4.Data[rowIndex, columnIndex] = (float)doubleArray[rowIndex * 4 + columnIndex];
                                }
                            }
                            pSPDParam.Value = mat4x4;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.Distance:
                        {
                            var pDistanceProp = pProperty as AssetPropertyDistance;
                            pSPDParam.Value = pDistanceProp.Value;
                            // The value is converted to feet when its unit is not already feet,
                            // and the unit tag is always set to feet.
                            if (pDistanceProp.GetUnitTypeId() != UnitTypeId.Feet)
                            {
                                pSPDParam.Value = UnitUtils.Convert(pDistanceProp.Value, pDistanceProp.GetUnitTypeId(), UnitTypeId.Feet);
                            }
                            pSPDParam.ParamUnit = SPDParameterValue.Unit.UNIT_FOOT;
                            parentElem.addParameter(propertyName, pSPDParam);
                        }
                        break;
                    case AssetPropertyType.String300:
                        {
                            var pStringProperty = pProperty as AssetPropertyString;
                            var filePath = pStringProperty.Value;
                            string textureRealPath = string.Empty;
                            string internalSystemTexturePath = string.Empty;

                            // RPC values, keywords and categories are stored exactly as given. An
                            // empty string becomes "__EMPTY__".
                            if (isRPC || propertyName == "keyword" || propertyName == "keywords" || propertyName == "category" || propertyName == "categories")
                            {
                                textureRealPath = string.IsNullOrEmpty(filePath) ? "__EMPTY__" : filePath;
                                pSPDParam.Value = textureRealPath;
                                parentElem.addParameter(propertyName, pSPDParam);
                            }
                            else
                            {
                                // A string without '|' goes through a fallback chain. First an
                                // existing file path, then the additional search paths, then a
                                // system texture. Next comes a drive-style path that is missing,
                                // then a file-like name containing '.', and finally plain text.
                                if (!filePath.Contains("|"))
                                {
                                    if (File.Exists(filePath))
                                    {
                                        textureRealPath = "file://" + filePath;
                                        pScene.addExternalFile(textureRealPath);
                                    }
                                    else if (SystemTextureManager.fileExistsAtAddtionalPath(filePath, ref textureRealPath))
                                    {
                                        // The path that fileExistsAtAddtionalPath returns through
                                        // its ref argument is stored and registered as it is.
                                        pScene.addExternalFile(textureRealPath);
                                    }
                                    else if (SystemTextureManager.isSystemTextureFile(filePath, ref internalSystemTexturePath))
                                    {
                                        internalSystemTexturePath = internalSystemTexturePath.Replace('\\', '/');
                                        internalSystemTexturePath = internalSystemTexturePath.ToLower();
                                        textureRealPath = "ProteinLibrary://" + internalSystemTexturePath;
                                    }
                                    else if (filePath.Contains(":\\"))
                                    {
                                        textureRealPath = filePath;
                                        // A drive-style path that was not found is recorded by
                                        // file name only, for example "C:\tex\a.png" records
                                        // "a.png". The parameter value becomes "__EMPTY__".
                                        pScene.MissedTextures.Add(Path.GetFileName(textureRealPath));
                                        textureRealPath = "__EMPTY__";
                                    }
                                    else if (filePath.Contains('.'))
                                    {
                                        // Tiling elements keep a bare file name as it is. Other
                                        // element types record it as a missed texture and store
                                        // "__EMPTY__".
                                        if (parentElem.Type == "TilingPattern" || parentElem.Type == "TilingAppearance")
                                        {
                                            textureRealPath = filePath;
                                        }
                                        else
                                        {
                                            pScene.MissedTextures.Add(filePath);
                                            textureRealPath = "__EMPTY__";
                                        }
                                    }
                                    else
                                    {
                                        // A string with no '.' is treated as a plain value, and an
                                        // empty one becomes "__EMPTY__".
                                        textureRealPath = string.IsNullOrEmpty(filePath) ? "__EMPTY__" : filePath;
                                    }
                                }
                                else if (SystemTextureManager.isSystemTextureFile(filePath, ref internalSystemTexturePath))
                                {
                                    internalSystemTexturePath = internalSystemTexturePath.Replace('\\', '/');
                                    internalSystemTexturePath = internalSystemTexturePath.ToLower();
                                    textureRealPath = "ProteinLibrary://" + internalSystemTexturePath;
                                }
                                else if (filePath.Contains('.'))
                                {
                                    if (parentElem.Type == "TilingPattern" || parentElem.Type == "TilingAppearance")
                                    {
                                        textureRealPath = filePath;
                                    }
                                    else
                                    {
                                        pScene.MissedTextures.Add(filePath);
                                        textureRealPath = "__EMPTY__";
                                    }
                                }
                                else
                                {
                                    textureRealPath = string.IsNullOrEmpty(filePath) ? "__EMPTY__" : filePath;
                                }

                                // Every branch of the chain ends here, so a non-verbatim string
                                // always produces exactly one parameter.
                                pSPDParam.Value = textureRealPath;
                                parentElem.addParameter(propertyName, pSPDParam);
                            }
                        }
                        break;
                    case AssetPropertyType.Reference:
                        // These three types are only logged. The value is assigned, but the
                        // parameter is never added to the element.
                        Trace.WriteLine("PT_Reference: Unprocessed reference: " + pProperty.Name);
                        pSPDParam.Value = "Unknown reference";
                        break;
                    case AssetPropertyType.Asset:
                        Trace.WriteLine("PT_Asset: Unprocessed property: " + pProperty.Name);
                        pSPDParam.Value = "Unknown Asset";
                        break;
                    case AssetPropertyType.Properties:
                        Trace.WriteLine("PT_Properties: Unprocessed property: " + pProperty.Name);
                        pSPDParam.Value = "Unknown Properties";
                        break;
                    // Flattens a list into one space-separated string, typed by its first member.
                    // For example, doubles 1 and 0.5 become "1.000000 0.500000". The one exception
                    // is a TilingAppearance's "vertices" list, which is stored as a float vector.
                    case AssetPropertyType.List:
                        {
                            var pListProp = pProperty as AssetPropertyList;
                            var listPropertyValue = pListProp.GetValue();

                            // This break leaves the outer switch, so an empty list adds no
                            // parameter but its connected assets are still handled below.
                            if (listPropertyValue.Count == 0)
                            {
                                break;
                            }

                            string listPropertyValueStr = string.Empty;
                            // Every member is cast to the first member's type.
                            switch (listPropertyValue[0].Type)
                            {
                                case AssetPropertyType.Integer:
                                    {
                                        foreach (var memberProperty in listPropertyValue)
                                        {
                                            var pIntProp = memberProperty as AssetPropertyInteger;
                                            // Integers use the default ToString; floats and
                                            // doubles below use the invariant culture.
                                            listPropertyValueStr += pIntProp.Value.ToString() + " ";
                                        }

                                    }
                                    break;
                                case AssetPropertyType.Float:
                                    {
                                        foreach (var memberProperty in listPropertyValue)
                                        {
                                            var pFloat = memberProperty as AssetPropertyFloat;
                                            listPropertyValueStr += pFloat.Value.ToString(s_numberCulture) + " ";
                                        }
                                    }
                                    break;
                                case AssetPropertyType.Double:
                                    {
                                        // The vector is only filled for a TilingAppearance
                                        // "vertices" list. For other double lists the array stays
                                        // unused and the text is built instead.
                                        float[] vertices = new float[listPropertyValue.Count];
                                        int index = 0;
                                        foreach (var memberProperty in listPropertyValue)
                                        {
                                            var pDbl = memberProperty as AssetPropertyDouble;
                                            if (parentElem.Type == "TilingAppearance" && pProperty.Name == "vertices")
                                            {
                                                vertices[index] = (float)pDbl.Value;
                                                index++;
                                            }
                                            else
                                            {
                                                // Each double is written with six decimals and a
                                                // trailing space, for example 0.25 becomes "0.250000
                                                // ".
                                                listPropertyValueStr += String.Format(s_numberCulture, "{0:F6} ", pDbl.Value);
                                            }
                                        }
                                        if (parentElem.Type == "TilingAppearance" && pProperty.Name == "vertices")
                                        {
                                            SPDParameterValue.Vecnf value = new SPDParameterValue.Vecnf(vertices);
                                            pSPDParam.Value = value;
                                            parentElem.addParameter(propertyName, pSPDParam);
                                        }
                                    }
                                    break;
                                case AssetPropertyType.Double4:
                                    {
                                        foreach (var memberProperty in listPropertyValue)
                                        {
                                            var pDoubleArray4dProp = memberProperty as AssetPropertyDoubleArray4d;
                                            var doubleArray4d = pDoubleArray4dProp.GetValueAsDoubles();
                                            foreach (double arrayElem in doubleArray4d)
                                            {
                                                // Each 4-vector contributes its four components in
                                                // order, so two members produce eight numbers.
                                                listPropertyValueStr += String.Format(s_numberCulture, "{0:F6} ", arrayElem);
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    // Any other member type ends the translation, and the
                                    // exception reaches callers as a TranslationException.
                                    throw new NotSupportedException("New supported member types are found.");
                            }

                            //save it as string.
                            if (parentElem.Type != "TilingAppearance" || pProperty.Name != "vertices" || listPropertyValue[0].Type != AssetPropertyType.Double)
                            {
                                // Removes the trailing space left by the last member.
                                listPropertyValueStr = listPropertyValueStr.TrimEnd();
                                pSPDParam.Value = listPropertyValueStr;
                                parentElem.addParameter(propertyName, pSPDParam);
                            }
                        }
                        break;
                    // Time properties are ignored completely, with no log entry and no parameter.
                    case AssetPropertyType.Time:
                        break;
                    default:
                        Trace.WriteLine("UNKNOWN property: " + pProperty.Name);
                        pSPDParam.Value = "UNKNOWN";
                        break;
                }

                // Connected assets are handled after the value is stored, so a property with
                // children keeps its own parameter and also gains a link.
                if (pProperty.NumberOfConnectedProperties == 0)
                {
                    return;
                }

                // Tiling elements process every connected asset. Other element types use only the
                // first one.
                if (parentElem.Type == "TilingPattern" || parentElem.Type == "TilingAppearance")
                {
                    HandleTilingPattern(pProperty, parentElem, pScene);
                }
                else
                {
                    // Only the first connected property is used, and only when it is an Asset.
                    var pChildAssetProp = pProperty.GetConnectedProperty(0);
                    if (pChildAssetProp is Asset subAsset)
                    {
                        bool textureExists = false;
                        // For example, an element "Wall" with a property "generic diffuse" links
                        // to a child element named "Wall|generic_diffuse|Connected".
                        var propertyValueName = parentElem.UniqueName + "|" + propertyName;
                        propertyValueName += "|Connected"; //mark it as a connected asset
                        var pChildTextureElem = pScene.getTexture(propertyValueName, ref textureExists);
                        if (textureExists)
                        {
                            translateAsset(subAsset, pChildTextureElem, pScene);
                        }

                        var pChildParam = new SPDParameterValue(propertyValueName);
                        pChildParam.IsLink = true;
                        parentElem.addParameter("ELEM_" + propertyName, pChildParam);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating property: {pProperty?.Name ?? "Unknown"}", ex);
            }
        }
        /// <summary>
        /// Writes the view's sun and sky environment into the current scene view and returns a
        /// "SunAndSky-00n" preset name. Artificial lighting returns "SunAndSky-002" before anything
        /// is written. Otherwise a Color or Image background goes to translateBackground, and sky
        /// styles become a hemispherical sphere map. The haze flag and the sun position are then
        /// written either as altitude and azimuth or as a location with date and time.
        /// </summary>
        public static string translateEnvironment(View3D theView, SPDScene spdScene)
        {
            try
            {
                RenderingSettings viewRenderingSettings = theView.GetRenderingSettings();
                string internalSystemTexturePath = "SunAndSky-002";
                // Past the early return, useIbl is always false, so "illuminationOn" and "hazeOn"
                // are always written as true.
                bool useIbl = viewRenderingSettings.LightingSource == LightingSource.ExteriorArtificial || viewRenderingSettings.LightingSource == LightingSource.InteriorArtificial;

                if (useIbl)
                {
                    return internalSystemTexturePath;
                }

                var environment = spdScene.getCurrentView().Environment;
                var background = spdScene.getCurrentView().Background;
                environment.addParameter("illuminationOn", new SPDParameterValue(!useIbl));
                var backgroundOn = true;
                environment.addParameter("backgroundOn", new SPDParameterValue(backgroundOn));

                //Get environment settings
                if (BackgroundStyle.Color == viewRenderingSettings.BackgroundStyle
                    || BackgroundStyle.Image == viewRenderingSettings.BackgroundStyle)
                {
                    translateBackground(theView, spdScene);
                }
                else
                {
                    var skyBackgroundSettings = viewRenderingSettings.GetBackgroundSettings() as SkyBackgroundSettings;

                    // Sky backgrounds set the visibility distance to 0 and turn the background
                    // into a half latitude-longitude sphere map.
                    environment.addParameter("visibility_distance", new SPDParameterValue(0.0f));
                    background.Type = "SphereMap";
                    background.addParameter("map_type", new SPDParameterValue("HemiLatLon"));
                    switch (viewRenderingSettings.BackgroundStyle)
                    {
                        case BackgroundStyle.SkyClear:
                            internalSystemTexturePath = "SunAndSky-001";
                            background.addParameter("BIN_image", new SPDParameterValue("materials/textures/environments/sunandsky/presets/5/hemispherical_008_half_tiled.exr"));
                            // The background is linked to the environment by its UniqueName, and
                            // only for the four preset sky styles.
                            environment.addParameter("ELEM_background", new SPDParameterValue(background.UniqueName));
                            break;
                        case BackgroundStyle.SkyPartlyCloudy:
                            internalSystemTexturePath = "SunAndSky-002";
                            background.addParameter("BIN_image", new SPDParameterValue("materials/textures/environments/sunandsky/presets/5/hemispherical_003_half_tiled.exr"));
                            environment.addParameter("ELEM_background", new SPDParameterValue(background.UniqueName));
                            break;
                        case BackgroundStyle.SkyCloudy:
                            internalSystemTexturePath = "SunAndSky-003";
                            background.addParameter("BIN_image", new SPDParameterValue("materials/textures/environments/sunandsky/presets/5/hemispherical_002_half_tiled.exr"));
                            environment.addParameter("ELEM_background", new SPDParameterValue(background.UniqueName));
                            break;
                        case BackgroundStyle.SkyOvercast:
                            internalSystemTexturePath = "SunAndSky-004";
                            background.addParameter("BIN_image", new SPDParameterValue("materials/textures/environments/sunandsky/presets/5/hemispherical_011_half_tiled.exr"));
                            environment.addParameter("ELEM_background", new SPDParameterValue(background.UniqueName));
                            break;
                        case BackgroundStyle.SkyCustom:
                        // Custom sky and None only change the returned preset name. They set no
                        // image and no background link.
                        case BackgroundStyle.None:
                            internalSystemTexturePath = "SunAndSky-005";
                            break;
                        default:
                            // Color and Image never reach this switch, so only a style not listed
                            // here throws. The catch turns it into a TranslationException.
                            throw new InvalidOperationException("New Background style for sky cloudy is added.");
                    }
                }

                //set haze settings
                environment.addParameter("hazeOn", new SPDParameterValue(!useIbl));
                SunAndShadowSettings sunAsettings = theView.SunAndShadowSettings;
                // Only the still image type uses fixed sun angles; every other type uses location,
                // date and time.
                bool isAltitudeAzimuth = (sunAsettings.SunAndShadowType == SunAndShadowType.StillImage);

                environment.addParameter("use_altitude_azimuth", new SPDParameterValue(isAltitudeAzimuth));
                // The project position's angle at the origin gives the north offset in radians. It
                // is written in degrees, for example π/2 becomes 90.
                var northValue = theView.Document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
                environment.addParameter("north_offset_from_x", new SPDParameterValue((float)(northValue / (Math.PI)) * 180));

                if (isAltitudeAzimuth)
                {
                    var altitude = sunAsettings.Altitude;
                    var azimuth = sunAsettings.Azimuth;

                    // With a view-relative sun, the stored angles are relative to the camera. The
                    // view direction is turned about the up vector by the azimuth, then tilted
                    // about the horizontal axis by the altitude. World angles are then measured
                    // from the result.
                    if (sunAsettings.RelativeToView)
                    {
                        var azimuthTrans = Transform.CreateRotation(theView.UpDirection, -azimuth);
                        var unitDir = azimuthTrans.OfVector(theView.ViewDirection);

                        var altitudeAxis = theView.UpDirection.CrossProduct(unitDir);
                        var altitudeTrans = Transform.CreateRotation(altitudeAxis, altitude);

                        var unitDird = altitudeTrans.OfVector(unitDir).Normalize();

                        // The azimuth is measured from -Y about +Z, minus the north offset. The
                        // altitude is the angle from +Z minus π/2, so a horizontal direction gives
                        // an altitude of 0.
                        azimuth = unitDird.AngleOnPlaneTo(XYZ.BasisY.Negate(), XYZ.BasisZ) - northValue;
                        altitude = unitDird.AngleTo(XYZ.BasisZ) - Math.PI / 2;
                    }
                    environment.addParameter("Altitude", new SPDParameterValue((float)(altitude / (Math.PI)) * 180));
                    environment.addParameter("Azimuth", new SPDParameterValue((float)(azimuth / (Math.PI)) * 180));
                }
                else
                {
                    environment.addParameter("Location", new SPDParameterValue(sunAsettings.ProjectLocationName));
                    // Longitude and latitude are stored in radians and written in degrees. For
                    // example, 0.5236 rad becomes about 30.
                    environment.addParameter("Longitude", new SPDParameterValue((float)(sunAsettings.Longitude * 180 / Math.PI)));
                    environment.addParameter("Latitude", new SPDParameterValue((float)(sunAsettings.Latitude * 180 / Math.PI)));
                    environment.addParameter("Month", new SPDParameterValue(sunAsettings.ActiveFrameTime.Month));
                    environment.addParameter("Day", new SPDParameterValue(sunAsettings.ActiveFrameTime.Day));
                    environment.addParameter("TimeZoneOffset", new SPDParameterValue((float)sunAsettings.TimeZone));
                    environment.addParameter("DST", new SPDParameterValue(sunAsettings.UsesDST));
                    // Month and Day come from ActiveFrameTime as stored, while Time uses its
                    // local-time conversion as hours plus a minute fraction. For example, 14:30
                    // becomes 14.5.
                    var dateTimeValue = sunAsettings.ActiveFrameTime.ToLocalTime();
                    var timeValue = dateTimeValue.Hour + dateTimeValue.Minute / 60.0f;
                    environment.addParameter("Time", new SPDParameterValue(timeValue));
                }
                return internalSystemTexturePath;
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating environment for view: {theView?.Name ?? "Unknown"}", ex);
            }
        }

        /// <summary>
        /// Fills the current view's background element for the Color and Image styles; other styles
        /// leave it unchanged. An image background gets a UnifiedBitmap texture element named
        /// "&lt;background&gt;_bitmap", plus offsets, film size and scale mode. A missing image
        /// file is recorded and stops the method before any of those are set.
        /// </summary>
        public static void translateBackground(View3D theView, SPDScene spdScene)
        {
            try
            {
                var background = spdScene.getCurrentView().Background;
                RenderingSettings viewRenderingSettings = theView.GetRenderingSettings();
                if (BackgroundStyle.Color == viewRenderingSettings.BackgroundStyle)
                {
                    var colorBackgroundSettings = viewRenderingSettings.GetBackgroundSettings() as ColorBackgroundSettings;
                    var rvtColor = colorBackgroundSettings.Color;
                    // Channels from 0 to 255 are scaled to 0 to 1 with alpha 1. For example, 128
                    // becomes about 0.502.
                    var colorDataInRpv = new SPDParameterValue.Vec4f(rvtColor.Red / 255.0f, rvtColor.Green / 255.0f, rvtColor.Blue / 255.0f, 1.0f);
                    background.addParameter("color", new SPDParameterValue(colorDataInRpv));
                    background.Type = "BackgroundColor";
                }
                else if (BackgroundStyle.Image == viewRenderingSettings.BackgroundStyle)
                {
                    bool textureExists = false;
                    // The texture element is used whether or not the flag is set. Its type is set
                    // even when the image later turns out to be missing.
                    var textureElem = spdScene.getTexture(background.UniqueName + "_bitmap", ref textureExists);
                    textureElem.Type = "UnifiedBitmap";
                    var backgroundImageSettings = viewRenderingSettings.GetBackgroundSettings() as ImageBackgroundSettings;
                    var textureFilePath = backgroundImageSettings.FilePath;
                    var textureFileRealPath = "file://" + textureFilePath;

                    if (!File.Exists(textureFilePath) && !SystemTextureManager.fileExistsAtAddtionalPath(textureFilePath, ref textureFileRealPath))
                    {
                        //report the environment image is missed.
                        Trace.WriteLine("Cannot find the environment mapping file.");
                        spdScene.MissedTextures.Add(textureFilePath);
                        return;
                    }

                    spdScene.addExternalFile(textureFileRealPath);
                    textureElem.addParameter("unifiedbitmap_Bitmap", new SPDParameterValue(textureFileRealPath));

                    var paramUnit = SPDParameterValue.Unit.UNIT_FOOT;
                    var offsetWidth = new SPDParameterValue(backgroundImageSettings.OffsetWidth, paramUnit);
                    var offsetHeight = new SPDParameterValue(backgroundImageSettings.OffsetHeight, paramUnit);
                    background.addParameter("offset_width", offsetWidth);
                    background.addParameter("offset_height", offsetHeight);
                    // These zeros stay in place when getFilmSize has no entry for the view,
                    // because its result is not checked.
                    var filmWidthValue = 0.0f;
                    var filmHeightValue = 0.0f;
                    getFilmSize(theView, ref filmWidthValue, ref filmHeightValue);
                    var filmWidth = new SPDParameterValue(filmWidthValue, paramUnit);
                    var filmHeight = new SPDParameterValue(filmHeightValue, paramUnit);
                    background.addParameter("film_width", filmWidth);
                    background.addParameter("film_height", filmHeight);

                    // Links the background to its bitmap element by name.
                    background.addParameter("ELEM_bitmap", new SPDParameterValue(textureElem.UniqueName));

                    switch (backgroundImageSettings.BackgroundImageFit)
                    {
                        case BackgroundImageFit.Stretch:
                            background.addParameter("scale_mode", new SPDParameterValue("stretch"));
                            break;
                        case BackgroundImageFit.Width:
                            background.addParameter("scale_mode", new SPDParameterValue("width"));
                            break;
                        case BackgroundImageFit.Height:
                            background.addParameter("scale_mode", new SPDParameterValue("height"));
                            break;
                        default:
                            // Any fit not listed here is written as "original".
                            background.addParameter("scale_mode", new SPDParameterValue("original"));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating background for view: {theView?.Name ?? "Unknown"}", ex);
            }
        }
        /// <summary>
        /// Reads the film size cached per view id in SPDExporter.s_viewFilmSize, with U as the
        /// width and V as the height. It returns false and leaves both ref values untouched when
        /// the view has no entry.
        /// </summary>
        public static bool getFilmSize(View3D theView, ref float width, ref float height)
        {
            if (!SPDExporter.s_viewFilmSize.ContainsKey(theView.Id))
            {
                return false;
            }
            UV filmSize = SPDExporter.s_viewFilmSize[theView.Id];
            width = (float)filmSize.U;
            height = (float)filmSize.V;
            return true;
        }
        /// <summary>
        /// Writes the solar study settings onto the given element. The study type and time interval
        /// are written as their integer enum values. Start and end are converted to local time,
        /// with times as hours plus a minute fraction. The ground plane height is written only when
        /// the ground plane is used, and null settings write nothing.
        /// </summary>
        public static void exportSolarStudy(View3D theView, SPDElement spdElem)
        {
            SunAndShadowSettings sunSetting = theView.SunAndShadowSettings;
            if (sunSetting != null)
            {
                spdElem.addParameter("solar_study_type", new SPDParameterValue((int)sunSetting.SunAndShadowType));
                var dateTimeValue = sunSetting.StartDateAndTime.ToLocalTime();
                spdElem.addParameter("start_year", new SPDParameterValue(dateTimeValue.Year));
                spdElem.addParameter("start_month", new SPDParameterValue(dateTimeValue.Month));
                spdElem.addParameter("start_day", new SPDParameterValue(dateTimeValue.Day));
                var timeValue = dateTimeValue.Hour + dateTimeValue.Minute / 60.0f;
                spdElem.addParameter("start_time", new SPDParameterValue(timeValue));
                dateTimeValue = sunSetting.EndDateAndTime.ToLocalTime();
                spdElem.addParameter("end_year", new SPDParameterValue(dateTimeValue.Year));
                spdElem.addParameter("end_month", new SPDParameterValue(dateTimeValue.Month));
                spdElem.addParameter("end_day", new SPDParameterValue(dateTimeValue.Day));
                timeValue = dateTimeValue.Hour + dateTimeValue.Minute / 60.0f;
                spdElem.addParameter("end_time", new SPDParameterValue(timeValue));
                if (sunSetting.UsesGroundPlane)
                {
                    spdElem.addParameter("ground_plane_height", new SPDParameterValue(sunSetting.GroundPlaneHeight));
                }
                spdElem.addParameter("frames", new SPDParameterValue(sunSetting.NumberOfFrames));
                spdElem.addParameter("time_interval", new SPDParameterValue((int)sunSetting.TimeInterval));
            }
        }
        /// <summary>
        /// Writes the current scene view's camera: a transform from the view axes and origin,
        /// perspective or orthographic parameters, film size and offsets in inches, and the Revit
        /// exposure settings as a tone map. Any failure becomes a TranslationException naming the
        /// view.
        /// </summary>
        public static void translateCamera(View3D theView, CameraInfo cameraInfo, SPDScene spdScene)
        {
            try
            {
                var cameraTransform = Transform.Identity;
                cameraTransform.BasisX = theView.RightDirection;
                cameraTransform.BasisY = theView.UpDirection;
                cameraTransform.BasisZ = theView.ViewDirection;
                cameraTransform.Origin = theView.Origin;

                var farDistance = cameraInfo.FarDistance;
                var nearDistance = cameraInfo.NearDistance;
                Trace.WriteLine($"ViewName: {theView.Name}, near: {nearDistance}, far: {farDistance}");
                if (nearDistance < 0)
                {
                    // A negative near distance moves the origin along the view direction. For
                    // example, a near distance of -2 places the camera 2 units ahead of the view
                    // origin.
                    cameraTransform.Origin -= cameraTransform.BasisZ * nearDistance;
                }

                SPDParameterValue.Mat4x4f matTransform = new SPDParameterValue.Mat4x4f(cameraTransform);
                spdScene.getCurrentView().Camera.addParameter("transform", new SPDParameterValue(matTransform));

                if (cameraInfo == null)
                {
                    throw new InvalidOperationException("The camera info data is null.");
                }

                if (theView.IsPerspective)
                {
                    spdScene.getCurrentView().Camera.addParameter("is_ortho", new SPDParameterValue(false));
                    // The field of view is 2·atan(0.5·extent / target distance), in radians. For
                    // example, an extent of 2 at distance 1 gives π/2, about 1.5708.
                    var fov = Math.Atan(0.5 * cameraInfo.HorizontalExtent / cameraInfo.TargetDistance) * 2.0;//unit: rad
                    spdScene.getCurrentView().Camera.addParameter("fov", new SPDParameterValue((float)fov));
                }
                else
                {
                    spdScene.getCurrentView().Camera.addParameter("is_ortho", new SPDParameterValue(true));
                    var ortho_size = cameraInfo.HorizontalExtent;
                    // The orthographic width is the horizontal extent times 2.54, so an extent of
                    // 10 is written as 25.4.
                    spdScene.getCurrentView().Camera.addParameter("width", new SPDParameterValue((float)ortho_size * 2.54f));
                }

                spdScene.getCurrentView().Camera.addParameter("user_defined_name", new SPDParameterValue(spdScene.getCurrentView().ViewName));
                var filmOffsetX = cameraInfo.RightOffset;
                var filmOffsetY = cameraInfo.UpOffset;
                var filmWidth = cameraInfo.HorizontalExtent;
                var filmHeight = cameraInfo.VerticalExtent;
                // The film size and offsets are tagged in inches, unlike the feet used elsewhere
                // in this class.
                spdScene.getCurrentView().Camera.addParameter("film_width", new SPDParameterValue(filmWidth, SPDParameterValue.Unit.UNIT_INCH));
                spdScene.getCurrentView().Camera.addParameter("film_height", new SPDParameterValue(filmHeight, SPDParameterValue.Unit.UNIT_INCH));
                spdScene.getCurrentView().Camera.addParameter("film_x_offset", new SPDParameterValue(filmOffsetX, SPDParameterValue.Unit.UNIT_INCH));
                spdScene.getCurrentView().Camera.addParameter("film_y_offset", new SPDParameterValue(filmOffsetY, SPDParameterValue.Unit.UNIT_INCH));

                //Stores the Revit tone mapping settings.
                var viewRenderingSettings = theView.GetRenderingSettings();
                var renderingImageAdj = viewRenderingSettings.GetRenderingImageExposureSettings();
                spdScene.getCurrentView().Tonemap.addParameter("ExposureValue", new SPDParameterValue((float)renderingImageAdj.ExposureValue));
                spdScene.getCurrentView().Tonemap.addParameter("Highlights", new SPDParameterValue((float)renderingImageAdj.Highlights));
                // Midtones is written as a fixed 1.0 rather than taken from the exposure settings.
                spdScene.getCurrentView().Tonemap.addParameter("Midtones", new SPDParameterValue(1.0f));
                spdScene.getCurrentView().Tonemap.addParameter("Shadows", new SPDParameterValue((float)renderingImageAdj.Shadows));
                spdScene.getCurrentView().Tonemap.addParameter("WhitePoint", new SPDParameterValue((float)renderingImageAdj.WhitePoint));
                spdScene.getCurrentView().Tonemap.addParameter("Saturation", new SPDParameterValue((float)renderingImageAdj.Saturation));
                // The type "Revit" marks these values as Revit exposure settings.
                spdScene.getCurrentView().Tonemap.addParameter("type", new SPDParameterValue("Revit"));
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating camera for view: {theView?.Name ?? "Unknown"}", ex);
            }
        }
        /// <summary>
        /// Linear search through the cache that returns the first node IsSameGeometry accepts, or
        /// null when none matches or the list is empty.
        /// </summary>
        public static SPDGeometryNode GetSameGeometry(List<SPDGeometryNode> cachedGeometryList, SPDGeometryNode currentGeometry)
        {
            foreach (var geometry in cachedGeometryList)
            {
                if (IsSameGeometry(geometry, currentGeometry))
                {
                    return geometry;
                }
            }

            return null;
        }
        /// <summary>
        /// Two nodes without meshes count as equal. Nodes with meshes must have the same number of
        /// materials, equal position by position, so order matters.
        /// </summary>
        public static bool IsSameMesh(SPDGeometryNode spGeo1, SPDGeometryNode spGeo2)
        {
            if (spGeo1.HasMesh != spGeo2.HasMesh)
            {
                return false;
            }

            if (spGeo1.HasMesh)
            {
                if (spGeo1.Materials.Count != spGeo2.Materials.Count)
                {
                    return false;
                }

                for (int matIndex = 0; matIndex < spGeo1.Materials.Count; ++matIndex)
                {
                    if (spGeo1.Materials[matIndex] != spGeo2.Materials[matIndex])
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Compares sub-node links by GeometryName, position by position. Two nodes without
        /// sub-nodes count as equal.
        /// </summary>
        public static bool IsSameSubNodes(SPDGeometryNode spGeo1, SPDGeometryNode spGeo2)
        {
            if (spGeo1.HasSubNodes != spGeo2.HasSubNodes)
            {
                return false;
            }

            if (spGeo1.HasSubNodes)
            {
                if (spGeo1.SubNodeLinkElements.Count != spGeo2.SubNodeLinkElements.Count)
                {
                    return false;
                }

                for (int subNodeIndex = 0; subNodeIndex < spGeo1.SubNodeLinkElements.Count; ++subNodeIndex)
                {
                    if (spGeo1.SubNodeLinkElements[subNodeIndex].GeometryName != spGeo2.SubNodeLinkElements[subNodeIndex].GeometryName)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Geometry data itself is not compared. Nodes match when their mesh and sub-node flags,
        /// material lists and sub-node names all agree.
        /// </summary>
        public static bool IsSameGeometry(SPDGeometryNode spGeo1, SPDGeometryNode spGeo2)
        {
            if ((spGeo1.HasMesh != spGeo2.HasMesh) || (spGeo1.HasSubNodes != spGeo2.HasSubNodes))
            {
                return false;
            }

            if (!IsSameMesh(spGeo1, spGeo2) || !IsSameSubNodes(spGeo1, spGeo2))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Translates a decal asset into a material element named "&lt;decalelementId&gt;_decal"
        /// and adds that name to decalElement.Decals. It then follows "surface_material": a nested
        /// decal appearance recurses into the same decalElement, and any other asset becomes the
        /// decal's material. When the asset has no "decalelementId" property, nothing is written.
        /// </summary>
        public static void translateDecal(string materialId, Asset pAsset, SPDDecalElement decalElement, SPDScene spdScene)
        {
            try
            {
                var decalElementProperty = FindAssetByName(pAsset, "decalelementId") as AssetPropertyInt64;
                Asset pDecalChildAsset;
                if (decalElementProperty != null)
                {
                    var propertyValueName = decalElementProperty.Value.ToString() + "_decal";
                    bool textureElementExist = false;
                    var textureElement = spdScene.getMaterial(propertyValueName, ref textureElementExist);
                    if (textureElementExist)
                    {
                        // The four corner properties and the "decal-1" bitmap asset fill the decal
                        // element only when getMaterial sets the flag to true.
                        TranslateProperty(FindAssetByName(pAsset, "bottom_left-1"), string.Empty, textureElement, spdScene);
                        TranslateProperty(FindAssetByName(pAsset, "top_left-1"), string.Empty, textureElement, spdScene);
                        TranslateProperty(FindAssetByName(pAsset, "bottom_right-1"), string.Empty, textureElement, spdScene);
                        TranslateProperty(FindAssetByName(pAsset, "top_right-1"), string.Empty, textureElement, spdScene);
                        var pBitmapProperty = FindAssetByName(pAsset, "decal-1");
                        if (pBitmapProperty != null && pBitmapProperty.NumberOfConnectedProperties > 0)
                        {
                            pDecalChildAsset = pBitmapProperty.GetAllConnectedProperties()[0] as Asset;
                            if (pDecalChildAsset != null)
                            {
                                translateAsset(pDecalChildAsset, textureElement, spdScene);
                            }
                        }
                    }

                    // The type is set after translateAsset, so "Decal" overrides the type that
                    // translation chose.
                    textureElement.Type = "Decal";
                    decalElement.Decals.Add(propertyValueName);
                }
                else
                {
                    return;
                }

                var pMaterialProperty = FindAssetByName(pAsset, "surface_material");
                if (pMaterialProperty == null)
                {
                    return;
                }

                if (pMaterialProperty != null && pMaterialProperty.NumberOfConnectedProperties > 0)
                {
                    pDecalChildAsset = pMaterialProperty.GetAllConnectedProperties()[0] as Asset;
                    if (pDecalChildAsset == null)
                    {
                        return;
                    }

                    // A nested decal appearance calls this method again and adds its own "_decal"
                    // name to the same decalElement.
                    if (GetAssetCategory(pDecalChildAsset) == "DecalAppearance")
                    {
                        translateDecal(materialId, pDecalChildAsset, decalElement, spdScene);
                    }
                    else
                    {
                        // For example, material "M1" with decal id 7 gives "M1_7_material".
                        var propertyValueName = materialId + "_" + decalElementProperty.Value.ToString() + "_material";
                        bool materialElementExist = false;
                        var materialParentElem = spdScene.getMaterial(propertyValueName, ref materialElementExist);
                        //create material element
                        if (materialElementExist)
                        {
                            translateAsset(pDecalChildAsset, materialParentElem, spdScene);
                        }

                        // A material translated as a preset is referenced by its library name. Any
                        // other material is referenced by its element name.
                        if (materialParentElem.Type == "Preset")
                        {
                            var materialPresetName = pDecalChildAsset.Name;
                            decalElement.Material = "ProteinLibrary://" + materialPresetName;
                        }
                        else
                        {
                            decalElement.Material = propertyValueName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating decal: {materialId ?? "Unknown"}", ex);
            }
        }

        /// <summary>
        /// Builds a new light element from a light asset. It then forces "on" to true and "dimmer"
        /// to 1.0 and sets the type "GenericPhotometricLight". Distribution values 3 and 1 add
        /// extra data; any other value stays as translated. The element is returned for the caller
        /// to place.
        /// </summary>
        public static SPDElement translateLight(string lightName, Asset lightAsset, SPDScene spdScene)
        {
            try
            {
                var light = new SPDElement(lightName);
                translateAsset(lightAsset, light, spdScene);

                if (light.getParameter("on") != null)
                {
                    // The translated value is removed first, so the forced value replaces it.
                    light.removeParameter("on");
                }

                light.addParameter("on", new SPDParameterValue(true));
                if (light.getParameter("dimmer") != null)
                {
                    light.removeParameter("dimmer");
                }
                light.addParameter("dimmer", new SPDParameterValue(1.0));
                light.Type = "GenericPhotometricLight";
                var pDisProperty = FindAssetByName(lightAsset, "distribution") as AssetPropertyEnum;
                if (pDisProperty == null)
                {
                    // A missing "distribution" property is written as 0.
                    light.addParameter("distribution", new SPDParameterValue(0));
                }
                else if (pDisProperty.Value == 3)
                {
                    // The system IES file is tried first and the cached IES file second. If
                    // neither yields an existing file, distribution is written as 0.
                    var filePath = IESExtractor.extractSysIesFile(lightAsset);
                    if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                    {
                        filePath = IESExtractor.extractCachedIesFile(lightAsset);
                    }

                    if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                    {
                        light.addParameter("distribution", new SPDParameterValue(0));
                    }
                    else
                    {
                        light.addParameter("lightProfileFileName", new SPDParameterValue("file://" + filePath));
                        //only one ies file per each light element.
                        spdScene.addExternalFile("file://" + filePath);
                    }
                }
                else if (pDisProperty.Value == 1)
                {
                    var pFallproperty = FindAssetByName(lightAsset, "fallOff") as AssetPropertyFloat;
                    // "fallOff" and "hotSpot" are read as floats and written as "falloff" and
                    // "spread".
                    light.addParameter("falloff", new SPDParameterValue(pFallproperty.Value));
                    var pHotSpotproperty = FindAssetByName(lightAsset, "hotSpot") as AssetPropertyFloat;
                    light.addParameter("spread", new SPDParameterValue(pHotSpotproperty.Value));
                }
                return light;
            }
            catch (Exception ex)
            {
                throw new TranslationException($"Error occurred while translating light: {lightName ?? "Unknown"}", ex);
            }
        }
        /// <summary>
        /// Returns, through ref, whether a light is on in a view and its dimmer. The defaults are
        /// on and 1.0. The LightGroupManager is asked only while the view is still marked usable in
        /// the cached status. When the light is on, the first group containing it decides the
        /// result through the group's on state.
        /// </summary>
        public static void GetViewSpecificLightStatus(Document doc, ElementId viewId, ElementId lightId, ref bool isLightOn, ref double lightDimmer)
        {
            isLightOn = true;
            lightDimmer = 1.0;
            LightGroupManager lightGroupManager = LightGroupManager.GetLightGroupManager(doc);
            // The status cache is rebuilt when a document with a different hash code is passed,
            // which discards the previous per-view flags.
            if (s_LGMStatus == null || s_LGMStatus.DocumentHashCode != doc.GetHashCode())
            {
                s_LGMStatus = new LightGroupManagerStatus(doc);
            }

            if (s_LGMStatus.UsableForView.ContainsKey(viewId))
            {
                if (!s_LGMStatus.UsableForView[viewId])
                {
                    return;
                }
            }
            else
            {
                // A view seen for the first time is assumed usable until the manager throws an
                // ApplicationException for it.
                s_LGMStatus.UsableForView.Add(viewId, true); // By default.
            }

            try
            {
                // If a later call throws, the values already assigned here are kept. For example,
                // a dimmer read before an ArgumentException stays in place.
                lightDimmer = lightGroupManager.GetLightDimmer(viewId, lightId);
                isLightOn = lightGroupManager.IsLightOn(viewId, lightId);
                if (isLightOn)
                {
                    //Light group must be check in case the light group is off.
                    var lightGroups = lightGroupManager.GetGroups();
                    // Only the first group containing the light is checked, because the loop
                    // breaks after it.
                    foreach (var lightGroup in lightGroups)
                    {
                        var lights = lightGroup.GetLights();
                        if (lights.Contains(lightId))
                        {
                            isLightOn = lightGroupManager.IsLightGroupOn(viewId, lightGroup.Id);
                            break;
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                //The view or light does NOT in the LGM
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {
                //The LGM functionality is not licensed for current environment.
                s_LGMStatus.UsableForView[viewId] = false;
            }
        }

        /// <summary>
        /// Returns the folder that contains this executing assembly.
        /// </summary>
        public static string GetCurrentAssemblyDirectory()
        {
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
        /// <summary>
        /// Stack enumeration returns the top first, so reversing the list puts the first pushed
        /// transform first. For example, pushing A and then B gives Identity·A·B.
        /// </summary>
        public static Transform GetTransformByStack(Stack<Transform> trfStack)
        {
            var trfList = trfStack.ToList<Transform>();
            trfList.Reverse();

            Transform resultTrf = Transform.Identity;
            foreach (var trf in trfList)
            {
                resultTrf = resultTrf.Multiply(trf);
            }

            return resultTrf;
        }

        /// <summary>
        /// Puts the dump beside a saved document that exists on disk, otherwise in My Documents
        /// under the document title. The extension becomes ".txt", so "model.rvt" becomes
        /// "model.txt".
        /// </summary>
        public static string GetMeshDumpFilePath(Document doc)
        {
            string filePathName = string.Empty;
            if (!string.IsNullOrEmpty(doc.PathName) && File.Exists(doc.PathName))
            {
                filePathName = doc.PathName;
            }
            else
            {
                string userDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                filePathName = Path.Combine(userDocFolder, doc.Title);
            }
            filePathName = Path.ChangeExtension(filePathName, ".txt");

            return filePathName;
        }
        /// <summary>
        /// Clamps the value to [0, 1] and then applies the standard sRGB-to-linear curve. For
        /// example, 0.02 gives about 0.00155 on the linear part, and 0.5 gives about 0.214 on the
        /// power part.
        /// </summary>
        public static double Degamma(double value)
        {
            if (value < 0.0) return 0.0;
            if (value > 1.0) return 1.0;

            if (value < 0.04045)
            {
                return value / 12.92;
            }
            else
            {
                return Math.Pow((value + 0.055) / 1.055, 2.4);
            }
        }
        /// <summary>
        /// The invariant culture keeps '.' as the decimal separator in list strings whatever the
        /// machine's locale.
        /// </summary>
        static CultureInfo s_numberCulture = CultureInfo.InvariantCulture;
        /// <summary>
        /// Null until the first GetViewSpecificLightStatus call; replaced whenever a different
        /// document hash is seen.
        /// </summary>
        static LightGroupManagerStatus s_LGMStatus = null;
    }
}
