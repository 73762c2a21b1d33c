/*
 * Turns a Matrix into a Revit Transform by reading its coordinate system and copying the X, Y and
 * Z axis vectors into BasisX, BasisY and BasisZ and the origin point into Origin, one component at
 * a time. A null matrix, or a Revit API failure while the transform is built, is reported as a
 * MatrixCreatorException with the Revit exception as inner cause.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// IMatrixCreator interface.
    /// </summary>
    internal class MatrixCreator : IMatrixCreator
    {
        public MatrixCreator(IRevitObjectFactory revitObjectFactory)
        {
            _revitObjectFactory = revitObjectFactory;
        }
        public Autodesk.Revit.DB.Transform Create(Matrix matrix)
        {
            if (matrix == null)
            {
                throw new MatrixCreatorException("MatrixCreator.Create: input is not a valid Matrix");
            }
            try
            {

                Point origin;
                Vector xVector;
                Vector yVector;
                Vector zVector;
                matrix.GetCoordinateSystem(out origin, out xVector, out yVector, out zVector);
                Autodesk.Revit.DB.Transform transform = _revitObjectFactory.NewTransform();
                transform.BasisX = _revitObjectFactory.NewXYZ(xVector.X, xVector.Y, xVector.Z);
                transform.BasisY = _revitObjectFactory.NewXYZ(yVector.X, yVector.Y, yVector.Z);
                transform.BasisZ = _revitObjectFactory.NewXYZ(zVector.X, zVector.Y, zVector.Z);
                transform.Origin = _revitObjectFactory.NewXYZ(origin.X, origin.Y, origin.Z);
                return transform;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException aex)
            {
                throw new MatrixCreatorException("MatrixCreator.Create Revit API failed", aex);
            }
        }
        #region Private member variables
        /// <summary>
        /// Set once in the constructor and used for the new Transform and for each XYZ that fills
        /// it.
        /// </summary>
        IRevitObjectFactory _revitObjectFactory = null;
        #endregion
    }
}
