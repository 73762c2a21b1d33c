using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.Modeler;

using Autodesk.Revit.DB;

using IGeometryObject = Autodesk.Revit.DB.IGeometryObject;

using DBG = Autodesk.Revit.DB.GeometryObject;

namespace Autodesk.SteelConnectionsDB.Utils
{
    // ensure dispose is called for a member's list of 'IList<GeometryObject>'
    // this will also undestand the level of geometry detail in 'GraphicsGenerationDataHistory'
    // and do three 'IList<GeometryObject>' at a time
    //
    internal class GeomDisposeHelper : IDisposable
    {
        /// <summary>
        /// Dispose() disposes every object in each list once. A null list is skipped, but a null
        /// entry inside a list would throw.
        /// </summary>
        public IList<DBG> fineGrep;
        public IList<DBG> mediumGrep;
        public IList<DBG> coarseGrep;
        /// <summary>
        /// These two are only released, never disposed here.
        /// </summary>
        public Transform trf;

        public GraphicsGenerationDataHistory graphicalData;

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            // After the first call, later calls do nothing, so no object is disposed twice through
            // this helper.
            if (!disposedValue)
            {
                // Geometry is disposed only on an explicit Dispose(). From the finalizer the
                // referenced objects may already be finalized, so they are just released.
                if (disposing)
                {
                    if (fineGrep != null)   // This code is weird but it likely makes things easier to understand in the future
                        foreach (DBG dbg in fineGrep)
                            dbg.Dispose();

                    if (mediumGrep != null) // This code is weird but it likely makes things easier to understand in the future
                        foreach (DBG dbg in mediumGrep)
                            dbg.Dispose();

                    if (coarseGrep != null) // This code is weird but it likely makes things easier to understand in the future
                        foreach (DBG dbg in coarseGrep)
                            dbg.Dispose();
                }

                // References are cleared on both paths, so the helper keeps nothing alive
                // afterwards.
                fineGrep = null;
                mediumGrep = null;
                coarseGrep = null;
                trf = null;
                graphicalData = null;

                disposedValue = true;
            }
        }

        ~GeomDisposeHelper()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Keeps the finalizer from running after an explicit dispose.
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    // like 'GeomDisposeHelper' but only for managed ASM bodies that come from 'GetRepresenationBody'
    // this will also undestand the level of geometry detail in 'GraphicsGenerationData'
    // and do two 'ModelerBody[]' at a time
    //
    internal class GeomDisposeHelper2 : IDisposable
    {
        /// <summary>
        /// Same rules as GeomDisposeHelper: an explicit Dispose() frees every body once, and the
        /// finalizer only drops the references.
        /// </summary>
        public Autodesk.AdvanceSteel.Modeler.ModelerBody[] fineReprBodies;
        public Autodesk.AdvanceSteel.Modeler.ModelerBody[] mediumReprBodies;

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (fineReprBodies != null) // This code is weird but it likely makes things easier to understand in the future
                        foreach (var body in fineReprBodies)
                            body.Dispose();

                    if (mediumReprBodies != null) // This code is weird but it likely makes things easier to understand in the future
                        foreach (var body in mediumReprBodies)
                            body.Dispose();
                }

                fineReprBodies = null;
                mediumReprBodies = null;

                disposedValue = true;
            }
        }

        ~GeomDisposeHelper2()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
