/*
 * Copies Revit elements into objects made only of properties. Each constructor reads a live API
 * object once and stores ids, strings, enums, points and a few API objects. ElementData records
 * the id, name, category, type and the parameters that have values. ElementWithBBoxData adds a
 * bounding box mapped through a model-to-PDF transform that the caller passes in, and the
 * annotation, tag, text and dimension classes build on it. SheetData derives sheet-to-PDF
 * transforms from the sheet outline, and ViewportData chains model, projection and sheet
 * transforms for each view region. The visible_* lists start empty, and no constructor here fills
 * them.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AnnotationsExtractorUtils
{
    /// <summary>
    /// Stores a Transform as its origin and three basis vectors so it can be held as plain
    /// properties. GetTransform rebuilds an equivalent Transform from them.
    /// </summary>
    public class TransformData
    {
        public TransformData(Transform trf)
        {
            origin = trf.Origin;
            basis_x = trf.BasisX;
            basis_y = trf.BasisY;
            basis_z = trf.BasisZ;
        }
        public XYZ origin { get; set; }
        public XYZ basis_x { get; set; }
        public XYZ basis_y { get; set; }
        public XYZ basis_z { get; set; }
        public Transform GetTransform()
        {
            // Starting from Identity gives a new Transform object. All three bases and the origin
            // are then overwritten, so nothing of the identity remains.
            Transform trf = Transform.Identity;
            trf.set_Basis(0, basis_x);
            trf.set_Basis(1, basis_y);
            trf.set_Basis(2, basis_z);
            trf.Origin = origin;
            return trf;
        }

        /// <summary>
        /// Composes trf1 after trf2, then sets the origin to trf1's origin plus trf2's origin
        /// turned by trf1's basis. OfVector ignores translation. Example: if trf1 has an identity
        /// basis and origin (10,0,0) and trf2 has origin (1,2,0), the offset is (1,2,0) and the
        /// result's origin is (11,2,0).
        /// </summary>
        public static Transform MultiplyAndAddOffsets(Transform trf1, Transform trf2)
        {
            Transform trf = trf1.Multiply(trf2);
            XYZ offset = trf1.OfVector(trf2.Origin);
            trf.Origin = trf1.Origin + offset;
            return trf;
        }
    }
    /// <summary>
    /// Holds two corner points as given. The constructor does not reorder them, so min is below max
    /// on each axis only if the caller's points are.
    /// </summary>
    public class BoundingBoxXYZData
    {
        public BoundingBoxXYZData(XYZ bboxMin, XYZ bboxMax)
        {
            this.min = bboxMin;
            this.max = bboxMax;
        }
        public XYZ min { get; set; }
        public XYZ max { get; set; }
    }
    public class ParameterData
    {
        /// <summary>
        /// Records one parameter of paramOwner. val_raw holds the stored value as text, and val_ui
        /// holds a display form for numeric and element-id storage.
        /// </summary>
        public ParameterData(Parameter param, Element paramOwner)
        {
            // If either argument is null, the object keeps its defaults: invalid ids, empty
            // strings and the default storage type.
            if (param == null || paramOwner == null)
                return;

            id = param.Id;
            var def = param.Definition;
            if (def != null)
                name = def.Name;
            type = param.StorageType;
            // String storage has no separate display form, so val_ui stays empty for it. Any other
            // storage type leaves both value strings empty.
            switch (param.StorageType)
            {
                case StorageType.Double:
                    // val_raw keeps the number in Revit internal units, while AsValueString gives
                    // the text formatted by the project's settings.
                    val_raw = param.AsDouble().ToString();
                    val_ui = param.AsValueString();
                    break;
                case StorageType.Integer:
                    val_raw = param.AsInteger().ToString();
                    val_ui = param.AsValueString();
                    break;
                case StorageType.String:
                    val_raw = param.AsString();
                    break;
                case StorageType.ElementId:
                    // val_raw holds the referenced id's numeric value, not a name.
                    val_raw = param.AsElementId().Value.ToString();
                    // The parameter holds only an id, so it is resolved through the owner's
                    // document. If the owner has no document or the id does not resolve, val_ui
                    // stays empty.
                    Element? elem = paramOwner.Document?.GetElement(param.AsElementId());
                    if (elem != null)
                        val_ui = elem.Name;
                    break;
            }
            owner = paramOwner.Id;
        }
        public ElementId id { get; set; } = ElementId.InvalidElementId;
        public string name { get; set; } = string.Empty;
        public string val_ui { get; set; } = string.Empty;
        public string val_raw { get; set; } = string.Empty;
        public StorageType type { get; set; }
        public ElementId owner { get; set; } = ElementId.InvalidElementId;
    }
    
    public class ElementData
    {
        public ElementId element_id { get; set; } = ElementId.InvalidElementId;
        public string element_name { get; set; } = string.Empty;
        public BuiltInCategory built_in_category_id { get; set; } = BuiltInCategory.INVALID;
        public string category_name { get; set; } = string.Empty;
        public ElementId type_id { get; set; } = ElementId.InvalidElementId;
        public string type_name { get; set; } = string.Empty;
        public ElementId owner_view_id { get; set; } = ElementId.InvalidElementId;
        public List<ParameterData> parameters { get; set; } = new List<ParameterData>();
        public ElementData(Element elem)
        {
            element_id = elem.Id;
            element_name = elem.Name;
            // Elements without a category keep BuiltInCategory.INVALID and an empty category name.
            if (elem.Category != null)
            {
                built_in_category_id = (BuiltInCategory)elem.Category.BuiltInCategory;
                category_name = elem.Category.Name;
            }
            owner_view_id = elem.OwnerViewId;
            // An element without a type has InvalidElementId as its type id, and GetElement
            // returns null for it, so type_id and type_name keep their defaults.
            Element? typeElem = elem.Document.GetElement(elem.GetTypeId());
            if (typeElem != null)
            {
                type_id = typeElem.Id;
                type_name = typeElem.Name;
            }
            captureElementParameters(elem);
        }

        /// <summary>
        /// Adds one ParameterData for each parameter that has a value. String parameters that are
        /// null or empty are dropped, as are element-id parameters equal to InvalidElementId.
        /// Double and integer parameters are kept whatever their value, zero included.
        /// </summary>
        void captureElementParameters(Element instance)
        {

            foreach (Parameter param in instance.Parameters)
            {
                if (param == null || !param.HasValue)
                    continue;
                switch (param.StorageType)
                {
                    case StorageType.String:
                        string str = param.AsString();
                        if (string.IsNullOrEmpty(str))
                            continue;
                        break;
                    case StorageType.ElementId:
                        if (param.AsElementId() == ElementId.InvalidElementId)
                            continue;
                        break;
                }

                parameters.Add(new ParameterData(param, instance));
            }
        }
    }

    /// <summary>
    /// Leader geometry used by tags and text notes. start, elbow and end stay null unless the
    /// source supplies that point, and shape keeps the enum's default unless a constructor sets it.
    /// </summary>
    public class LeaderData
    {
        public bool visible { get; set; }
        public LeaderEndCondition end_condition { get; set; }
        public LeaderShape shape { get; set; }
        public XYZ? start { get; set; }
        public XYZ? elbow { get; set; }
        public XYZ? end { get; set; }
    }
    /// <summary>
    /// Captures one reference tagged by an IndependentTag, plus that reference's leader when the
    /// tag has leaders.
    /// </summary>
    public class IndependentTagHostReferenceData
    {
        public IndependentTagHostReferenceData(IndependentTag elem, Reference refElem, bool hasLeader)
        {
            reference = refElem;
            // When hasLeader is false, leader stays null. Otherwise the visibility and end
            // condition are always recorded.
            if(hasLeader)
            {
                leader = new LeaderData();
                leader.visible = elem.IsLeaderVisible(reference);
                leader.end_condition = elem.LeaderEndCondition;
                // The elbow and end are read only for a visible leader. shape becomes Kinked only
                // when an elbow exists; otherwise it keeps its default.
                if(leader.visible)
                {
                    if (elem.HasLeaderElbow(refElem))
                    {
                        leader.elbow = elem.GetLeaderElbow(refElem);
                        leader.shape = LeaderShape.Kinked;
                    }
                    // The end point is read only for free-end leaders. For any other end
                    // condition, end stays null.
                    if(LeaderEndCondition.Free == leader.end_condition)
                        leader.end = elem.GetLeaderEnd(refElem);
                }
            }
                
        }
        public Reference reference { get; set; }
        public LeaderData leader { get; set; }
    }
    /// <summary>
    /// Adds text, a rotation angle and, for elements that support multiple alignment, a box around
    /// the annotation's head outline with leaders left out.
    /// </summary>
    public class AnnotationData : ElementWithBBoxData
    {
        public string text { get; set; } = string.Empty;
        public AnnotationData(Element elem, View view, Transform modelToPdf)
            :base(elem, view, modelToPdf)
        {
            if(AnnotationMultipleAlignmentUtils.ElementSupportsMultiAlign(elem))
            {
                IList<XYZ> headOutline = AnnotationMultipleAlignmentUtils.GetAnnotationOutlineWithoutLeaders(elem);
                // The minimum and maximum are taken per axis over all outline points. For example,
                // points (0,0,0), (2,1,0) and (1,3,0) give a box from (0,0,0) to (2,3,0). Min and
                // Max throw on an empty sequence, so the outline must contain points.
                XYZ min = new XYZ(headOutline.Min(p => p.X), headOutline.Min(p => p.Y), headOutline.Min(p => p.Z));
                XYZ max = new XYZ(headOutline.Max(p => p.X), headOutline.Max(p => p.Y), headOutline.Max(p => p.Z));
                head_outline = new BoundingBoxXYZData(min, max);
            }
        }
        /// <summary>
        /// Stays null for elements that do not support multiple alignment.
        /// </summary>
        public BoundingBoxXYZData head_outline { get; set; }
        /// <summary>
        /// Only the subclasses set this. It stays 0 for text notes, whose constructor does not
        /// assign it.
        /// </summary>
        public double rotation_angle { get; set; }
    }

    public class SpatialElementTagData : AnnotationData
    {
        public SpatialElementTagData(SpatialElementTag elem, View view, Transform modelToPdf)
            : base(elem, view, modelToPdf)
        {
            // A room tag already gives a LinkElementId and also reports IsInRoom. For space and
            // area tags, the host's id is wrapped and is_in_room stays false. Any other tag
            // subtype leaves tagged_host_id null.
            if (elem is Autodesk.Revit.DB.Architecture.RoomTag room_tag)
            {
                tagged_host_id = room_tag.TaggedRoomId;
                is_in_room = room_tag.IsInRoom;
            }
            else if (elem is Autodesk.Revit.DB.Mechanical.SpaceTag space_tag)
            {
                tagged_host_id = new LinkElementId(space_tag.Space.Id);
            }
            else if (elem is Autodesk.Revit.DB.AreaTag area_tag)
            {
                tagged_host_id = new LinkElementId(area_tag.Area.Id);
            }
            text = elem.TagText;
            tag_orientation = elem.TagOrientation;
            rotation_angle = elem.RotationAngle;
            // A spatial element tag has at most one leader. It is marked visible whenever present,
            // and its start is not recorded.
            if (elem.HasLeader)
            {
                leader = new LeaderData();
                leader.visible = true;
                leader.end = elem.LeaderEnd;
                // Without an elbow, elbow stays null and shape keeps its default.
                if (elem.HasElbow)
                {
                    leader.elbow = elem.LeaderElbow;
                    leader.shape = LeaderShape.Kinked;
                }
            }
        }
        public LinkElementId tagged_host_id { get; set; }
        public bool is_in_room { get; set; }
        public SpatialElementTagOrientation tag_orientation { get; set; }
        public LeaderData leader { get; set; }
    }

    public class IndependentTagData : AnnotationData
    {
        public List<IndependentTagHostReferenceData> tagged_references { get; set; } = new List<IndependentTagHostReferenceData>();
        public IndependentTagData(IndependentTag elem, View view, Transform modelToPdf) 
            : base(elem, view, modelToPdf)
        {
            tag_head_position = elem.TagHeadPosition;
            text = elem.TagText;
            tag_orientation = elem.TagOrientation;
            rotation_angle = elem.RotationAngle;
            leaders_presentation_mode = elem.LeadersPresentationMode;
            // Each tagged reference gets its own entry. elem.HasLeader decides, for every entry,
            // whether leader data is captured.
            foreach (Reference tagged_ref in elem.GetTaggedReferences())
            {
                IndependentTagHostReferenceData hostReference = new IndependentTagHostReferenceData(elem, tagged_ref, elem.HasLeader);
                tagged_references.Add(hostReference);
            }
        }

        public XYZ tag_head_position { get; set; }
        public TagOrientation tag_orientation { get; set; }
        public LeadersPresentationMode leaders_presentation_mode { get; set; }
    }

    public class TextData : AnnotationData
    {
        public TextData(TextNote elem, View view, Transform modelToPdf)
            :base(elem, view, modelToPdf )
        {
            text = elem.Text;
            base_direction = new XYZ();
            base_direction = elem.BaseDirection;
            horizontal_alignment = elem.HorizontalAlignment;
            vertical_alignment = elem.VerticalAlignment;
            // leaders stays null, not an empty list, for a note with no leaders.
            if (0 < elem.LeaderCount)
            {
                leaders = new List<LeaderData>();
                IList<Leader> textLeaders = elem.GetLeaders();
                foreach (Leader textLeader in textLeaders)
                {
                    LeaderData leader = new LeaderData()
                    {
                        visible = true,
                        start = textLeader.Anchor,
                        end = textLeader.End,
                        shape = textLeader.LeaderShape
                    };
                    // The elbow is read only for leaders that are not straight, so straight
                    // leaders keep elbow null.
                    if(textLeader.LeaderShape != LeaderShape.Straight)
                    {
                        leader.elbow = textLeader.Elbow;
                    }
                    leaders.Add(leader);
                }                
            }
        }
        public List<LeaderData> leaders { get; set; }
        public HorizontalTextAlignment horizontal_alignment { get; set; }
        public VerticalTextAlignment vertical_alignment { get; set; }
        public XYZ base_direction { get; set; }
    }
    public class DimensionData : ElementWithBBoxData
    {
        public DimensionData(Dimension elem, View view, Transform modelToPdf)
            : base(elem, view, modelToPdf)
        {
            // The base constructor has already run, so an invalid dimension keeps its element and
            // bounding-box data. shape keeps Rectilinear, value stays null, and both lists stay
            // empty.
            if (!elem.IsValid)
                return;

            shape = elem.DimensionShape;
            value = elem.Value;
            value_string = elem.ValueString;

            // origin and text_position are taken from the dimension itself only when it has one
            // segment. Otherwise they stay null.
            if (elem.HasOneSegment())
            {
                origin = elem.Origin;
                if (elem.IsTextPositionAdjustable())
                {
                    text_position = elem.TextPosition;
                }
            }
            // References are copied only when the dimension reports them as available; otherwise
            // the list stays empty.
            if(elem.AreReferencesAvailable)
            {
                foreach(Reference rf in elem.References)
                {
                    references.Add(rf);
                }
            }
            // The DimensionSegment objects themselves are stored, not copies of their values.
            foreach (DimensionSegment segment in elem.Segments)
            {
                segments.Add(segment);
            }            
        }
        public DimensionShape shape { get; set; } = DimensionShape.Rectilinear;
        public double? value { get; set; }
        public string value_string { get; set; } = string.Empty;
        public List<Reference> references { get; set; } = new List<Reference>();
        public List<DimensionSegment> segments { get; set; } = new List<DimensionSegment>();
        public XYZ origin { get; set; }
        public XYZ text_position { get; set; }
    }

    public class ElementWithBBoxData : ElementData
    {
        public ElementWithBBoxData(Element elem, View view, Transform modelToPdf) : base(elem)
        {
            // The box in the given view is tried first, and view_for_bounding_box records that
            // view only when this succeeds. Otherwise the model box is used and the view id stays
            // invalid.
            BoundingBoxXYZ bbox = elem.get_BoundingBox(view);
            if (bbox != null)
            {
                view_for_bounding_box = view.Id;
            }
            else
            {
                bbox = elem.get_BoundingBox(null);
            }
            // If neither call returns a box, both bounding-box properties stay null.
            if (bbox != null)
            {
                bounding_box_in_model = new BoundingBoxXYZData(bbox.Min, bbox.Max);
                // Only the two corners are mapped. Under a transform that flips or rotates, the
                // PDF min can exceed the max on an axis. For example, a scale of -1 on x maps a
                // min x of 0 and a max x of 2 to 0 and -2.
                bounding_box_in_pdf = new BoundingBoxXYZData(modelToPdf.OfPoint(bbox.Min), modelToPdf.OfPoint(bbox.Max));
            }
        }
        public BoundingBoxXYZData bounding_box_in_model { get; set; }
        public BoundingBoxXYZData bounding_box_in_pdf { get; set; }
        public ElementId view_for_bounding_box { get; set; } = ElementId.InvalidElementId;
    }
    public class SheetData : ElementData
    {
        public SheetData(ViewSheet sheet) : base(sheet)
        {
            // name is set from the sheet here, separately from element_name in the base data.
            sheet_number = sheet.SheetNumber;
            name = sheet.Name;
            outline = sheet.Outline;
            initializeSheetToPdf(outline);
        }
        public string sheet_number { get; set; } = string.Empty;
        public string name { get; set; } = string.Empty;
        public List<ViewportData> viewports { get; set; } = new List<ViewportData>();
        public List<TextData> visible_text_notes { get; set; } = new List<TextData>();
        public BoundingBoxUV outline { get; set; }
        public TransformData sheet_to_pdf { get; set; }
        public TransformData pdf_to_sheet { get; set; }
        
        void initializeSheetToPdf(BoundingBoxUV sheetOutline)
        {
            // Every sheet unit becomes 864 PDF units, which is 12 times 72.
            double scaleFactor = 12.0 * 72.0;
            // The translation is the scaled outline centre, negated, so the sheet's centre maps to
            // the PDF origin. Example: for an outline from (0,0) to (2,1), the centre (1,0.5)
            // scales to (864,432), and the origin -(864,432,0) sends it to (0,0,0).
            XYZ translation = -1.0 * scaleFactor * new XYZ((sheetOutline.Max[0] + sheetOutline.Min[0]) / 2.0,
                                                         (sheetOutline.Max[1] + sheetOutline.Min[1]) / 2.0,
                                                         0.0);

            Transform sheetToPdf = Transform.Identity;
            // ScaleBasis returns a new transform rather than changing sheetToPdf, so the
            // assignment is needed.
            sheetToPdf = sheetToPdf.ScaleBasis(scaleFactor);
            sheetToPdf.Origin = translation;
            // The scale is non-zero, so the inverse exists. pdf_to_sheet maps PDF points back to
            // sheet coordinates.
            pdf_to_sheet = new TransformData(sheetToPdf.Inverse);
            sheet_to_pdf = new TransformData(sheetToPdf);
        }
    }

    public class ViewportData : ElementData
    {
        public ViewportData(Viewport elem) : base (elem)
        {
            typeName = elem.Name;
            box_outline_on_sheet = elem.GetBoxOutline();
            // The view is used below without a null check, so ViewId must resolve to a View.
            Autodesk.Revit.DB.View? view = elem.Document.GetElement(elem.ViewId) as Autodesk.Revit.DB.View;
            Transform sheetToProjectionTransform = elem.GetProjectionToSheetTransform();
            // Each entry covers one model region that the view maps with its own transform and
            // boundary loop.
            IList<TransformWithBoundary> trfs = view.GetModelToProjectionTransforms();
            foreach (TransformWithBoundary trfWB in trfs)
            {
                Transform modelToProjectionTrf = trfWB.GetModelToProjectionTransform();
                Transform modelToSheetTrf = null!;
                if (modelToProjectionTrf != null && sheetToProjectionTransform != null)
                    modelToSheetTrf = sheetToProjectionTransform.Multiply(modelToProjectionTrf);
                CurveLoop boundary = trfWB.GetBoundary();
                transforms.Add(new TransformWithBoundaryData(modelToProjectionTrf, sheetToProjectionTransform, modelToSheetTrf, boundary));
            }
            this.view = new ViewData(view);
        }
        public string typeName { get; set; } = string.Empty;
        public ViewData view { get; set; }
        public List<TransformWithBoundaryData> transforms { get; set; } = new List<TransformWithBoundaryData>();
        public Outline box_outline_on_sheet { get; set; }
    }

    /// <summary>
    /// Holds one region's transforms and its boundary as a point list. Every transform argument
    /// that is null leaves its property null.
    /// </summary>
    public class TransformWithBoundaryData
    {
        public TransformData model_to_projection { get; set; }
        public TransformData projection_to_sheet { get; set; }
        public TransformData model_to_sheet { get; set; }
        public TransformData sheet_to_model { get; set; }
        public List<XYZ> transform_boundary_in_model_coordinates { get; set; } = new List<XYZ>();

        public TransformWithBoundaryData(Transform trfModelToProjection, Transform trfProjectionToSheet, Transform trfModelToSheet, CurveLoop modelCurveLoop)
        {
            if(trfModelToProjection != null)
                model_to_projection = new TransformData(trfModelToProjection);
            if (trfProjectionToSheet != null)
                projection_to_sheet = new TransformData(trfProjectionToSheet);
            if (trfModelToSheet != null)
            {
                model_to_sheet = new TransformData(trfModelToSheet);
                // sheet_to_model is stored only alongside model_to_sheet, as its inverse.
                sheet_to_model = new TransformData(trfModelToSheet.Inverse);
            }
            if(modelCurveLoop != null)
            {
                // Flattens the loop into points. The first curve gives both of its ends and each
                // later curve gives only its end, so a closed loop of four lines yields five
                // points, with the first point repeated at the end. Curved edges are reduced to
                // their endpoints.
                bool first = true;
                foreach(Curve curve in modelCurveLoop)
                {
                    if(first)
                    {
                        transform_boundary_in_model_coordinates.Add(curve.GetEndPoint(0));
                        first = false;
                    }
                    transform_boundary_in_model_coordinates.Add(curve.GetEndPoint(1));
                }
            }
        }
    }
    

    public class ViewData : ElementData
    {
        public ViewData(View elem) : base(elem)
        {
            name = elem.Name;
            scale = elem.Scale;
            view_type = elem.ViewType;
            view_discipline = elem.Discipline;
            // document_units is the type id string of the project's length unit. It stays empty
            // when the view has no document.
            if(elem.Document != null)
            {
                Units units = elem.Document.GetUnits();
                FormatOptions result = units.GetFormatOptions(SpecTypeId.Length);
                document_units = result.GetUnitTypeId().TypeId;
            }

            // view_description stays empty when the view has no such parameter or it has no value.
            Autodesk.Revit.DB.Parameter param = elem.get_Parameter(BuiltInParameter.VIEW_DESCRIPTION);
            if (param != null && param.HasValue)
            {
                view_description = param.AsString();
            }
            if (elem is ViewPlan viewPlan)
            {
                // plan_cut_height is the level's elevation plus the cut-plane offset; for example,
                // a level at 10 with an offset of 4 gives 14. Views that are not plans, and plans
                // without a level, keep NaN.
                if(viewPlan.GenLevel != null)
                {
                    double offset = viewPlan.GetViewRange().GetOffset(PlanViewPlane.CutPlane);
                    plan_cut_height = viewPlan.GenLevel.Elevation + offset;
                }
            }

            // When the view has no template, ViewTemplateId is InvalidElementId, GetElement
            // returns null, and view_template_name stays empty.
            Element? view_template = elem.Document.GetElement(elem.ViewTemplateId);
            if (view_template != null)
            {
                view_template_name = view_template.Name;
            }
        }
        public string name { get; set; } = string.Empty;
        public string view_description { get; set; } = string.Empty;
        public int scale { get; set; } = 1;
        public string document_units { get; set; } = string.Empty;
        public ViewType view_type { get; set; }
        public double plan_cut_height { get; set; } = double.NaN;
        public ViewDiscipline view_discipline { get; set; } = ViewDiscipline.Architectural;
        public string view_template_name { get; set; } = string.Empty;
        /// <summary>
        /// These lists start empty, and this constructor adds nothing to them.
        /// </summary>
        public List<IndependentTagData> visible_tags { get; set; } = new List<IndependentTagData>();
        public List<SpatialElementTagData> visible_spatial_element_tags { get; set; } = new List<SpatialElementTagData>();
        public List<TextData> visible_text_notes { get; set; } = new List<TextData>();
        public List<DimensionData> visible_dimensions { get; set; } = new List<DimensionData>();
        public List<ElementWithBBoxData> visible_hosts { get; set; } = new List<ElementWithBBoxData>();
        public List<ElementData> visible_types { get; set; } = new List<ElementData>();
    }
}
