/*
 * Carries an integer error code and an optional detail string as an exception, and builds its
 * Message once, during construction, from two static tables that map each code to a symbolic name
 * and a readable description. The ErrorName and ErrorDescription properties repeat the same tables
 * in their own switch expressions, so those values are recomputed on every read. The two pairs
 * must hold the same entries, or the properties will disagree with what Message shows. Every table
 * ends in a discard arm, so a code with no entry maps to UNKNOWN and "unknown error" instead of
 * failing.
 */
using System;

namespace ObveLix;

/// <summary>
/// Exception class for ObveLix errors.
/// </summary>
public class EObveLixException : Exception
{
    /// <summary>
    /// Kept exactly as passed, including negative values or codes with no table entry. Both the
    /// name lookup and the description lookup are keyed on this value.
    /// </summary>
    private readonly int _errorCode;
    /// <summary>
    /// Holds the caller's detail unchanged. It is an empty string by default, and it is null if a
    /// caller passes null explicitly, because the constructor does no normalising.
    /// </summary>
    private readonly string _errorMessage;

    /// <summary>
    /// Initializes a new instance of the EObveLixException class with an error code and optional error message.
    /// </summary>
    public EObveLixException(int errorCode, string errorMessage = "")
        : base(FormatMessage(errorCode, errorMessage))
    {
        // These assignments run only after the base constructor has received the formatted text.
        // Message is therefore built from the constructor arguments and not from these readonly
        // fields.
        _errorCode = errorCode;
        // ErrorMessage exposes only this raw detail. It does not include the name, code and
        // description that FormatMessage wraps around it in Message.
        _errorMessage = errorMessage;
    }

    /// <summary>
    /// Gets the error code associated with this exception.
    /// </summary>
    public int ErrorCode => _errorCode;

    /// <summary>
    /// Gets the error message associated with this exception.
    /// </summary>
    public string ErrorMessage => _errorMessage;

    /// <summary>
    /// Gets the error name corresponding to the error code.
    /// </summary>
    public string ErrorName
    {
        // Evaluated on every read instead of being cached. The switch has no side effects, so
        // repeated reads of one exception always return the same string.
        get
        {
            // Arms are matched by value, not by position, so 112 placed between 106 and 107
            // changes nothing. A code with no arm, such as 102 or -1, falls through to the discard
            // and yields UNKNOWN.
            return _errorCode switch
            {
                0 => "SUCCESS",
                1 => "NOTIMPLEMENTED",
                2 => "INVALIDPARAM",
                3 => "INVALIDCAST",
                4 => "BUFFERTOOSMALL",
                5 => "GENERICEXCEPTION",
                6 => "COULDNOTLOADLIBRARY",
                7 => "COULDNOTFINDLIBRARYEXPORT",
                8 => "INCOMPATIBLEBINARYVERSION",
                100 => "CRS_NOT_FOUND",
                101 => "CRS_INVALID_IDENTIFIER",
                103 => "CRS_PROPERTY_FAILURE",
                104 => "CRS_MODIFICATION_FAILURE",
                105 => "CRS_INVALID_PARAMETER",
                106 => "CRS_TRANSFORM_POINT_FAILURE",
                112 => "CRS_PROJECTION_FAILURE",
                107 => "MISSING_DATA",
                108 => "INVALID_COORDINATE",
                109 => "INVALID_GEOLOCATION",
                110 => "GEOLOCATION_CALC_TRANS_MATRIX",
                111 => "GEOLOCATION_CREATION_FAILURE",
                113 => "GEOLOCATION_UNSUPPORTED_SCHEMA",
                114 => "LOAD_TRANSFORMER_BY_DATUMS",
                1000 => "INVALID_PARAMETER_BASE",
                1001 => "INVALID_PARAMETER_GENERAL",
                1002 => "INVALID_PARAMETER_EMPTY_NAME",
                1003 => "INVALID_PARAMETER_EXTENT_RADIUS",
                1004 => "INVALID_PARAMETER_ROTATION",
                1005 => "INVALID_PARAMETER_BOUNDING_BOX",
                1007 => "INVALID_PARAMETER_NULL_POINTER",
                1008 => "INVALID_PARAMETER_POINT_ARRAY",
                1009 => "INVALID_PARAMETER_TRANSFORMATION_TYPE",
                1010 => "INVALID_PARAMETER_CRS_IDENTIFIER",
                1011 => "INVALID_PARAMETER_UNIT_CODE",
                1012 => "INVALID_PARAMETER_JSON_PARSE",
                1013 => "INVALID_PARAMETER_CIRCULAR_REFERENCE",
                1014 => "INVALID_PARAMETER_EMPTY_CRS_IDENTIFIER",
                1015 => "INVALID_PARAMETER_REFERENCE_POINT",
                1016 => "INVALID_PARAMETER_CENTER_POINT",
                1017 => "INVALID_PARAMETER_REFERENCE_POINT_OUT_OF_EXTENT",
                1018 => "INVALID_PARAMETER_NOT_PROJECTED_CRS",
                1019 => "INVALID_PARAMETER_GEOLOCATION_CIRCULAR_REFERENCE",
                1020 => "INVALID_PARAMETER_REFERENCE",
                1021 => "INVALID_PARAMETER_REFERENCED_GEO_NOT_FOUND",
                1022 => "INVALID_PARAMETER_EMPTY_ID",
                1023 => "INVALID_PARAMETER_DATUM_IDENTIFIER",
                1024 => "INVALID_PARAMETER_EXTENT_LENGTH_WIDTH",
                2000 => "INVALID_GEOLOCATION_BASE",
                2001 => "INVALID_GEOLOCATION_GENERAL",
                2002 => "INVALID_GEOLOCATION_CRS_GENERATION_FAILED",
                2003 => "INVALID_GEOLOCATION_CRS_UPDATE_FAILED",
                2004 => "INVALID_GEOLOCATION_MISSING_REQUIRED_FIELDS",
                2005 => "INVALID_GEOLOCATION_CREATION_FAILED",
                _ => "UNKNOWN"
            };
        }
    }

    /// <summary>
    /// Gets the human-readable description of the error.
    /// </summary>
    public string ErrorDescription
    {
        // Like ErrorName, this is recomputed on each get from the stored code and gives the
        // lowercase phrase that also appears after the colon in Message.
        get
        {
            // For code 1004 this returns the text about the -360 to 360 degree range. Nothing in
            // this class checks an angle, though: the text only describes a code that arrives
            // already decided by the caller.
            return _errorCode switch
            {
                0 => "success",
                1 => "functionality not implemented",
                2 => "an invalid parameter was passed",
                3 => "a type cast failed",
                4 => "a provided buffer is too small",
                5 => "a generic exception occurred",
                6 => "the library could not be loaded",
                7 => "a required exported symbol could not be found in the library",
                8 => "the version of the binary interface does not match the bindings interface",
                100 => "coordinate reference system not found",
                101 => "invalid CRS identifier format",
                103 => "failed to retrieve CRS property",
                104 => "failed to modify CRS",
                105 => "invalid projection parameter",
                106 => "failed to transform point",
                112 => "projection or unprojection operation failed",
                107 => "required data is missing or null",
                108 => "coordinate validation failed",
                109 => "geolocation validation failed",
                110 => "failed to calculate geolocation transformation matrix",
                111 => "failed to create geolocation",
                113 => "unsupported schema version",
                114 => "failed to load transformer between datums",
                1000 => "invalid parameter - base exception category",
                1001 => "invalid parameter - general error",
                1002 => "parameter name or string cannot be empty",
                1003 => "extent radius must be greater than 0",
                1004 => "rotation angle must be in range -360 to 360 degrees",
                1005 => "bounding box is invalid",
                1007 => "parameter cannot be null",
                1008 => "point array is invalid or mismatched",
                1009 => "transformation type is invalid",
                1010 => "CRS identifier format is invalid",
                1011 => "unit code is invalid or unsupported",
                1012 => "JSON parsing failed",
                1013 => "circular reference detected",
                1014 => "CRS identifier cannot be empty",
                1015 => "reference point is invalid or projection failed",
                1016 => "center point is invalid or projection failed",
                1017 => "geographic reference point is outside the extent circle",
                1018 => "CRS is not a projected CRS but one is required",
                1019 => "circular reference detected in geolocation chain",
                1020 => "reference is missing or invalid",
                1021 => "referenced geolocation not found",
                1022 => "id parameter cannot be empty",
                1023 => "datum identifier is invalid or cannot be resolved",
                1024 => "extent length and width must be greater than 0",
                2000 => "invalid geolocation - base exception category",
                2001 => "invalid geolocation - general validation failed",
                2002 => "geolocation CRS definition generation failed",
                2003 => "geolocation CRS update failed",
                2004 => "geolocation missing required fields",
                2005 => "geolocation creation failed",
                _ => "unknown error"
            };
        }
    }

    /// <summary>
    /// Declared static because it is called inside the constructor initializer, before the instance
    /// exists, where C# permits no instance members. For that reason it reads the private static
    /// tables rather than the ErrorName and ErrorDescription properties.
    /// </summary>
    private static string FormatMessage(int errorCode, string errorMessage)
    {
        // Name and description are looked up from the same code, so an unmapped code pairs
        // "UNKNOWN" with "unknown error". For example, 9999 with detail "x" gives
        // "EObveLixException UNKNOWN (9999): unknown error - x".
        var errorName = GetErrorName(errorCode);
        // Lookups happen even for code 0, which the constructor does not reject. An exception
        // built with 0 therefore reads "EObveLixException SUCCESS (0): success".
        var description = GetErrorDescription(errorCode);

        // A null or empty detail drops the " - detail" suffix. For example, code 1003 with "r=0"
        // gives "EObveLixException INVALID_PARAMETER_EXTENT_RADIUS (1003): extent radius
        // must be greater than 0 - r=0".
        if (!string.IsNullOrEmpty(errorMessage))
            return $"EObveLixException {errorName} ({errorCode}): {description} - {errorMessage}";
        // Reached for both a null and an empty detail, since IsNullOrEmpty treats them alike. For
        // example, code 4 with the default detail gives "EObveLixException BUFFERTOOSMALL (4): a
        // provided buffer is too small".
        return $"EObveLixException {errorName} ({errorCode}): {description}";
    }

    /// <summary>
    /// Private twin of the ErrorName getter, read only by FormatMessage within this class. An entry
    /// added to one table but not the other makes Message and ErrorName report different names for
    /// that code.
    /// </summary>
    private static string GetErrorName(int errorCode)
    {
        // The switch expression ends with a discard arm, so it never throws
        // SwitchExpressionException for any int that reaches it.
        return errorCode switch
        {
            0 => "SUCCESS",
            1 => "NOTIMPLEMENTED",
            2 => "INVALIDPARAM",
            3 => "INVALIDCAST",
            4 => "BUFFERTOOSMALL",
            5 => "GENERICEXCEPTION",
            6 => "COULDNOTLOADLIBRARY",
            7 => "COULDNOTFINDLIBRARYEXPORT",
            8 => "INCOMPATIBLEBINARYVERSION",
            100 => "CRS_NOT_FOUND",
            101 => "CRS_INVALID_IDENTIFIER",
            103 => "CRS_PROPERTY_FAILURE",
            104 => "CRS_MODIFICATION_FAILURE",
            105 => "CRS_INVALID_PARAMETER",
            106 => "CRS_TRANSFORM_POINT_FAILURE",
            112 => "CRS_PROJECTION_FAILURE",
            107 => "MISSING_DATA",
            108 => "INVALID_COORDINATE",
            109 => "INVALID_GEOLOCATION",
            110 => "GEOLOCATION_CALC_TRANS_MATRIX",
            111 => "GEOLOCATION_CREATION_FAILURE",
            113 => "GEOLOCATION_UNSUPPORTED_SCHEMA",
            114 => "LOAD_TRANSFORMER_BY_DATUMS",
            1000 => "INVALID_PARAMETER_BASE",
            1001 => "INVALID_PARAMETER_GENERAL",
            1002 => "INVALID_PARAMETER_EMPTY_NAME",
            1003 => "INVALID_PARAMETER_EXTENT_RADIUS",
            1004 => "INVALID_PARAMETER_ROTATION",
            1005 => "INVALID_PARAMETER_BOUNDING_BOX",
            1007 => "INVALID_PARAMETER_NULL_POINTER",
            1008 => "INVALID_PARAMETER_POINT_ARRAY",
            1009 => "INVALID_PARAMETER_TRANSFORMATION_TYPE",
            1010 => "INVALID_PARAMETER_CRS_IDENTIFIER",
            1011 => "INVALID_PARAMETER_UNIT_CODE",
            1012 => "INVALID_PARAMETER_JSON_PARSE",
            1013 => "INVALID_PARAMETER_CIRCULAR_REFERENCE",
            1014 => "INVALID_PARAMETER_EMPTY_CRS_IDENTIFIER",
            1015 => "INVALID_PARAMETER_REFERENCE_POINT",
            1016 => "INVALID_PARAMETER_CENTER_POINT",
            1017 => "INVALID_PARAMETER_REFERENCE_POINT_OUT_OF_EXTENT",
            1018 => "INVALID_PARAMETER_NOT_PROJECTED_CRS",
            1019 => "INVALID_PARAMETER_GEOLOCATION_CIRCULAR_REFERENCE",
            1020 => "INVALID_PARAMETER_REFERENCE",
            1021 => "INVALID_PARAMETER_REFERENCED_GEO_NOT_FOUND",
            1022 => "INVALID_PARAMETER_EMPTY_ID",
            1023 => "INVALID_PARAMETER_DATUM_IDENTIFIER",
            1024 => "INVALID_PARAMETER_EXTENT_LENGTH_WIDTH",
            2000 => "INVALID_GEOLOCATION_BASE",
            2001 => "INVALID_GEOLOCATION_GENERAL",
            2002 => "INVALID_GEOLOCATION_CRS_GENERATION_FAILED",
            2003 => "INVALID_GEOLOCATION_CRS_UPDATE_FAILED",
            2004 => "INVALID_GEOLOCATION_MISSING_REQUIRED_FIELDS",
            2005 => "INVALID_GEOLOCATION_CREATION_FAILED",
            _ => "UNKNOWN"
        };
    }

    /// <summary>
    /// Private twin of the ErrorDescription getter, read only by FormatMessage. The same rule
    /// applies: its arms must stay in step with the property's arms for the message and the
    /// property to agree.
    /// </summary>
    private static string GetErrorDescription(int errorCode)
    {
        // Each entry is a fixed lowercase phrase, so FormatMessage can place it after the colon
        // and before the optional " - detail" suffix. Codes without an arm, including negative
        // ones, get "unknown error".
        return errorCode switch
        {
            0 => "success",
            1 => "functionality not implemented",
            2 => "an invalid parameter was passed",
            3 => "a type cast failed",
            4 => "a provided buffer is too small",
            5 => "a generic exception occurred",
            6 => "the library could not be loaded",
            7 => "a required exported symbol could not be found in the library",
            8 => "the version of the binary interface does not match the bindings interface",
            100 => "coordinate reference system not found",
            101 => "invalid CRS identifier format",
            103 => "failed to retrieve CRS property",
            104 => "failed to modify CRS",
            105 => "invalid projection parameter",
            106 => "failed to transform point",
            112 => "projection or unprojection operation failed",
            107 => "required data is missing or null",
            108 => "coordinate validation failed",
            109 => "geolocation validation failed",
            110 => "failed to calculate geolocation transformation matrix",
            111 => "failed to create geolocation",
            113 => "unsupported schema version",
            114 => "failed to load transformer between datums",
            1000 => "invalid parameter - base exception category",
            1001 => "invalid parameter - general error",
            1002 => "parameter name or string cannot be empty",
            1003 => "extent radius must be greater than 0",
            1004 => "rotation angle must be in range -360 to 360 degrees",
            1005 => "bounding box is invalid",
            1007 => "parameter cannot be null",
            1008 => "point array is invalid or mismatched",
            1009 => "transformation type is invalid",
            1010 => "CRS identifier format is invalid",
            1011 => "unit code is invalid or unsupported",
            1012 => "JSON parsing failed",
            1013 => "circular reference detected",
            1014 => "CRS identifier cannot be empty",
            1015 => "reference point is invalid or projection failed",
            1016 => "center point is invalid or projection failed",
            1017 => "geographic reference point is outside the extent circle",
            1018 => "CRS is not a projected CRS but one is required",
            1019 => "circular reference detected in geolocation chain",
            1020 => "reference is missing or invalid",
            1021 => "referenced geolocation not found",
            1022 => "id parameter cannot be empty",
            1023 => "datum identifier is invalid or cannot be resolved",
            1024 => "extent length and width must be greater than 0",
            2000 => "invalid geolocation - base exception category",
            2001 => "invalid geolocation - general validation failed",
            2002 => "geolocation CRS definition generation failed",
            2003 => "geolocation CRS update failed",
            2004 => "geolocation missing required fields",
            2005 => "geolocation creation failed",
            _ => "unknown error"
        };
    }
}
