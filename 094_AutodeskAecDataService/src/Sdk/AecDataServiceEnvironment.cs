/*
 * Names three service environments as enum values.
 */
using System = global::System;

namespace Autodesk.AecDataService.Sdk
{
    public enum AecDataServiceEnvironment
    {
        /// <summary>
        /// Production is first, so it equals 0 and is the default value.
        /// </summary>
        Production,
        Staging,
        QA
    }
}
