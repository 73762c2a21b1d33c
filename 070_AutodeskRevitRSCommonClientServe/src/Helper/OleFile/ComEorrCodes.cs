/*
 * Storage error codes backed by uint, because each code has the high bit set and exceeds
 * int.MaxValue. Comparing one with a signed int HRESULT therefore needs a cast.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.Helper.OleFile {
    public enum ComEorrCodes : uint {
        STG_E_ACCESSDENIED         = 0x80030005u,
        STG_E_FILEALREADYEXISTS    = 0x80030050u,
        STG_E_INSUFFICIENTMEMORY   = 0x80030008u,
        STG_E_INVALIDFLAG          = 0x800300FFu,
        STG_E_INVALIDNAME          = 0x800300FCu,
        STG_E_INVALIDPOINTER       = 0x80030009u,
        STG_E_LOCKVIOLATION        = 0x80030021u,
        STG_E_SHAREVIOLATION       = 0x80030020u,
        STG_E_TOOMANYOPENFILES     = 0x80030004u,
        STG_E_INVALIDFUNCTION      = 0x80030001u,
        STG_E_INVALIDPARAMETER     = 0x80030057u,
        STG_E_REVERTED             = 0x80030102u,
        STG_E_FILENOTFOUND         = 0x80030002u
    }
}
