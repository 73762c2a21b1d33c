/*
 * Turns Dynamo graph nodes into player Node records. Each node is first classified by its
 * input/output flags, plus an optional preference for renamed Watch nodes. DynamoToPlayerNode then
 * dispatches to ParseInputNode or ParseOutputNode, which choose a branch by concrete node type and
 * fill a value schema, a raw Value, a display ValueString and type-specific properties. Identity
 * fields and any pinned note are added afterwards for every role. DefineData and selection nodes
 * are read through reflection instead of typed references. GetIssues separately maps a node's
 * state and info messages to issue records.
 */
using Dynamo.Configuration;
using Dynamo.Engine;
using Dynamo.Graph;
using Dynamo.Graph.Nodes;
using Dynamo.Models;
using Dynamo.Visualization;
using DynamoPlayer.Schemas;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using Watch3DNodeModels;

namespace DynamoPlayer
{
    internal static class BasicNodesHandlers
    {
        /// <summary>
        /// Classification returned by GetNodeRole; Other nodes get only identity fields and a note
        /// in DynamoToPlayerNode.
        /// </summary>
        public enum NodeRole
        {
            Input,
            Output,
            Other
        }

        /// <summary>
        /// Reads a DefineData node's type id and list flag by reflection. If the node's type has a
        /// ValueTypeId property, that value and IsListValue are used. Otherwise SelectedString and
        /// IsList are read, and SelectedString is mapped to a type id through GeometryTypeSchemas.
        /// </summary>
        private static (string schema, bool isList) GetDefineDataSchema(NodeModel node)
        {
            // Try new version
            var valueTypeIdProperty = node.GetType().GetProperty("ValueTypeId");
            if (valueTypeIdProperty != null)
            {
                var valueTypeId = valueTypeIdProperty.GetValue(node) as string;
                // A missing property or a non-bool value yields false through the null-coalescing
                // fallback.
                var isList = node.GetType().GetProperty("IsListValue")?.GetValue(node) as bool? ?? false;
                return (valueTypeId, isList);
            }

            // Fallback to old version
            var selectedString = node.GetType().GetProperty("SelectedString")?.GetValue(node) as string;
            var isListOld = node.GetType().GetProperty("IsList")?.GetValue(node) as bool? ?? false;

            // When the mapping finds no type id, the raw SelectedString is returned as the schema
            // instead.
            var schema = GeometryTypeSchemas.GetTypeIdForDotNetType(selectedString);
            if (schema != null)
            {
                return (schema, isListOld);
            }

            return (selectedString, isListOld);
        }

        public static bool IsEmptyFileOrDir(CoreNodeModels.Input.FileSystemBrowser fsb)
        {
            // The localized "no file selected" placeholder counts as empty, as does a zero-length
            // path.
            return fsb.Value == Dynamo.Wpf.Properties.Resources.BrowserNodeNoFileSelected || fsb.Value.Length == 0;
        }

        public static NodeRole GetNodeRole(NodeModel node)
        {
            // Input needs both flags. Input is tested before output, so a node that qualifies as
            // both is reported as Input.
            if (node.IsInputNode && node.IsSetAsInput)
            {
                return NodeRole.Input;
            }

            if (IsCurrentNodeAnOutput(node))
            {
                return NodeRole.Output;
            }
            return NodeRole.Other;
        }

        /// <summary>
        /// Builds the player record for one node. Parsing may return null, for role Other or for an
        /// unrecognized input type, and a blank Node is then used so every node still yields a
        /// record. Id, Name and Type are set after parsing, so they override anything the parsers
        /// set. Type is the short CLR type name.
        /// </summary>
        public static Node DynamoToPlayerNode(NodeModel dynamoNode, DynamoModel dynamoModel, IDynamoPlayerLogger logger, bool getValues)
        {
            var role = GetNodeRole(dynamoNode);

            Node node = null;
            switch (role)
            {
                case NodeRole.Input:
                    node = ParseInputNode(dynamoNode);
                    break;
                case NodeRole.Output:
                    node = ParseOutputNode(dynamoModel, dynamoNode, logger, getValues);
                    break;
            }

            if (node == null)
            {
                node = new Node();
            }

            node.Id = dynamoNode.GUID;
            node.Name = dynamoNode.Name;
            node.Type = dynamoNode.GetType().Name;

            // Takes the first note pinned to this node. Null notes and unpinned notes fall out
            // through the null-conditional chain and count as no match.
            var note = dynamoModel.CurrentWorkspace.Notes.FirstOrDefault(n => n?.PinnedNode?.GUID.Equals(dynamoNode.GUID) ?? false);
            
            if (note != null)
            {
                node.Description = note.Text;
            }

            return node;
        }

        /// <summary>
        /// Active and Dead states give null, not an empty list. Warning and PersistentWarning map
        /// to Warning, Error maps to Error, and any other state maps to Failure. One issue is
        /// produced per NodeInfos entry, and all of them share that type.
        /// </summary>
        public static List<NodeIssue>? GetIssues(NodeModel nodeModel)
        {
            if (nodeModel.State == ElementState.Active || nodeModel.State == ElementState.Dead)
            {
                // no issues to report here
                return null;
            }
            var issueType = (nodeModel.State == ElementState.Warning || nodeModel.State == ElementState.PersistentWarning) ? NodeIssueType.Warning
                : (nodeModel.State == ElementState.Error) ? NodeIssueType.Error : NodeIssueType.Failure;
            return nodeModel.NodeInfos.Select(i => new NodeIssue
            {
                Type = issueType,
                Message = i.Message,
                NodeId = nodeModel.GUID,
                NodeName = nodeModel.Name
            }).ToList();
        }

        /// <summary>
        /// Branches are tried in order: image watch, 3D watch, DefineData matched by type name,
        /// then a generic watch value. Only the image and 3D branches consult getValues. The last
        /// two read the node's value every time.
        /// </summary>
        private static Node? ParseOutputNode(DynamoModel dynamoModel, NodeModel node, IDynamoPlayerLogger logger, bool getValues)
        {
            // Image output
            if (node is CoreNodeModels.WatchImageCore imageCore)
            {
                // The schema is set before values are read, so it is present even when getValues
                // is false.
                var playerNode = new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String)
                    {
                        Format = ValueSchemaFormat.Png.ToSerializedValue()
                    }
                };

                if (getValues)
                {
                    // get watch image
                    if (imageCore.CachedValue?.Data is Bitmap bitmap)
                    {
                        using (var ms = new MemoryStream())
                        {
                            // The bitmap is PNG-encoded into memory and sent as Base64.
                            // ValueString holds the fixed label "Image", not the data.
                            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                            var imageBytes = ms.ToArray();
                            playerNode.Value = System.Convert.ToBase64String(imageBytes);
                            playerNode.ValueString = Converters.SingleValueContainer("Image");
                        }
                    }
                    else
                    {
                        logger.LogError("A single image was not attached to the image output");
                    }
                }
                

                return playerNode;
            }


            // 3D model output
            if (node is Watch3DNodeModels.Watch3D watch3dNode)
            {
                var playerNode = new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String)
                    {
                        Format = ValueSchemaFormat.GLTF.ToSerializedValue()
                    }
                };
                if (getValues)
                {
                    // Builds render packages for this node with the glTF package factory so they
                    // can be converted below.
                    var renderCache = new RenderPackageRunner(dynamoModel, new GLTFRenderPackageFactory()).RequestVisualUpdate(node, true);
                    if (renderCache != null)
                    {
                        // The break inside try stops after the first package, whether or not it is
                        // a GLTFRenderPackage. Only a conversion exception skips the break, which
                        // logs the error and moves on to the next package.
                        foreach (var package in renderCache.Packages)
                        {
                            try
                            {
                                if (package is GLTFRenderPackage gltfPackage)
                                {
                                    playerNode.Value = System.Convert.ToBase64String(GLTF.RenderPackageToGLTF(gltfPackage));
                                    playerNode.ValueString = Converters.SingleValueContainer("glTF 3D model");
                                }
                                break;
                            }
                            catch (Exception e)
                            {
                                logger.LogError(e, "Error converting render package to GLTF.");
                            }
                        }
                    }
                }
                // Camera eye and look vectors are attached whether or not values were requested.
                playerNode.NodeTypeProperties = new Watch3dProperties
                {
                    Camera = new Camera
                    {
                        Position = new Vector { X = watch3dNode.Camera.EyeX, Y = watch3dNode.Camera.EyeY, Z = watch3dNode.Camera.EyeZ },
                        Look = new Vector { X = watch3dNode.Camera.LookX, Y = watch3dNode.Camera.LookY, Z = watch3dNode.Camera.LookZ }
                    }
                };

                return playerNode;
            }

            // Computed once here and shared by the DefineData branch and the generic branch.
            var valueString = WatchNodeHandler.GetNodeValueString(node);
            // Serialized json
            if (node.GetType().Name == "DefineData")
            {
                // ReturnObject true requests the object form, which is then stringified to JSON;
                // Item1 is the value part of the returned tuple.
                var obj = WatchNodeHandler.GetNodeValueObject(node, new WatchTraversalOptions { ReturnObject = true }).Item1;
                var defineData = GetDefineDataSchema(node);
                var schema = defineData.schema;
                var isList = defineData.isList;

                var serializedObject = DSCore.Data.StringifyJSON(obj);
                return new Node
                {
                    Value = serializedObject,
                    ValueSchema = new ValueSchema(schema)
                    {
                        Context = isList ? ValueSchemaContext.List : ValueSchemaContext.Single
                    },
                    ValueString = valueString
                };
            }

            // ReturnObject false requests the plain value form for ordinary watch outputs.
            var dotnetValue = WatchNodeHandler.GetNodeValueObject(node, new WatchTraversalOptions { ReturnObject = false }).Item1;
            return new Node { Value = dotnetValue, ValueString = valueString };
        }

        /// <summary>
        /// Checks run in order and the first match returns. The three SliderBase checks differ only
        /// by type argument, int then long then double. An unrecognized node returns null, and the
        /// caller then substitutes an empty Node.
        /// </summary>
        private static Node? ParseInputNode(NodeModel node)
        {
            // Number
            if (node is CoreNodeModels.Input.DoubleInput doubleNode)
            {
                var nodeObject = new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.Number)
                };
                // A blank or whitespace-only entry leaves Value and ValueString unset, while the
                // Number schema is still reported.
                if (!string.IsNullOrWhiteSpace(doubleNode.Value))
                {
                    nodeObject.Value = doubleNode.Value;
                    nodeObject.ValueString = Converters.SingleValueContainer(doubleNode.Value);
                }


                return nodeObject;
            }

            // String
            if (node is CoreNodeModels.Input.StringInput stringInputNode)
            {
                return new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String),
                    Value = stringInputNode.Value,
                    ValueString = Converters.SingleValueContainer(stringInputNode.Value)
                };
            }

            // Boolean
            if (node is CoreNodeModels.Input.BoolSelector boolSelectorNode)
            {
                return new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.Boolean),
                    Value = boolSelectorNode.Value,
                    ValueString = Converters.SingleValueContainer(boolSelectorNode.Value)
                };
            }

            // File
            if (node is CoreNodeModels.Input.FileSystemBrowser fsb)
            {
                var playerNode = new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String)
                    {
                        Format = (node is CoreNodeModels.Input.Filename ? ValueSchemaFormat.File : ValueSchemaFormat.Directory).ToSerializedValue()
                    }
                };
                if (!IsEmptyFileOrDir(fsb))
                {
                    playerNode.Value = fsb.Value;
                    playerNode.ValueString = Converters.SingleValueContainer(fsb.Value);
                }

                return playerNode;
            }

            // Int Slider (IntegerSlider, IntegerSliderWithAsIntegerFalse)
            if (node is CoreNodeModels.Input.SliderBase<int> intSlider)
            {
                var sliderInfo = GetSliderInfo(intSlider);
                // GetSliderInfo fills only the range and step, so the number type is set here per
                // slider kind.
                sliderInfo.NumberType = SliderNumberType.Integer;
                return new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.Int32),
                    Value = intSlider.Value.ToString(CultureInfo.InvariantCulture),
                    ValueString = Converters.SingleValueContainer(intSlider.Value.ToString(CultureInfo.InvariantCulture)),
                    NodeTypeProperties = sliderInfo
                };
            }

            // Long Slider (IntegerSlider64Bit)
            if (node is CoreNodeModels.Input.SliderBase<long> longSlider)
            {
                var sliderInfo = GetSliderInfo(longSlider);
                sliderInfo.NumberType = SliderNumberType.Integer;
                return new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.Int64),
                    Value = longSlider.Value.ToString(CultureInfo.InvariantCulture),
                    ValueString = Converters.SingleValueContainer(longSlider.Value.ToString(CultureInfo.InvariantCulture)),
                    NodeTypeProperties = sliderInfo
                };
            }

            // Double Slider (DoubleSlider)
            if (node is CoreNodeModels.Input.SliderBase<double> doubleSlider)
            {
                var sliderInfo = GetSliderInfo(doubleSlider);
                sliderInfo.NumberType = SliderNumberType.Double;
                return new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.Number),
                    Value = doubleSlider.Value.ToString(CultureInfo.InvariantCulture),
                    ValueString = Converters.SingleValueContainer(doubleSlider.Value.ToString(CultureInfo.InvariantCulture)),
                    NodeTypeProperties = sliderInfo
                };
            }

            // A DefineData input reports only its schema and list context, with no current value.
            if (node.GetType().Name == "DefineData")
            {
                var result = GetDefineDataSchema(node);
                var schema = result.schema;
                var isList = result.isList;
                return new Node
                {
                    ValueSchema = new ValueSchema(schema)
                    {
                        Context = isList ? ValueSchemaContext.List : ValueSchemaContext.Single
                    }
                };
            }

            // Dropdown
            if (node is CoreNodeModels.DSDropDownBase dropdownNode)
            {
                // Options are the item names, in the dropdown's order.
                var dropdownInfo = new DropdownProperties
                {
                    Options = dropdownNode.Items.Select(i => i.Name).ToList()
                };

                var dropdownPlayerNode = new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String),
                    NodeTypeProperties = dropdownInfo
                };

                // A negative SelectedIndex means nothing is selected, and Value stays unset.
                // Otherwise Value joins index and name, for example index 2 with option "Medium"
                // gives "2:Medium", while ValueString shows only the name.
                if (dropdownNode.SelectedIndex >= 0)
                {
                    var selectedOption = dropdownInfo.Options[dropdownNode.SelectedIndex];
                    dropdownPlayerNode.Value = $"{dropdownNode.SelectedIndex}:{selectedOption}";
                    dropdownPlayerNode.ValueString = Converters.SingleValueContainer(selectedOption);
                }

                return dropdownPlayerNode;
            }

            // Number from units
            if (node is UnitsUI.UnitInput unitNode)
            {
                var playerNode = new Node
                {
                    Value = unitNode.Value,
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String)
                };
                // The value is copied even when null, but a display string is built only for a
                // non-null value.
                if (unitNode.Value != null)
                {
                    playerNode.ValueString = Converters.SingleValueContainer(unitNode.Value);
                }
                return playerNode;
            }

            // Length element from string node
            if (node is UnitsUI.LengthFromString lengthFromStringNode)
            {
                // Only the measure's unit value is sent, formatted with invariant culture, and no
                // schema is set.
                return new Node
                {
                    Value = lengthFromStringNode.Measure.UnitValue.ToString(CultureInfo.InvariantCulture),
                };
            }

            // Select element from the site
            if (SelectionBaseNodeHandler.TryCast(node, out var selectionBaseNodeHandler))
            {
                var selection = selectionBaseNodeHandler.Selection;
                var selectedElementCount = selection.Count();
                // Element ids are taken from the node's XML serialization in Copy context. Each
                // child element named "instance" that has an id attribute contributes that
                // attribute's value, and the resulting list becomes Value under a string-list
                // schema.
                var selectedElementIds = node.Serialize(new System.Xml.XmlDocument(), SaveContext.Copy).ChildNodes.Cast<System.Xml.XmlNode>()
                    .Where(subNode => subNode.Name == "instance" && subNode.Attributes?["id"] != null)
                    .Select(subNode => subNode.Attributes["id"].Value).ToList();

                return new Node
                {
                    Value = selectedElementIds,
                    ValueString = Converters.SingleValueContainer(selectionBaseNodeHandler.Text),
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String)
                    {
                        Context = ValueSchemaContext.List
                    },
                    NodeTypeProperties = new HostSelectionProperties()
                };
            }
            // String (from .net)
            if (node is CoreNodeModels.Input.String netTextNode)
            {
                // Matched only after every earlier check has failed.
                return new Node
                {
                    ValueSchema = new ValueSchema(ForgeDataSchemaType.String),
                    Value = netTextNode.Value,
                    ValueString = Converters.SingleValueContainer(netTextNode.Value)
                };
            }

            return null;
        }

        /// <summary>
        /// Generic over the slider value type so int, long and double sliders share one conversion
        /// of Min, Max and Step to double.
        /// </summary>
        private static SliderProperties GetSliderInfo<T>(CoreNodeModels.Input.SliderBase<T> sliderNode) where T : IComparable<T>
        {
            return new SliderProperties
            {
                MinimumValue = Convert.ToDouble(sliderNode.Min, CultureInfo.InvariantCulture),
                MaximumValue = Convert.ToDouble(sliderNode.Max, CultureInfo.InvariantCulture),
                StepValue = Convert.ToDouble(sliderNode.Step, CultureInfo.InvariantCulture),
            };
        }

        private static bool IsCurrentNodeAnOutput(NodeModel node)
        {
            // A node explicitly flagged as an output always counts.
            if (node.IsOutputNode && node.IsSetAsOutput)
            {
                return true;
            }

            // With the preference on, a Watch node not set as output also counts once renamed. The
            // name check ignores case, so "Result" qualifies and "WATCH" does not.
            return PreferenceSettings.Instance.EnableDynamoPlayerRenamedWatchAsOutput && !node.IsSetAsOutput && node is CoreNodeModels.Watch
                && !node.Name.Equals("watch", StringComparison.OrdinalIgnoreCase);
        }
    }
}
