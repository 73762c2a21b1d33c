/*
 * Marker exception with no data; FatalErrorClassifier treats it as fatal.
 */
using System;

namespace Autodesk.ExtendedProperties.Server
{
    internal sealed class FatalErrorException : Exception
    {

    }
}
