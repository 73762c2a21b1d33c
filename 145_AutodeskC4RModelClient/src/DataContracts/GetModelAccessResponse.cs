/*
 * Response pairing a Guid with an access verdict.
 */
using Autodesk.Http;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetModelAccessResponse : RestResponse
    {
        public enum AccessType
        {
            /// <summary>
            /// Numbering starts at 1, so Unauthorized is 2 and Unknown is 3, and an unset value of
            /// 0 matches no member.
            /// </summary>
            Authorized = 1,
            Unauthorized,
            Unknown
        }

        public Guid Id { get; set; }

        public AccessType Access { get; set; }
    }
}
