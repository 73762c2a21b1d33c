/*
 * Checks a file by hashing it with SHA-256 into a lowercase hex string and comparing that,
 * ignoring case, with one fixed expected digest; a missing file fails the check.
 */
using System.IO;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.Revit.WebUI
{
   class SwIntegrityChecker
   {
      // hash of ServiceWorker.js in 2026 product
      private const string SwHashCode = "fdaad9d0bda5f1da9533e5f4ee1a6d6fdcf0d8a6d1d0cad7591ecd39338e9f74";

      public static string CalculateFileHash(string filePath)
      {
         using (SHA256 sha256 = SHA256.Create())
         {
            using (FileStream stream = File.OpenRead(filePath))
            {
               byte[] hashBytes = sha256.ComputeHash(stream);
               StringBuilder sb = new StringBuilder();
               for (int i = 0; i < hashBytes.Length; i++)
               {
                  // Each byte becomes two hex digits, so the 32-byte digest gives a 64-character
                  // string.
                  sb.Append(hashBytes[i].ToString("x2")); // Convert to hex string
               }
               return sb.ToString();
            }
         }
      }

      public static bool VerifyFileIntegrity(string filePath)
      {
         // Returning early here keeps File.OpenRead from throwing on a missing file.
         if (!File.Exists(filePath))
            return false;

         string calculatedHash = CalculateFileHash(filePath);
         return String.Equals(SwHashCode, calculatedHash, StringComparison.OrdinalIgnoreCase);
      }
   }
}
