namespace Autodesk.Revit.API.Wrappers.Helpers;

/// <summary>
///     A static helper class to convert enumerations.
/// </summary>
public static class EnumConverter
{
    /// <summary>
    ///     Convert an enumeration to another.
    /// </summary>
    /// <param name="input">The input enumeration value.</param>
    /// <typeparam name="TSrc">The source enumeration type.</typeparam>
    /// <typeparam name="TRet">The destination enumeration type.</typeparam>
    /// <returns>A converted enumeration.</returns>
    public static TRet Convert<TSrc, TRet>(TSrc input)
        where TSrc : Enum
        where TRet : Enum
    {
        // Matches by member name, not numeric value, so the two enums may number their members
        // differently.
        string? enumValueName = Enum.GetName(typeof(TSrc), input);
        if (enumValueName == null)
        {
            // Raised for any value without a named member, such as a combination of flags.
            throw new ArgumentException($"The value {input} is not a valid value of the enumeration {typeof(TSrc)}.");
        }

        // Enum.Parse is case sensitive here and throws ArgumentException when TRet has no member
        // of that name.
        TRet output = (TRet)Enum.Parse(typeof(TRet), enumValueName);
        return output;
    }
}
