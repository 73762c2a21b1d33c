/*
 * Supplies external Revit elements to the Advance Steel modeler through two resolvers: one serves
 * a frozen snapshot of element data captured right after import, the other looks up the live Revit
 * element when asked. The frozen path wraps each snapshot entry in ExternalElementFrozenImpl,
 * which tags its stored modelers with the element GUID and hands out copies per body context.
 * ExternalElementHistoryHelper attaches steel geometry generation history to a modeler's solid,
 * with a different history id for medium and fine contexts.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnections.ASRvtModeler;
using static Autodesk.SteelConnectionsDB.ChangesFromRvt;
using Point3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using Vector3d = Autodesk.AdvanceSteel.Geometry.Vector3d;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// External element resolver that has the data to represent the external elements frozen
   /// The data is captured immediately after import
   /// </summary>
   class ExternalElementResolverFrozen : IExternalElementResolver
   {
        /// <summary>
        /// Keeps the given dictionary as the snapshot; later lookups go through it.
        /// </summary>
        public ExternalElementResolverFrozen( Dictionary<Guid, ChangesFromRvt.RvtElementData> rvtElemData )
        {
            _data = rvtElemData;
        }

        #region IExternalElementResolver Members
        /// <summary>
        /// The database argument is unused here; each hit builds a new frozen wrapper, and an
        /// unknown GUID gives null.
        /// </summary>
        public IExternalElement getElement(Guid uid, Database currentDb)
        {
            RvtElementData resData = null;
            if (_data.TryGetValue(uid, out resData))
                return new ExternalElementFrozenImpl(uid, resData);
            return null;
        }
        #endregion

        private Dictionary<Guid, ChangesFromRvt.RvtElementData> _data;
    }

   /// <summary>
   /// Helper for relating the global revit modeler with the body context
   /// </summary>
   class ExternalElementHistoryHelper
   {
      /// <summary>
      /// The medium script context uses history id -200 and every other context uses -300; a null
      /// modeler attaches nothing.
      /// </summary>
      static public void ConnectHistory( RevitModeler modeler, BodyContext.eBodyContext bodyCtx )
      {
         if (null != modeler)
         {
            int historyId = bodyCtx == BodyContext.eBodyContext.kMediumScript ? -200 : -300;
            Autodesk.Revit.DB.Steel.SteelModelManager inst = Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance();
            inst.AttachSteelGeometryGenerationHistoryToGeometry(modeler.Solid, historyId);
         }
      }
   }

   /// <summary>
   /// Serves material, coordinate system and modelers from one snapshot entry.
   /// </summary>
   class ExternalElementFrozenImpl : IExternalElement
   {
      Guid _uid;
      RvtElementData _data;

      /// <summary>
      /// Each construction sets the GUID tag on the snapshot's medium and fine modelers, which are
      /// shared objects and not copies made here.
      /// </summary>
      public ExternalElementFrozenImpl(Guid uid, RvtElementData data)
      {
         _uid = uid;
         _data = data;
         // tag into modeler
         RevitModeler medium = _data.modelerMedium as RevitModeler;
         if (null != medium)
            medium.SetTag(_uid);
         RevitModeler fine = _data.modelerFine as RevitModeler;
         if (null != fine)
            fine.SetTag(_uid);
      }


      #region IExternalElement Members
      public string Material
      {
         get
         {
            return _data.Material;
         }
      }
      public Autodesk.AdvanceSteel.Geometry.Matrix3d CS
      {
         get
         {
            return _data.CS;
         }
      }
      /// <summary>
      /// Returns a modeler only for the Revit modeler type; the matrix is set to identity first, so
      /// the out value is defined even on the null returns.
      /// </summary>
      public IModeler GetModeler(int modelerType,
                              BodyContext.eBodyContext bodyCtx,
                              out Autodesk.AdvanceSteel.Geometry.Matrix3d matStart2WCS)
      {
         matStart2WCS = Autodesk.AdvanceSteel.Geometry.Matrix3d.kIdentity;

         if ( null == _data ||
             (modelerType != RevitModeler.ModelerType))
            return null;

         // The medium script context selects the medium modeler and matrix; every other context
         // selects the fine pair.
         IModeler modelerInst = bodyCtx == BodyContext.eBodyContext.kMediumScript ? _data.modelerMedium : _data.modelerFine;
         matStart2WCS = bodyCtx == BodyContext.eBodyContext.kMediumScript ? _data.matStart2WCSMedium : _data.matStart2WCSFine;
         // The result of Copy() is returned instead of the stored modeler, and history is attached
         // only when that result has a solid.
         modelerInst = null != modelerInst ? modelerInst.Copy() : null;
         // place element in history when it's needed
         RevitModeler rm = modelerInst as RevitModeler;
         if (null != rm && rm.Solid != null)
         {
            ExternalElementHistoryHelper.ConnectHistory(rm, bodyCtx);
         }
         return modelerInst;
      }
      #endregion
   }

	/// <summary>
	/// External element resolver that has the flexibility to retrieve the data at query time based on the uid
	/// </summary>
	class ExternalElementResolverImpl : IExternalElementResolver
   {
        #region IExternalElementResolver Members

        /// <summary>
        /// Resolves at query time: the database's attachments give the Revit link, which maps the
        /// GUID to a handle, then to a Revit element id and element; any missing step returns null.
        /// </summary>
        public IExternalElement getElement(Guid uid, Database currentDb)
        {
            SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(currentDb);

            if (null == attachments)
                return null;

            RvtExtLink extLink = attachments.RevitLink;

            if (null != extLink)
            {
                string handle = extLink.GetExtHandle(uid);

                ElementId elemId = extLink.GetRevitId(handle);

                if (null != elemId && elemId != ElementId.InvalidElementId)
                {
                    Element e = attachments.RvtDoc.GetElement(elemId);

                    ExternalConElemenImpl impl = new ExternalConElemenImpl(uid, e, attachments.RvtDoc);
                    return impl;

                }
            }

            return null;
        }
        #endregion
    }
}
