/*
 * Declares small integer code sets for the library with explicit values; ASMessageBoxResults is
 * stored as a short and starts at 1.
 */
using ASRepository;
using System.Windows.Forms;
using ASBaseLibrary;

namespace ASBaseLibrary
{
    public enum ePersistency
    {
        kDontSave = 0,
        kSaveWithJoint = 1
    }

    public enum eTemplateMatching
    {
        kNotMatched = 0,
        kPrimaryMatch = 1,
        kSecondaryMatch = 2,
        kTertiaryMatch = 3
    }

    public enum ASMessageBoxResults : short
    {
        Button1 = 1,
        Button2 = 2,
        Button3 = 3
    }
}
