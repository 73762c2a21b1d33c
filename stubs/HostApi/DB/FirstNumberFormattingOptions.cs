// Stand-in for the CAD host's data-model API: FirstNumberFormattingOptions, how the first number of a sequence is padded.
namespace Autodesk.Revit.DB
{
    public enum FirstNumberFormattingOptions
    {
        StartFirstNumberWithZero,
        NoZeroIfMultipleNumbers,
        NoFormattingDifferentFromLowestNumOfDigits
    }
}
