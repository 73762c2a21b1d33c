/*
 * Links local or network .glb/.gltf models into Revit as external data types and draws them
 * through DirectContext3D. GetNewExternalDataType turns a path into an ExternalDataType whose
 * DataSource is an absolute path and whose properties describe the file. Revit then hands that
 * data back to GetStatus, Draw, GetOutline and DataReloaded, and each of these goes through
 * EnsureCached. EnsureCached loads the model once with GLBLoader and keeps the result in a static,
 * case-insensitive dictionary keyed by DataSource, rebuilding it when a local file's timestamp or
 * size changes or a network source's geo-scale changes. Draw combines view overrides with the draw
 * context to pick visibility, color and transparency, then reshapes each cached mesh into the
 * vertex layout the display style needs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.FCC.FormaConnected;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// ExternalService server that supports local .glb/.gltf files as an ExternalDataType.
    /// It also provides DirectContext3D rendering on handle instances created from ExternalDataType.
    /// </summary>
    public class GLBExternalDataTypeServer : IExternalDataTypeServer
    {
        /// <summary>
        /// Server id returned by GetServerId, stamped on every ExternalDataType built from a path,
        /// and used by GetExternalDataTypeServer to find the registered instance.
        /// </summary>
        public static readonly Guid Id = new Guid("6E1C2F3B-8D47-4A95-B0E2-71C9D4A85F26");
        /// <summary>
        /// Compared with the integer average of the background's red, green and blue. A background
        /// of (200,200,200) averages 200, which is at least 128, so it counts as light and gets the
        /// light-background reveal color.
        /// </summary>
        const int BackgroundBrightnessThreshold = 128;
        /// <summary>
        /// These components build the color GetRevealHiddenElementsColor returns when Reveal Hidden
        /// Elements shows an instance that overrides would otherwise hide.
        /// </summary>
        const int RevealColorDarkBg_Red = 0;
        const int RevealColorDarkBg_Green = 191;  // Cyan for dark backgrounds
        const int RevealColorDarkBg_Blue = 255;
        const int RevealColorLightBg_Red = 0;
        const int RevealColorLightBg_Green = 128;  // Blue for light backgrounds
        const int RevealColorLightBg_Blue = 255;

        // Stride constants for GLB vertex format
        const int GLBFloatsPerVertex = 7;  // X, Y, Z, NX, NY, NZ, Color
        /// <summary>
        /// The three counts add up to GLBFloatsPerVertex. StripVertexComponents advances its source
        /// offset by all three for every vertex, so cached vertex data must keep position, normal,
        /// color order.
        /// </summary>
        const int PositionFloats = 3;      // X, Y, Z
        const int NormalFloats = 3;      // NX, NY, NZ
        const int ColorFloats = 1;      // Color

        /// <summary>
        /// BuildCache uses it to turn a file path, a URL or a tiled representation into a
        /// CacheEntry.
        /// </summary>
        private readonly GLBLoader _loader = new GLBLoader();
        /// <summary>
        /// EnsureCached holds this lock while it looks up, validates and rebuilds an entry, so its
        /// check-then-load steps run one at a time.
        /// </summary>
        private readonly object _cacheLock = new object();

        /// <summary>
        /// Static, so all server instances share it. Keys are DataSource strings compared without
        /// case, so "C:\M\A.glb" and "c:\m\a.glb" share one entry. Entries that failed to load stay
        /// here with LoadError set.
        /// </summary>
        static readonly Dictionary<string, CacheEntry> _cache =
            new Dictionary<string, CacheEntry>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Finds the registered GLBExternalDataTypeServer from the application's registry.</summary>
        public static GLBExternalDataTypeServer GetExternalDataTypeServer()
        {
            // Stays null if the data type service is not a MultiServerService, or if no server
            // with Id is registered there as this class.
            GLBExternalDataTypeServer res = null;
            if (ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService) is MultiServerService multiService)
            {
                Guid serverId = Id;
                res = multiService.GetServer(serverId) as GLBExternalDataTypeServer;
            }
            return res;
        }

        /// <summary>Creates an ExternalDataType from a GLB/GLTF file loaded in viewData.</summary>
        public static ExternalDataType CreateExternalDataInstanceFromDataSource(Document doc, Guid serverId, ViewData viewData)
        {
            // Null when viewData is null or has no DataSource.
            ExternalDataType res = null;
            if (viewData != null && !string.IsNullOrEmpty(viewData.DataSource))
            {
                // Only ProjectPosition gets the survey-based transform; every other positioning
                // links at identity.
                Transform initialTransform = viewData.Positioning == ViewPositioning.ProjectPosition ? GetProjectPositionTransform(doc) : Transform.Identity;
                CoordinationModelLinkOptions linkOptions = new CoordinationModelLinkOptions
                {
                    Positioning = CoordinationModelPositioning.Unknown
                };
                // The transform passed here is never null, so it overrides whatever
                // GetNewExternalDataType would derive from the Unknown positioning. The ?. yields
                // null when the server is not registered, and a missing file still throws
                // FileAccessException out of this method.
                res = GLBExternalDataTypeServer.GetExternalDataTypeServer()?.GetNewExternalDataType(doc, viewData.DataSource, linkOptions, initialTransform);
            }
            return res;
        }

        public string GetTopicId() => "ID_COORDINATION_MODEL";

        public Guid GetServerId() => Id;
        public ExternalServiceId GetServiceId() => ExternalServices.BuiltInExternalServices.ExternalDataTypeService;

        public string GetVendorId() => "Autodesk";
        public string GetName() => "GLB/GLTF ExternalDataType Server";
        public string GetDescription() => "Local .glb/.gltf link provider (DirectContext3D)";

        /// <summary>
        /// Each KeyName matches a key of the dictionary GetNewExternalDataType fills, so every
        /// listed property has a value on types created from a path.
        /// </summary>
        static readonly IList<ExternalDataPropertyInfo> s_properties = new List<ExternalDataPropertyInfo>
        {
            new ExternalDataPropertyInfo { KeyName = "ModelName", DisplayName = "Model" },
            new ExternalDataPropertyInfo { KeyName = "Path", DisplayName = "Path" },
            new ExternalDataPropertyInfo { KeyName = "PathType", DisplayName = "Path Type" },
            new ExternalDataPropertyInfo { KeyName = "Size", DisplayName = "Size" },
            new ExternalDataPropertyInfo { KeyName = "Count", DisplayName = "Count" },
        };

        public IList<ExternalDataPropertyInfo> GetTypePropertiesNames() => s_properties;

        /// <summary>Gets a new (invalid) ExternalDataType from the server to be populated later</summary>
        public ExternalDataType GetNewExternalDataType(Document doc, bool isLocal, ExternalDataType curData)
        {
            // Placeholder with empty ids and no properties, meant to be filled in later by the
            // caller.
            return new ExternalDataType(Guid.Empty, Guid.Empty, new Dictionary<string, string>());
        }

        /// <summary>Gets a new instance of the ExternalDataType from cloud-based servers (not used in this local server)</summary>
        public ExternalDataType GetNewExternalDataType(Document doc, string accountId, string projectId, string fileId, string viewName, CoordinationModelLinkOptions linkOptions, Transform initialTrf, out string exceptionMessage)
        {
            // Cloud sources are not served, so this always reports no type and an empty message.
            exceptionMessage = string.Empty;
            return null;
        }

        /// <summary>Gets a new instance of local .glb/.gltf path</summary>
        public ExternalDataType GetNewExternalDataType(Document doc, string filePath, CoordinationModelLinkOptions linkOptions, Transform initialTrf)
        {
            // A blank path returns null, while a path to a missing file throws below.
            if (string.IsNullOrWhiteSpace(filePath))
                return null;
            // fullPath is what gets checked for existence and stored as DataSource, so cache keys
            // are always this resolved form and never the path as typed.
            string fullPath = PathUtilities.MakeAbsolutePathFromDocument(doc, filePath);

            if (!File.Exists(fullPath))
                throw new Revit.Exceptions.FileAccessException("File not found: " + fullPath);

            // Stored as the already-formatted display string of the Size property, not as a byte
            // count.
            var fileSize = Utilities.GetFormattedFileSize(fullPath);

            // For "models\site.glb" this gives ModelName "site.glb", Path "models\site.glb" and
            // PathType "Relative". A rooted path shows the full path and "Absolute". Count is
            // always "1".
            var dict = new Dictionary<string, string>
            {
                { "ModelName", Path.GetFileName(fullPath) },
                { "Path", PathUtilities.IsPathRooted(filePath) ? fullPath : filePath  /*show relative path if not rooted*/},
                { "PathType", PathUtilities.IsPathRooted(filePath) ? "Absolute" : "Relative" },
                { "Size", fileSize },
                { "Count", "1" }
            };

            // A fresh Guid on each call, so linking the same file twice yields two distinct types.
            // DisplayName joins Path and ModelName with "/", so "C:\m\a.glb" becomes
            // "C:\m\a.glb/a.glb".
            var edt = new ExternalDataType(Guid.NewGuid(), GetServerId(), dict)
            {
                DataSource = fullPath,
                DisplayName = (dict["Path"] + "/" + dict["ModelName"]),
            };
            // A non-null initialTrf wins over linkOptions. Only when the caller passes null does
            // ProjectPosition positioning bring in the survey transform.
            Transform initTrf = linkOptions.Positioning == CoordinationModelPositioning.ProjectPosition ? GetProjectPositionTransform(doc) : Transform.Identity;
            if (initialTrf != null)
            {
                initTrf = initialTrf;
            }
            edt.SetInitialTransform(initTrf);
            return edt;
        }


        /// <summary>Create a data instance from the source id directly</summary>
        public ExternalDataType CreateExternalDataTypeFromSourceId(Document doc, string sourceId)
        {
            // sourceId is treated as a file path. With default options and an explicit identity
            // transform, project positioning is never applied on this route.
            return GetNewExternalDataType(doc, sourceId, new CoordinationModelLinkOptions(), Transform.Identity);
        }

        /// <summary>
        /// Missing data gives Locked, and a missing local file gives Unloaded. URLs skip the
        /// existence check and go straight to loading. After EnsureCached, a recorded load error
        /// gives Invalid and anything else gives Loaded.
        /// </summary>
        public ExternalDataTypeStatus GetStatus(Document doc, ElementId handleTypeId, ExternalDataType edt)
        {
            if (edt == null || string.IsNullOrEmpty(edt.DataSource))
                return ExternalDataTypeStatus.Locked;

            if (!IsNetworkUrl(edt.DataSource) && !File.Exists(edt.DataSource))
                return ExternalDataTypeStatus.Unloaded;

            EnsureCached(doc, edt);
            var ce = _cache[edt.DataSource];
            return ce.LoadError ? ExternalDataTypeStatus.Invalid : ExternalDataTypeStatus.Loaded;
        }

        public void DataRemoved(Document doc, ExternalDataType data)
        {
            // Dropping the entry frees its meshes, and any later use of the same source loads it
            // again from scratch.
            if (data != null && !string.IsNullOrEmpty(data.DataSource))
                _cache.Remove(data.DataSource);
        }

        public void DataUnloaded(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
            // Nothing special.
        }

        /// <summary>
        /// Only newData's source is rebuilt; any entry under curData's source stays cached.
        /// </summary>
        public void DataReloaded(Document doc, ElementId handleTypeId, ExternalDataType curData, ExternalDataType newData)
        {
            // Rebuild cache from new path
            if (newData != null && !string.IsNullOrEmpty(newData.DataSource))
            {
                // Removing first forces a real reload, even when the file's timestamp and size
                // match the cached entry.
                _cache.Remove(newData.DataSource);
                EnsureCached(doc, newData);
            }
        }

        public void UpdateOnDocumentOpened(Document doc)
        {
        }

        /// <summary>
        /// Updates to newer external data are not offered: no newer data is returned, and update
        /// requests do nothing.
        /// </summary>
        public ExternalDataType GetLatestExternalData(ElementId handleTypeId, ExternalDataType currData) => null;

        public bool UpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data) => false;

        public void RequestUpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
        }

        /// <summary>
        /// No object keys are returned, so contents of a linked model cannot be picked one by one.
        /// </summary>
        public IList<int> PickPoint(Document doc, View view, ExternalDataType data, ElementId instanceId, int xCoord, int yCoord, double pickEps)
            => Array.Empty<int>();

        public IList<int> PickBox(Document doc, View view, ExternalDataType data, ElementId instanceId, int xCoordMin, int yCoordMin, int xCoordMax, int yCoordMax)
            => Array.Empty<int>();

        /// <summary>
        /// Reports success only for a non-empty key list and a valid color, and stores nothing.
        /// Draw takes its colors from view overrides and the draw context instead.
        /// </summary>
        public bool OverrideGraphicsColor(Document doc, View view, ExternalDataType data, ElementId instanceId, IList<int> objectKeyIds, Color color)
            => objectKeyIds != null && objectKeyIds.Count > 0 && color != null && color.IsValid;

        /// <summary>
        /// Nothing is stored per object, so a reset always succeeds.
        /// </summary>
        public bool ResetGraphicsColorOverride(Document doc, View view, ExternalDataType data, ElementId instanceId, IList<int> objectKeyIds) => true;

        public bool Selected(bool selected, Document doc, ExternalDataType data, ElementId instanceId, IList<int> objectKeyIds) => false;

        public bool Preselected(bool preselected, Document doc, View view, ExternalDataType data, ElementId instanceId, int objectKeyId) => false;

        /// <summary>
        /// The point is returned unchanged and false signals that no adjustment was made.
        /// </summary>
        public bool AdjustLocalPointForMirroring(Document doc, View view, ElementId instanceId, XYZ inPoint, out XYZ adjustedPoint)
        {
            adjustedPoint = inPoint;
            return false;
        }

        // Properties
        public IList<ExternalDataPropertyInfo> GetAllParameters(ExternalDataType data) => new List<ExternalDataPropertyInfo>();
        /// <summary>
        /// Per-object metadata is not exposed: lists are empty, strings are empty, and lookups by
        /// external id give -1.
        /// </summary>
        public IList<ExternalDataPropertyInfo> GetObjectParameters(ExternalDataType data, int objectKey) => new List<ExternalDataPropertyInfo>();
        public string GetParameterValue(ExternalDataType data, int objectKey, string paramCategory, string paramInternalName) => string.Empty;
        public string GetExternalObjectId(ExternalDataType data, int objectKey) => string.Empty;
        public string GetExternalObjectOriginalId(ExternalDataType data, int objectKey) => string.Empty;
        public int GetObjectKey(ExternalDataType data, string originalExternalId) => -1;
        public string GetObjectCategory(ExternalDataType data, int objectKey) => string.Empty;

        /// <summary>
        /// Gets visibility and transparency info from instance HandleOverrides.
        /// Uses VG Override Graphics color if present, otherwise leaves color null so attributes color is used.
        /// </summary>
        void GetInstanceVisibilityGraphicsOverrides(Document doc, View view, ElementId instanceId,
            out bool visible, out Color overrideColor, out int transparency)
        {
            // These defaults (visible, no override color, opaque) are what the caller gets when
            // any input is missing or the view has no DirectContext3D overrides.
            visible = true;
            overrideColor = null;
            transparency = 0;

            if (doc == null || view == null || instanceId == ElementId.InvalidElementId)
                return;

            Element instanceElem = doc.GetElement(instanceId);
            if (instanceElem == null)
                return;

            DirectContext3DHandleOverrides overrides = view.GetDirectContext3DHandleOverrides();
            if (overrides == null)
                return;

            // The instance's type id is used to read type-level settings, since the instance id
            // alone only reaches element-level settings.
            ElementId typeId = instanceElem.GetTypeId();

            // First try getting settings from the type level
            DirectContext3DHandleSettings typeSettings = overrides.GetDirectContext3DHandleSettings(doc, typeId);
            // Type settings can set visibility, a 0–100 transparency and a color. The color is
            // passed through ConvertColorBasedOnTheme before use.
            if (typeSettings != null)
            {
                visible = typeSettings.Visibility;
                transparency = typeSettings.GetTransparency();

                Color typeColor = typeSettings.GetColor();
                if (typeColor != null && typeColor.IsValid)
                {
                    overrideColor = DrawContext.ConvertColorBasedOnTheme(typeColor);
                }
            }

            // Element-level overrides have priority over type-level
            if (visible)
            {
                // Read only while the type is visible, so an element setting can hide a visible
                // type but cannot show a hidden one. Only its visibility is used; color and
                // transparency stay at the type values.
                DirectContext3DHandleSettings instSettings = overrides.GetDirectContext3DHandleSettings(doc, instanceElem.Id);
                if (instSettings != null)
                {
                    visible = instSettings.Visibility;
                }
            }

            // Handle "Reveal Hidden Elements" mode override
            if (!visible)
            {
                // A hidden instance in reveal mode becomes visible and takes the reveal color in
                // place of any type color. For example, a hidden type with reveal on over a dark
                // background yields visible with (0,191,255).
                TemporaryViewModes tempModes = view.TemporaryViewModes;
                if (tempModes != null && tempModes.RevealHiddenElements)
                {
                    visible = true;
                    // Determine reveal color based on background brightness
                    overrideColor = GetRevealHiddenElementsColor(view);
                }
                else
                {
                    // A hidden instance takes no color, so it is not drawn.
                    overrideColor = null;
                }
            }

            // If visibility overrides exist but no color override from settings or reveal mode,
            // leave overrideColor null so attributes color is used in Draw()
        }

        /// <summary>
        /// Gets the reveal hidden elements color based on background brightness.
        /// </summary>
        private static Color GetRevealHiddenElementsColor(View view)
        {
            // Get background color from Revit settings
            ColorOptions colorOptions = ColorOptions.GetColorOptions();
            // The background is read from the application-wide color options, not from the view
            // passed in.
            Color backgroundColor = colorOptions.BackgroundColor;

            // Calculate approximate brightness (simple average)
            int brightness = (backgroundColor.Red + backgroundColor.Green + backgroundColor.Blue) / 3;
            // Integer division: (30,30,30) averages 30, below 128, so the cyan dark-background
            // color is returned.
            bool isLightBackground = brightness >= BackgroundBrightnessThreshold;

            // Cyan for dark backgrounds, blue for light
            if (isLightBackground)
            {
                return new Color((byte)RevealColorLightBg_Red,
                                 (byte)RevealColorLightBg_Green,
                                 (byte)RevealColorLightBg_Blue);
            }
            else
            {
                return new Color((byte)RevealColorDarkBg_Red,
                                 (byte)RevealColorDarkBg_Green,
                                 (byte)RevealColorDarkBg_Blue);
            }
        }

        /// <summary>
        /// Strips normals and/or color from Position_Normal_Color float array.
        /// Pre-computing avoids repeated strip operations on cached MeshDraw.
        /// </summary>
        private static float[] StripVertexComponents(float[] sourceData, int vertexCount, bool includeNormals, bool includeColor)
        {
            // Output stride in floats: 6 with normals only, 4 with color only, 3 for position
            // alone. sourceData must hold at least vertexCount times 7 floats.
            int stride = PositionFloats + (includeNormals ? NormalFloats : 0) + (includeColor ? ColorFloats : 0);
            var stripped = new float[vertexCount * stride];

            // Offsets count floats, and Buffer.BlockCopy takes bytes, hence the multiplication by
            // sizeof(float).
            int srcOffset = 0, dstOffset = 0;
            for (int i = 0; i < vertexCount; i++)
            {
                // Position always included: 3 floats
                Buffer.BlockCopy(sourceData, srcOffset * sizeof(float), stripped, dstOffset * sizeof(float), PositionFloats * sizeof(float));
                srcOffset += PositionFloats;
                dstOffset += PositionFloats;

                // Normal conditionally included: 3 floats
                if (includeNormals)
                {
                    Buffer.BlockCopy(sourceData, srcOffset * sizeof(float), stripped, dstOffset * sizeof(float), NormalFloats * sizeof(float));
                    dstOffset += NormalFloats;
                }
                // The source offset moves past the normal even when it is dropped, keeping the
                // read position on the 7-float grid. Vertex 2 always starts at source float 14.
                srcOffset += NormalFloats;

                // Color conditionally included: 1 float
                if (includeColor)
                {
                    // Color is a single float, so it is copied directly instead of through
                    // BlockCopy.
                    stripped[dstOffset++] = sourceData[srcOffset];
                }
                srcOffset += ColorFloats;
            }

            return stripped;
        }

        public void Draw(Document doc, View view, DisplayStyle displayStyle, ExternalDataType data, ElementId instanceId)
        {
            // Nothing is drawn without a source, when loading fails, after a recorded load error,
            // or when the model has no meshes.
            if (data == null || string.IsNullOrEmpty(data.DataSource))
                return;

            if (!EnsureCached(doc, data))
                return;

            var ce = _cache[data.DataSource];
            if (ce.LoadError || ce.Draws.Count == 0)
                return;

            // Get visibility and transparency from HandleOverrides (instance/type level).
            GetInstanceVisibilityGraphicsOverrides(doc, view, instanceId, out bool visible, out Color overrideColorFromOverrides, out int transparency);

            bool hasVisibilityOverride = !visible && overrideColorFromOverrides != null;

            // Early exit if nothing is visible
            if (!visible && !hasVisibilityOverride)
                return;

            // Transparency handling: Draw() is called once for the opaque pass and once for the transparent pass.
            // Only geometry matching the current pass is rendered, otherwise transparent elements appear solid.

            // Prefer context override color. On transparent pass, GetOverrideColor may return false
            // while overrideColorFromOverrides holds per-instance user color from VG overrides.
            Color instanceOverrideColor = null;
            // The draw context's override color comes first. Only when it reports none is the
            // view-override or reveal color used.
            if (!DrawContext.GetOverrideColor(ref instanceOverrideColor))
                instanceOverrideColor = overrideColorFromOverrides; // per-instance or element fallback
            // Transparency from view settings is a percentage, so 40 becomes an alpha of 0.4.
            double alpha = 0.0;
            if (!DrawContext.GetOverrideTransparency(ref alpha))
                alpha = transparency / 100.0;

            // Skip this pass if transparency doesn't match the pass we're in
            bool instanceHasTransparency = alpha > 0.0;
            // With alpha 0.4 the meshes are drawn only in the transparent pass; with alpha 0 only
            // in the opaque pass. Each instance is therefore rendered exactly once per frame.
            bool isTransparentPass = DrawContext.IsTransparentPass();
            if (instanceHasTransparency != isTransparentPass)
                return;

            // Shaded and realistic styles keep normals for lighting. Every other style draws unlit
            // geometry without normals.
            bool shaded = displayStyle == DisplayStyle.Shading
                       || displayStyle == DisplayStyle.ShadingWithEdges
                       || displayStyle == DisplayStyle.Realistic
                       || displayStyle == DisplayStyle.RealisticWithEdges;

            // A valid override color sends every mesh through the uniform-color path below,
            // replacing per-vertex colors.
            bool hasOverrideColor = instanceOverrideColor != null && instanceOverrideColor.IsValid;

            // Uniform color path: when VG overrides or reveal-hidden set instanceOverrideColor,
            // use Position_Only (stride 3) or Position_Normal (stride 6) and set color on EffectInstance.
            // This avoids lighting rendering the color as dark gray.
            foreach (var md in ce.Draws)
            {
                // A failure on one mesh skips only that mesh; the remaining meshes are still
                // drawn.
                try
                {
                    float[] vertexData = md.VertexData;
                    int vertexCount = md.VertexCount;

                    // Meshes without vertices are skipped, so FlushBuffer never receives an empty
                    // buffer.
                    if (vertexData == null || vertexCount <= 0)
                        continue;

                    VertexFormat vertexFormat;
                    EffectInstance effectInstance;

                    if (hasOverrideColor)
                    {
                        // Uniform color: use colorless geometry + explicit color.
                        if (shaded)
                        {
                            // Stripped arrays are built on first use and stored on the cached
                            // mesh, so later frames reuse them until the cache entry is rebuilt.
                            if (md.StrippedVertexData_PositionNormal == null)
                                md.StrippedVertexData_PositionNormal = StripVertexComponents(vertexData, vertexCount, true, false);
                            vertexData = md.StrippedVertexData_PositionNormal;
                            vertexFormat = new VertexFormat(VertexFormatBits.PositionNormal);
                            effectInstance = new EffectInstance(VertexFormatBits.PositionNormal);
                            // Ambient and diffuse both get the override color so that lit faces
                            // take that color.
                            effectInstance.SetAmbientColor(instanceOverrideColor);
                            effectInstance.SetDiffuseColor(instanceOverrideColor);
                        }
                        else
                        {
                            if (md.StrippedVertexData_Position == null)
                                md.StrippedVertexData_Position = StripVertexComponents(vertexData, vertexCount, false, false);
                            vertexData = md.StrippedVertexData_Position;
                            vertexFormat = new VertexFormat(VertexFormatBits.Position);
                            effectInstance = new EffectInstance(VertexFormatBits.Position);
                            // Unlit position-only geometry takes its color from SetColor instead
                            // of material colors.
                            effectInstance.SetColor(instanceOverrideColor);
                        }
                    }
                    else if (shaded)
                    {
                        // The cached 7-float data already matches this format, so it is drawn
                        // without stripping, under white ambient and diffuse and black specular
                        // colors.
                        vertexFormat = new VertexFormat(VertexFormatBits.PositionNormalColored);
                        effectInstance = new EffectInstance(VertexFormatBits.PositionNormalColored);
                        effectInstance.SetAmbientColor(new Color(255, 255, 255));
                        effectInstance.SetDiffuseColor(new Color(255, 255, 255));
                        effectInstance.SetSpecularColor(new Color(0, 0, 0));
                    }
                    else
                    {
                        // Non-shaded styles without an override keep per-vertex colors but drop
                        // normals, giving a stride of 4.
                        if (md.StrippedVertexData_PositionColored == null)
                            md.StrippedVertexData_PositionColored = StripVertexComponents(vertexData, vertexCount, false, true);
                        vertexData = md.StrippedVertexData_PositionColored;
                        vertexFormat = new VertexFormat(VertexFormatBits.PositionColored);
                        effectInstance = new EffectInstance(VertexFormatBits.PositionColored);
                    }

                    // Prepare vertex buffer
                    int size = vertexData.Length;
                    // Buffer size is counted in floats; 300 vertices at stride 6 need 1800. The
                    // buffer must be unmapped before FlushBuffer uses it.
                    VertexBuffer vb = new VertexBuffer(size);
                    vb.Map(size);
                    Marshal.Copy(vertexData, 0, vb.GetMappedHandle(), size);
                    vb.Unmap();

                    // Transparency is set only for a positive alpha, so opaque-pass meshes keep
                    // the effect's default.
                    if (alpha > 0.0)
                        effectInstance.SetTransparency(alpha);

                    // PrimitiveType.LineList has 2 vertices per line; otherwise 3 vertices per triangle
                    // PrimitiveCount = vertexCount / verticesPerPrimitive
                    int primCount = (md.PrimType == PrimitiveType.LineList) ? (vertexCount / 2) : (vertexCount / 3);
                    // Non-indexed draw, so no index buffer is passed. Integer division drops
                    // leftover vertices: 9 vertices give 3 triangles or 4 lines.
                    DrawContext.FlushBuffer(vb, vertexCount, null, 0, vertexFormat, effectInstance, md.PrimType, 0, primCount);
                }
                catch
                {
                    // Fail-soft per mesh draw.
                }
            }
        }

        /// <summary>
        /// Every failure path returns an invalid outline instead of null, including a loaded entry
        /// with no outline.
        /// </summary>
        public Outline GetOutline(Document doc, View view, ExternalDataType data)
        {
            if (data == null || string.IsNullOrEmpty(data.DataSource))
                return GLBLoader.CreateInvalidOutline();

            if (!EnsureCached(doc, data))
                return GLBLoader.CreateInvalidOutline();

            return _cache[data.DataSource].Outline ?? GLBLoader.CreateInvalidOutline();
        }

        private bool EnsureCached(Document doc, ExternalDataType data)
        {
            // data must not be null, since its DataSource is read before any check.
            string ds = data.DataSource;

            // A blank source is rejected, with a warning, before the lock is taken.
            if (!ValidateDataSource(ds))
                return false;

            lock (_cacheLock)
            {
                try
                {
                    // A network entry is kept while its geo-scale matches. A local entry is kept
                    // while the file's timestamp and size match.
                    if (_cache.TryGetValue(ds, out var ce))
                    {
                        if (IsNetworkUrl(ds))
                        {
                            // Rebuild cache if the project's geo-scale changed since the last load.
                            double currentScale = GLBLoader.GetGeoScale(data);
                            // Scales closer than 1e-9 count as equal: 1.0 against 1.0000000001
                            // differ by 1e-10, so the entry is kept.
                            if (Math.Abs(ce.GeoScale - currentScale) > 1e-9)
                            {
                                _cache.Remove(ds);
                                return BuildCache(doc, data);
                            }
                            // A network entry that failed to load keeps reporting false without a
                            // retry until its geo-scale changes or the entry is removed.
                            return !ce.LoadError;
                        }

                        return ValidateLocalFileCache(ce, doc, data);
                    }

                    // No entry yet, so the model is loaded now, and the entry is stored even if
                    // loading fails.
                    return BuildCache(doc, data);
                }
                catch (Exception ex)
                {
                    // Any exception from validation or loading is posted as a debug warning, and
                    // the source is reported as not ready.
                    Revit.ApplicationServices.Application.PostInHouseDbgWarn($"GLBExternalDataTypeServer: Error ensuring cache for {ds}: {ex.Message}", "Jane Doe", "03/30/2026", 1100, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\CoordinationModel\\CoordinationModelDB\\GLBExternalDataTypeServer.cs");
                    return false;
                }
            }
        }

        /// <summary>
        /// The only check made is for a null, empty or whitespace source.
        /// </summary>
        private bool ValidateDataSource(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource))
            {
                Revit.ApplicationServices.Application.PostInHouseDbgWarn($"GLBExternalDataTypeServer: Data source is null or empty", "Jane Doe", "03/30/2026", 1110, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\CoordinationModel\\CoordinationModelDB\\GLBExternalDataTypeServer.cs");
                return false;
            }

            return true;
        }

        private bool ValidateLocalFileCache(CacheEntry ce, Document doc, ExternalDataType data)
        {
            if (ce == null)
            {
                return false;
            }

            string ds = data.DataSource;

            // Use FileInfo for atomic stat read — avoids TOCTOU gap between LastWriteTime and Length.
            var fi = new FileInfo(ds);
            // A deleted file, a different last-write time or a different length all force a
            // rebuild. Otherwise the cached load status is returned as is.
            if (!fi.Exists || fi.LastWriteTimeUtc != ce.LastWriteTimeUtc || fi.Length != ce.FileSize)
            {
                _cache.Remove(ds);
                return BuildCache(doc, data);
            }

            return !ce.LoadError;
        }

        /// <summary>
        /// Computes the transform that applies the active project position
        /// (rotation by the negated angle, then translation by the negated east/west, north/south and elevation offsets).
        /// </summary>
        private static Transform GetProjectPositionTransform(Document doc)
        {
            // Reads the project position at the internal origin, whose offsets and angle define
            // the link transform.
            ProjectPosition surveyPoint = doc.ActiveProjectLocation.GetProjectPosition(XYZ.Zero);
            // In rotation times translation, the translation acts first. With angle 0 and offsets
            // East/West 100, North/South 50, Elevation 0, the point (100,50,0) maps to the origin.
            var m_linkTransform = Transform.CreateRotation(XYZ.BasisZ, -surveyPoint.Angle).Multiply(
            Transform.CreateTranslation(new XYZ(-surveyPoint.EastWest, -surveyPoint.NorthSouth, -surveyPoint.Elevation)));
            return m_linkTransform;
        }

        private bool BuildCache(Document doc, ExternalDataType data)
        {
            string ds = data.DataSource;

            if (!ValidateDataSource(ds))
                return false;

            // A stored TiledRepresentation JSON takes priority over loading DataSource directly.
            ScenarioRepresentation tiledTransaction = null;
            try
            {
                string? tiledRepresentationJson = data.GetProperty("TiledRepresentation");
                if (!string.IsNullOrEmpty(tiledRepresentationJson))
                {
                    // Deserialization failures are swallowed below, so bad JSON falls back to a
                    // plain file or URL load.
                    tiledTransaction = JsonSerializer.Deserialize<ScenarioRepresentation>(tiledRepresentationJson);
                }
            }
            catch (Exception)
            {
                // Malformed JSON — ignore and fall back to plain URL/file load. 
                tiledTransaction = null;
            }

            try
            {
                CacheEntry ce = null;
                // Tiled scenario data is loaded through the loader with both the document and the
                // external data.
                if (tiledTransaction != null)
                {
                    // Hydrated scenario link: deserialize tiledTransaction. 
                    ce = _loader.LoadFromTiledRepresentation(doc, data, tiledTransaction);
                }
                else
                {
                    // Network or local file.
                    ce = IsNetworkUrl(ds)
                        ? _loader.LoadFromUrl(doc, data)
                        : _loader.LoadFromFile(ds);
                }

                // Stored even when LoadError is set, so status queries report Invalid instead of
                // repeatedly trying to load.
                _cache[ds] = ce;
                return !ce.LoadError;
            }
            catch (Exception ex)
            {
                Revit.ApplicationServices.Application.PostInHouseDbgWarn($"GLBExternalDataTypeServer: Failed to load {ds}: {ex.Message}", "Jane Doe", "03/30/2026", 1172, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\CoordinationModel\\CoordinationModelDB\\GLBExternalDataTypeServer.cs");
                // The error entry records only the source and the failure, so Draw and GetStatus
                // treat the source as invalid.
                var ce = new CacheEntry { DataSource = ds, LoadError = true };
                _cache[ds] = ce;
                return false;
            }
        }

        /// <summary>Returns true for https:// and http:// data sources; false for local paths.</summary>
        private static bool IsNetworkUrl(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource)) return false;
            return Uri.TryCreate(dataSource, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
