using System;
using System.Collections.Generic;

namespace Autodesk.AspNetCore.Exceptions
{
    /// <summary>
    /// Represents a RestApiException using the Forge specifiec response format.
    /// </summary>
    public class ForgeApiException : RestApiException
    {
        /// <summary>
        /// Title goes into Reason and detail into Message, which is what Title and Detail read
        /// back.
        /// </summary>
        public ForgeApiException(string title, string detail, int statusCode)
            : this(title, detail, statusCode, null)
        {
        }

        public ForgeApiException(string title, string detail, int statusCode, Exception innerException)
             : base(title, statusCode, innerException, detail)
        {
            // Starts empty; callers add entries after construction.
            Errors = new List<ForgeApiValidationError>();
        }

        /// <summary>
        /// The base error message.
        /// </summary>
        public string Title => Reason;

        /// <summary>
        /// More detailed information regarding what was validated.
        /// </summary>
        public string Detail => Message;

        /// <summary>
        /// Error type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// A collection of validation errors.
        /// </summary>
        public ICollection<ForgeApiValidationError> Errors { get; }
    }

    /// <summary>
    /// One entry of ForgeApiException.Errors.
    /// </summary>
    public class ForgeApiValidationError
    {
        /// <summary>
        /// The validation error category.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The name of the parameter that failed validation.
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// The validation error message.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Longer description of the failed validation - can potentially contain other context and information not sent in the Title.
        /// </summary>
        public string Detail { get; set; }
    }
}
