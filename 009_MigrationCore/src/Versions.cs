/*
 * Plain data holder for one product version: its display name and enum value, the registry subkey
 * used to check installation, and the subkey and value name that give its data path.
 */
using System;

namespace MigrationCore
{
    public class Versions
    {
        public string Name
        {
            get;
            set;
        }

        public string ValidationRegistryItem
        {
            get;
            set;
        }

        public string PathsRegistryItem
        {
            get;
            set;
        }

        public string PathsRegistryKey
        {
            get;
            set;
        }

        public VersionsEnum Version
        {
            get;
            set;
        }
    }
}
