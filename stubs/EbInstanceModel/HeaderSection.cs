// Stands in for the STEP toolkit's header section: the three header records of the file written or read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace EbInstanceModel
{
    public static class HeaderSection
    {
        public static FILE_DESCRIPTION FileDescription = new FILE_DESCRIPTION();
        public static FILE_NAME FileName = new FILE_NAME();
        public static FILE_SCHEMA FileSchema = new FILE_SCHEMA();

        public static IEnumerable<HeaderInstance> HeaderInstances
        {
            get { return new HeaderInstance[] { FileDescription, FileName, FileSchema }; }
        }

        /// <summary>
        /// Sets the header: description and "conformance;implementation" level, file name, organization, author,
        /// originating system, authorization and schema; the time stamp is now and the preprocessor is this toolkit.
        /// </summary>
        public static void SetHeader(string description, int conformanceLevel, int implementationLevel, string name, string organization,
            string author, string originatingSystem, string authorization, string schema)
        {
            FileDescription = new FILE_DESCRIPTION();
            FileDescription.DESCRIPTION.Add(description);
            FileDescription.IMPLEMENTATION_LEVEL = conformanceLevel.ToString(CultureInfo.InvariantCulture) + ";" + implementationLevel.ToString(CultureInfo.InvariantCulture);
            FileName = new FILE_NAME();
            FileName.NAME = name;
            FileName.TIME_STAMP = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            FileName.AUTHOR.Add(author);
            FileName.ORGANIZATION.Add(organization);
            FileName.PREPROCESSOR_VERSION = "EbInstanceModel";
            FileName.ORIGINATING_SYSTEM = originatingSystem;
            FileName.AUTHORIZATION = authorization;
            FileSchema = new FILE_SCHEMA();
            FileSchema.SCHEMA_IDENTIFIERS.Add(schema);
        }

        internal static void Write(StreamWriter p21File)
        {
            p21File.WriteLine("HEADER;");
            foreach (HeaderInstance header in HeaderInstances)
            {
                header.WriteToP21(p21File);
                p21File.WriteLine();
            }
            p21File.WriteLine("ENDSEC;");
        }

        internal static void Reset()
        {
            FileDescription = new FILE_DESCRIPTION();
            FileName = new FILE_NAME();
            FileSchema = new FILE_SCHEMA();
        }
    }
}
