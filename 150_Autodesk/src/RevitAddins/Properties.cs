/*
 * Holds compile-time constants for version and company strings; Version and AssemblyVersion are
 * built from the separate number parts.
 */
namespace RevitAddins
{
  internal class Properties
  {
    public const string Major = "2027";
    public const string Minor = "0";
    public const string Patch = "0";
    public const string Compilation = "5400";
    public const string Version = Major + "." + Minor + "." + Patch + "." + Compilation;
    /// <summary>
    /// AssemblyVersion keeps the major, minor and patch parts, but uses 0 in place of the
    /// compilation number.
    /// </summary>
    public const string AssemblyVersion = Major + "." + Minor + "." + Patch + ".0";
    public const string Company = "Autodesk, Inc.";
    public const string Copyright = "Copyright © 2026 Autodesk, Inc. All rights reserved.";
    public const string Trademark = "Autodesk, Inc.";
  }
}
