/*
 * Answers Material queries by reading Revit materials from the Revit document attached to the
 * current Advance Steel document. Each material's structural asset is turned into a Material with
 * a key, group, strengths, modulus and weight. The first lookup fills a per-instance cache with
 * every convertible Revit material, and later lookups by key, by group or for all materials read
 * from that cache. A key missing from the cache falls back to a direct Revit lookup, whose result
 * is returned but not cached. Write operations only raise assertions and change nothing.
 */
using ASRepository;
using ASRepository.Criteria;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using System.Collections.Generic;
using System.Linq;
using ADB = Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.SteelConnectionsDB.Materials
{
    using ASDataObjects.AstorBase;
    using DocumentManager = Autodesk.AdvanceSteel.DocumentManagement;
    using StructuralAssetClass = Autodesk.Revit.DB.StructuralAssetClass;
    using Element = Autodesk.Revit.DB.Element;
    using Document = Autodesk.Revit.DB.Document;
    using SAssetElem = Autodesk.Revit.DB.PropertySetElement;
    using RvtMaterial = Autodesk.Revit.DB.Material;
    internal class MaterialRepositoryAdapter : IRepository<ASDataObjects.AstorBase.Material>
    {
        #region Repository Members
        /// <summary>
        /// Reading the context raises an assertion and yields null, so this adapter gives callers
        /// no repository context.
        /// </summary>
        public IRepositoryContext Context
        {
            get
            {
                SCAssert.Assert(false, "who wants this?");
                return null;
            }
        }
        /// <summary>
        /// Add, AddRange, Remove, RemoveRange and SaveChanges only raise an assertion and leave the
        /// cache and the Revit document untouched.
        /// </summary>
        public void Add(Material entity)
        {
            SCAssert.Assert(false, "we should not add materials through here");
        }

        public void AddRange(IEnumerable<Material> entity)
        {
            SCAssert.Assert(false, "we should not add materials through here");
        }

        public void Dispose()
        {
            // nothing will be disposed
        }

        public void Remove(Material entity)
        {
            SCAssert.Assert(false, "we should not remove materials through here");
        }

        public void RemoveRange(IEnumerable<Material> entities)
        {
            SCAssert.Assert(false, "we should not remove materials through here");
        }

        public void SaveChanges()
        {
            SCAssert.Assert(false, "there should be nothing to save about this repository ever");
        }

        public Material Select(ISingleSelectCriteria<Material> criteria)
        {
            Material ret = null;
            // Only a single-select by a string property is handled, and that property must be
            // "Key". Any other criteria type only asserts and returns null.
            if (criteria as SingleSelByPropValue<Material, string> is SingleSelByPropValue<Material, string> ssbpv)
            {
                SCAssert.Assert("Key" == ssbpv.PropName as string, $"what are we looking after?");
                if (ssbpv.Value is string strVal)
                {
                    // The cache is filled first so a known key is answered without querying Revit
                    // again.
                    LoadAllRevitMaterialsFromCurrentProject();
                    if (_materials.ContainsKey(strVal))
                    {
                        ret = _materials[strVal];
                    }
                    // A key not found in the cache is resolved directly against the Revit
                    // document, and that result is not added to the cache.
                    if (null == ret)
                    {
                        ret = FillASMaterialData(strVal);
                    }
                }
                else SCAssert.Assert(false, $"what are we looking after?");
            }
            else SCAssert.Assert(false, $"complex criteria handling is not impelmented here yet - but is it realy required?");
            return ret;
        }

        private Material FillASMaterialData(string matKey)
        {
            Material ret = null;
            // The document wrapper is disposed when the lookup ends. With no current document, or
            // no attached Revit document, the result stays null.
            using (ADB.Document doc = DocumentManager.DocumentManager.GetCurrentDocument())
            {
                if (null != doc)
                {
                    Database cadDb = doc.CurrentCADDatabase;
                    SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(cadDb);
                    if (null != attDoc && null != attDoc.RvtDoc)
                    {
                        ElementId revElemId = SteelElementProperties.GetRevitMaterialId(attDoc.RvtDoc, matKey);
                        Element rvtMaterialElem = attDoc.RvtDoc.GetElement(revElemId);
                        if (null == rvtMaterialElem)
                        {
                            // When the key maps to no Revit element, the default beam material is
                            // used instead. Its converted Material carries its own key, not
                            // matKey, so asking for an unknown key can return a material with a
                            // different key.
                            rvtMaterialElem = attDoc.RvtDoc.GetElement(attDoc.DefProvider.GetDefaultMaterialId(GeomObjectType.Beam));
                        }
                        SCAssert.Assert(rvtMaterialElem != null, "Coresponding Revit material to AS one could not be found!");
                        // Returns null if neither lookup found an element or if the element is not
                        // a Revit material.
                        if (rvtMaterialElem is not null && rvtMaterialElem is RvtMaterial rvtMat)
                        {
                            ret = GetASMaterial(attDoc.RvtDoc, rvtMat);
                        }
                    }
                    else SCAssert.Assert(false, "we are not attached to the cad current database? who asks about material then?");
                }
            }
            return ret;
        }

        private List<Material> LoadAllRevitMaterialsFromCurrentProject()
        {
            // this will remember materials per project for faster interaction
            if (_materials.Count > 0)
            {
                // Once anything is cached, the Revit document is never re-read by this instance.
                // An empty first load is retried on the next call.
                return _materials.Values.ToList();
            }
            List<Material> ret = new List<Material>();
            using (ADB.Document doc = DocumentManager.DocumentManager.GetCurrentDocument())
            {
                if (null != doc)
                {
                    Database cadDb = doc.CurrentCADDatabase;
                    SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(cadDb);
                    if (null != attDoc && null != attDoc.RvtDoc)
                    {
                        // Ids that do not resolve to a Revit material, and materials without a
                        // structural asset, are skipped.
                        var matCollection = attDoc.DefProvider.GetAllRevitMaterialIds();
                        foreach (var matElemId in matCollection)
                        {
                            RvtMaterial revitMat = attDoc.RvtDoc.GetElement(matElemId) as RvtMaterial;
                            if (null != revitMat)
                            {
                                var mat = GetASMaterial(attDoc.RvtDoc, revitMat);
                                if (null != mat)
                                {
                                    // When two materials share a key, the first one found is kept
                                    // and later ones are skipped.
                                    if (!_materials.ContainsKey(mat.Key))
                                    {
                                        _materials.Add(mat.Key, mat);
                                        ret.Add(mat);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        private ASDataObjects.AstorBase.Material GetASMaterial(Document doc, RvtMaterial material)
        {
            // Materials with no structural asset cannot give strengths or density, so they are
            // dropped by returning null.
            if (null == doc || null == material || ElementId.InvalidElementId == material.StructuralAssetId)
            {
                return null;
            }
            SAssetElem assetElem = doc.GetElement(material.StructuralAssetId) as SAssetElem;
            if (null == assetElem)
            {
                return null;
            }
            StructuralAsset revAsset = assetElem.GetStructuralAsset();
            if (null == revAsset)
            {
                return null;
            }
            ASDataObjects.AstorBase.Material ret = new ASDataObjects.AstorBase.Material();
            // Only a Metal asset class maps to STEEL; every other class, such as wood or concrete,
            // maps to CONCRETE.
            ret.Group = StructuralAssetClass.Metal == revAsset.StructuralAssetClass ? (int)ASDataObjects.AstorBase.Material.GroupTypes.STEEL : (int)ASDataObjects.AstorBase.Material.GroupTypes.CONCRETE;
            // get external key/extention material 
            string matId = SteelElementProperties.GetExternalMaterial(doc, material.Id);
            // The external material key is preferred. Without one, the Revit element id is written
            // as text, so an id of 12345 gives the key "12345".
            if (string.IsNullOrEmpty(matId))
            {
                ret.Key = $"{material.Id}";
            }
            else
            {
                ret.Key = matId;
            }
            ret.RunName = material.Name;
            // Strengths and Young's modulus are converted from Revit internal units to N/mm², and
            // only the X component of the modulus is taken.
            ret.Fu = UnitUtils.ConvertFromInternalUnits(revAsset.MinimumTensileStrength, UnitTypeId.NewtonsPerSquareMillimeter);
            ret.Fy = UnitUtils.ConvertFromInternalUnits(revAsset.MinimumYieldStress, UnitTypeId.NewtonsPerSquareMillimeter);
            ret.E = UnitUtils.ConvertFromInternalUnits(revAsset.YoungModulus.X, UnitTypeId.NewtonsPerSquareMillimeter);
            // Density is converted to kg/m³, and the factor 1e-9 turns it into kg/mm³; for
            // example, 7850 kg/m³ gives 7.85e-6.
            ret.weight = UnitUtils.ConvertFromInternalUnits(revAsset.Density, UnitTypeId.KilogramsPerCubicMeter)*1e-9;
            ret.HatchPattern = string.Empty; // there is not some Hatch so far.
            return ret;
        }

        public IQueryable<Material> Select(ICriteria<Material> criteria)
        {
            List<Material> ret = new List<Material>();
            // A key query returns at most one material, using the same cache-then-Revit lookup as
            // the single Select.
            if (criteria is SelByPropValue<Material, string>)
            {
                var sbpv = criteria as SelByPropValue<Material, string>;
                SCAssert.Assert("Key" == sbpv.PropName, $"what are we looking after?");
                var key = sbpv.Value;
                Material material = null;
                LoadAllRevitMaterialsFromCurrentProject();
                if (_materials.ContainsKey(key))
                {
                    material = _materials[key];
                }
                if (null == material)
                {
                    material = FillASMaterialData(key);
                }
                if (null != material)
                {
                    ret.Add(material);
                }
            }
            else if (criteria is SelByPropValue<Material, int>)
            {
                // A group query only scans the cache, so materials reachable only through the
                // direct key lookup never appear here.
                var sbpv = criteria as SelByPropValue<Material, int>;
                SCAssert.Assert("Group" == sbpv.PropName, $"what are we looking after?");
                var group = sbpv.Value;

                LoadAllRevitMaterialsFromCurrentProject();

                foreach (var material in _materials.Values) 
                {
                    if (material.Group == group )
                    {
                        ret.Add(material);
                    }
                }               
            }
            else if (criteria as SelectAll<Material> is SelectAll<Material>)
            {
                /// this is needed for all materials selection from RevitSteelConnections to add them all into
                /// update parameters table.
                LoadAllRevitMaterialsFromCurrentProject();
                // The result is a new list built from the cached values, not the cache itself.
                ret = _materials.Values.ToList();
            }
            // Criteria of any other type give an empty result.
            return ret.AsQueryable();
        }

        #endregion
        /// <summary>
        /// Cached materials are keyed by Material.Key using the default string comparer, so key
        /// matching is case-sensitive.
        /// </summary>
        private Dictionary<string, Material> _materials = new Dictionary<string, Material>();
    }
}
