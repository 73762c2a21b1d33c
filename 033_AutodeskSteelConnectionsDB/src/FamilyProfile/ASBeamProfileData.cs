/*
 * Reads a steel or concrete beam once, when this object is constructed, and copies its data into a
 * BeamData object: profile type and section names, material, placement (start coordinate-system
 * normal, reference axis, end points and offsets), column role, and end extensions. GetObjectData
 * then returns that same object through the family profile provider interface. The values
 * therefore reflect the beam as it was when this provider was created.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.SteelConnections.ASDynamicProfiles;
using AdS = Autodesk.AdvanceSteel;
using System;
using ASCADlink = Autodesk.AdvanceSteel.CADLink.Database;
using ASDataObjects.Steel;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
    class ASBeamProfileData : IFamilyProfileDataProvider
    {
        private BeamData _data;
        public ASBeamProfileData(AdS.Modelling.Beam beam)
        {
            _data = new BeamData();
            // Only the Z axis of the start coordinate system is kept, and it becomes the profile
            // normal; the origin, X and Y are read but not stored.
            beam.PhysCSStart.GetCoordSystem(out Point3d ptOrg, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
            AdS.Profiles.ProfileType pt = beam.GetProfType();
            pt.GetSectionClass(out string sectionClass, out string sectionNumber);
            _data.ProfTypeInternalName = pt.InternalName;
            _data.ProfType = pt;
            _data.IsMirrored = beam.IsCrossSectionMirrored;
            _data.Normal = vecZ;
            _data.RefAxis = (int)beam.RefAxis;
            _data.StartPoint = beam.GetPointAtStart();
            _data.EndPoint = beam.GetPointAtEnd();
            // The X component of the beam's offsets becomes the Y offset, and its Y component
            // becomes the Z offset.
            _data.OffsetOnY = beam.Offsets.x;
            _data.OffsetOnZ = beam.Offsets.y;
            // The role text must contain "Column", and the match is case-sensitive, so a role of
            // "Column" gives true and "column" gives false.
            _data.IsColumn = (beam as AdS.ConstructionTypes.ConstructionElement).Role.Contains("Column");
            _data.SectionClass = sectionNumber;
            _data.SectionSize = pt.RunName;
            // The section number and run name are joined into one name around a fixed marker
            // string.
            _data.FullSectionName = sectionNumber + "#@§@#" + pt.RunName;
            _data.Material = (beam as AdS.ConstructionTypes.AtomicElement).Material;
            _data.StartProvisionedExtension = beam.GetProvisionedExtension(true);
            _data.EndProvisionedExtension = beam.GetProvisionedExtension(false);
            // Concrete beams take their cut-backs from the length offset at each end, and every
            // other beam type uses the user-set extensions instead.
            if (beam is ConcreteBeam cBeam)
            {
                cBeam.GetLengthOffset(out double startShortening, out double endShortening);
                _data.StartCutBack = startShortening;
                _data.EndCutBack = endShortening;
            }
            else
            {
                // the prolongation takes also the steel beams in account
                _data.StartCutBack = beam.GetUserSetExtension(true);
                _data.EndCutBack = beam.GetUserSetExtension(false);
            }
        }

        /// <summary>
        /// Returns the data filled in by the constructor; nothing is read from the beam again.
        /// </summary>
        public ObjectData GetObjectData()
        {
            return _data;
        }
    }
}
