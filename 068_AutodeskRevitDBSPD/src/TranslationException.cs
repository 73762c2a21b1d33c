using System;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// A failure while translating part of the model into the scene.
    /// </summary>
    public class TranslationException : Exception
    {
        public TranslationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
