/*
 * Bit-flag helpers for a uint model lock option. Value 1 is tested as read, 2 as write, and 128
 * marks a lock as non-exclusive; any other non-zero value counts as exclusive. Two methods convert
 * between a mask and the concatenated names of ModelLockOption's public static fields, found by
 * reflection.
 */
using System;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Locks;
using System.Reflection;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Utils
{
    public class ModelLockOptionUtils
    {
        //-----------------------public interfaces-----------//
        public static bool IsModelLockForWrite(uint lockOption)
        {
            return (lockOption & 2u) == 2u;
        }
        public static bool IsModelLockForRead(uint lockOption)
        {
            return (lockOption & 1u) == 1u;
        }
        public static bool IsModelLockForReadOrWrite(uint lockOption)
        {
            // Bit 128 is ignored here, so 129 gives true and 128 gives false.
            return (lockOption & 1u) != 0 || (lockOption & 2u) != 0;
        }

        public static bool IsModelLockExclusive(uint lockOption)
        {
            // Zero counts as neither exclusive nor non-exclusive. For example, 2 is exclusive and
            // 130 is non-exclusive.
            return lockOption != 0 && (lockOption & 128u) == 0;
        }

        public static bool IsModelLockNonExclusive(uint lockOption)
        {
            return (lockOption & 128u) != 0;
        }

        public static uint ConvertModelLockOptionToExclusive(uint lockOption)
        {
            if (IsModelLockNonExclusive(lockOption))
            {
                // The XOR only clears the bit, because the check above proves it is set, so 130
                // becomes 2.
                lockOption ^= 128u;
            }

            return lockOption;
        }

        public static uint ConvertModelLockOptionToNonExclusive(uint lockOption)
        {
            if (IsModelLockExclusive(lockOption))
            {
                // Zero stays zero, since it is not exclusive, while 2 becomes 130.
                lockOption ^= 128u;
            }

            return lockOption;
        }

        public static bool AreModelLockOptionsEqual(uint leftLockOption, uint rightLockOption)
        {
            return leftLockOption == rightLockOption;
        }

        public static bool IsModelLockOptionIncluded(uint subLockOptions, uint superLockOptions)
        {
            // Flipping bit 128 on both sides means an exclusive sub is included only in an
            // exclusive super. For example, sub 2 and super 130 give 130 & 2 = 2, which is not
            // 130, so the result is false. Sub 130 and super 2 give 2 & 130 = 2, so the result is
            // true.
            uint leftClone = subLockOptions ^ 128u;
            uint rightClone = superLockOptions ^ 128u;

            return ((leftClone & rightClone) == leftClone);
        }
        public static string LockOptionToString(uint lockOption)
        {
            string stringToReturn = null;
            Type m = typeof(ModelLockOption);
            FieldInfo[] props = m.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var field in props)
            {
                // GetValue on a static field ignores the object passed.
                int value = (int)field.GetValue(m);
                // Zero-valued fields are skipped, since every mask contains them.
                if (value != 0)
                {
                    if ((lockOption & value) == value)
                    {
                        // Names are appended with no separator, and the result stays null when no
                        // field matches.
                        stringToReturn += field.Name;
                    }
                }
            }
            return stringToReturn;
        }
        public static uint StringToLockOption(string lockOptionString)
        {
            uint value = 0;
            Type m = typeof(ModelLockOption);
            FieldInfo[] props = m.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var field in props)
            {
                // Each field whose name appears anywhere in the string adds its bits, and a null
                // string throws here.
                if (lockOptionString.Contains(field.Name))
                {
                    value |= (uint)((int)field.GetValue(m));
                }
            }
            return value;
        }
        //------------------------------------------------------------------------------------------//
    }
}
