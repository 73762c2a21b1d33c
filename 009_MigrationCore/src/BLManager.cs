/*
 * Carries a user's data from an older installed version into the current one. Support drawing
 * files are copied folder by folder. Profile, compound, defaults, rules, gratings, bolt,
 * base-attribute and detailing tables are merged table by table into the current databases, and UI
 * customization is handed to FileManager. Each public Migrate method takes the source Versions
 * value and starts its result with a Title LogItem. Most back up the destination database through
 * FileManager.BackUpDatabase first and return at once if that throws, then pull tables over a
 * source connection and merge them through DatabaseHandler. The class keeps no fields, so callers
 * can run the migrations in any order and concatenate the returned LogItem lists; problems the
 * code detects are reported as items with Success false and ShouldLog true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

using ASRepository;

using static MigrationCore.Properties.Resource;

namespace MigrationCore
{
    /// <summary>
    /// Entry points for each migration area, plus private helpers shared by them. Every public
    /// method returns a fresh List&lt;LogItem&gt; and nothing is stored between calls, so the same
    /// source version can be migrated again by calling a method a second time.
    /// </summary>
    public static class BLManager
    {
        /// <summary>
        /// Copies a user-defined symbol folder named in the source version's settings database,
        /// when that folder is relative and differs from the standard "symbols" folder. It returns
        /// the copy log, or an empty list when nothing is to be copied. Every early exit returns an
        /// empty list, so these cases add no message to the caller's log.
        /// </summary>
        private static List<LogItem> HandleCustomSymbols(Versions version)
        {
            // Opens the settings database of the source version, not the current one, because the
            // path setting being read is the one the user had configured in the old installation.
            var connection = DatabaseHandler.GetSourceConnection(VersionManager.GetDBPath(DBEnum.AstorSettings, version), true, false);

            // Default_STR holds string settings as Key/Value rows. If the source database has no
            // such table, LoadTable gives null and the method quietly returns an empty list.
            var table = DatabaseHandler.LoadTable(connection, "Default_STR");
            if (table == null)
                return new List<LogItem>();

            // Starts empty. If no row carries the key, the value stays empty and the tests below
            // run on the empty string.
            var symbolPath = "";
            // Linear scan for the first row whose Key is exactly C40_SymbolPath. The comparison is
            // ordinal and case-sensitive, and the loop stops at the first match, so later
            // duplicates are ignored.
            foreach (DataRow row in table.Rows)
            {
                if (row["Key"].ToString() == "C40_SymbolPath")
                {
                    symbolPath = row["Value"].ToString();
                    break;
                }
            }
            // An absolute path such as C:\Data\Syms is left alone: nothing is copied and nothing
            // is logged, because the folder is not placed under the installation's Shared\Support
            // tree.
            if(Path.IsPathRooted(symbolPath))
                return new List<LogItem>();
            // The ToLower comparison makes the check case-insensitive, so "Symbols", "SYMBOLS" and
            // "symbols" all return an empty list here.
            if (symbolPath.ToLower() == "symbols")
                return new List<LogItem>();
            else
            {
                // Builds matching source and destination folders under each version's base path.
                // For a setting of MySyms, files are read from <source base>\Shared\Support\MySyms
                // and written to <current base>\Shared\Support\MySyms. An empty setting makes both
                // paths end at Shared\Support itself.
                var sourceCustomSymbols = Path.Combine(VersionManager.GetBasePath(version), @"Shared\Support\", symbolPath);
                var destinationCustomSymbols = Path.Combine(VersionManager.GetBasePath(VersionManager.CurrentVersion), @"Shared\Support\", symbolPath);
                // The destination folder is created before the copy. Directory.CreateDirectory
                // also creates any missing parent folders, so a nested relative path like
                // Custom\Steel works.
                if (!Directory.Exists(destinationCustomSymbols))
                    Directory.CreateDirectory(destinationCustomSymbols);
                // Only files matching *.dwg are copied. The list CopyEntireFolder returns is
                // passed straight back to MoveSupportFiles.
                return FileManager.CopyEntireFolder(sourceCustomSymbols, destinationCustomSymbols, "*.dwg");
            }       
        }

        /// <summary>
        /// Copies each category of support files from the source installation to the current one,
        /// in a fixed order. Each category gets a Subtitle item followed by the copy results, so
        /// the log reads as a grouped report.
        /// </summary>
        public static List<LogItem> MoveSupportFiles(Versions sourceVersion)
        {
            // The list opens with the section title and the subtitle for the first category. All
            // header items carry Success true, so only the copy results can flag problems.
            var ret = new List<LogItem>()
            {
                new LogItem()
                {
                    // Bare names such as BoMTemplates, Prototypes, Symbols and Template resolve to
                    // resource strings through the using static import of Properties.Resource.
                    // SupportFiles is written out in full.
                    MessageType = LogItemType.Title,
                    Message = MigrationCore.Properties.Resource.SupportFiles,
                    Success = true,
                },
                new LogItem()
                {
                    MessageType = LogItemType.Subtitle,
                    Message = BoMTemplates,
                    Success = true,
                },
            };

            // GetFilePath with a version gives the source folder. The overload without one is used
            // for the destination side, the same pairing repeated for every category below.
            string sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.BoM);
            string destinationPath = VersionManager.GetFilePath(SupportFileType.BoM);
            // Each category copies only its own file pattern, and its results are appended under
            // the subtitle added just before.
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.dwg"));

            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Subtitle,
                Message = Prototypes,
                Success = true,
            });

            sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.Prototypes);
            destinationPath = VersionManager.GetFilePath(SupportFileType.Prototypes);
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.dwg"));

            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Subtitle,
                Message = Symbols,
                Success = true,
            });

            sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.Symbols);
            destinationPath = VersionManager.GetFilePath(SupportFileType.Symbols);
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.dwg"));

            // The custom symbol folder is handled right after the standard Symbols copy, so any
            // items it returns appear under the Symbols subtitle. An absolute, missing or standard
            // path adds nothing.
            ret.AddRange(HandleCustomSymbols(sourceVersion));

            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Subtitle,
                Message = Template,
                Success = true,
            });

            sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.Template);
            destinationPath = VersionManager.GetFilePath(SupportFileType.Template);
            // Templates use the *.dwt pattern rather than *.dwg, so drawing files in the template
            // folder are not copied.
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.dwt"));

            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Subtitle,
                Message = TransformationFiles,
                Success = true,
            });

            sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.TransformationFiles);
            destinationPath = VersionManager.GetFilePath(SupportFileType.TransformationFiles);
            // Transformation files are matched by *.xslt.
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.xslt"));

            // This subtitle is a string literal instead of a resource entry, so it shows the same
            // text in every UI language.
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Subtitle,
                Message = "Connection Template",
                Success = true,
            });

            sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.ConnectionTemplate);
            destinationPath = VersionManager.GetFilePath(SupportFileType.ConnectionTemplate);
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.dwg"));

            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Subtitle,
                Message = StandardPart,
                Success = true,
            });

            sourcePath = VersionManager.GetFilePath(sourceVersion, SupportFileType.StandardPart);
            destinationPath = VersionManager.GetFilePath(SupportFileType.StandardPart);
            ret.AddRange(FileManager.CopyEntireFolder(sourcePath, destinationPath, "*.dwg"));

            return ret;
        }

        /// <summary>
        /// Merges the profile tables listed in ProfileMasterTable, then the master table itself,
        /// then a series of fixed profile lookup tables, all from the source profiles database into
        /// the current one.
        /// </summary>
        public static List<LogItem> MigrateProfiles(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.Profiles,
                Success = true,
            });

            // Only the destination database is backed up. The source path is resolved here for the
            // connections opened below.
            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorProfiles, sourceVersion);
            try
            {
                // If the backup throws, the method returns the title plus one failure item and
                // touches no table, so a failed backup leaves the profiles database unchanged.
                FileManager.BackUpDatabase(DBEnum.AstorProfiles);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError1, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            // The profiles database is opened with both flags true. The settings, rules, gratings
            // and bolts databases below use true and false instead.
            var sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            DbConnection destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);

            // ProfileMasterTable lists one row per profile table, and its TableName column holds
            // that table's name.
            var profileMasterTable = DatabaseHandler.LoadTable(sourceConnection, "ProfileMasterTable");
            // Clone copies the schema but no rows. Rows are imported into this copy only for
            // tables that made it through the checks below, so the master table written back lists
            // only tables that exist in the destination.
            var finalProfileMasterTable = profileMasterTable.Clone();
            foreach (DataRow profileMasterTableRow in profileMasterTable.Rows)
            {
                var profileTableName = profileMasterTableRow["TableName"].ToString();
                // A new source connection is requested before every load, and a new destination
                // connection before every create or merge. The whole class follows this pattern,
                // and new steps should too.
                sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
                var profileTable = DatabaseHandler.LoadTable(sourceConnection, profileTableName);
                // A master row that points at a missing source table is logged and skipped, and
                // that row is not carried into the final master table.
                if (profileTable == null)
                {
                    ret.Add(new LogItem()
                    {
                        MessageType = LogItemType.Message,
                        Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound, profileTableName),
                        Success = false,
                        ShouldLog = true
                    });
                    continue;
                }

                // A profile table missing from the current database is created from the source
                // table's schema. If creation throws, the error is logged and the table and its
                // master row are skipped.
                if (!DatabaseHandler.DoesTableExist(eDatabase.Profiles, profileTableName))
                {
                    try
                    {
                         destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
                         DatabaseHandler.CreateTable(profileTable, destinationConnection, eDatabase.Profiles);
                    }
                    catch (Exception e)
                    {
                        ret.Add(new LogItem()
                        {
                            MessageType = LogItemType.Message,
                            Message = string.Format(MigrationCore.Properties.Resource.dbErrorCreateNewTable, profileTableName, e.Message),
                            Success = false,
                            ShouldLog = true
                        });
                        continue;
                    }
                }

                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
                // The merge is called with shouldUpdate false. Its LogItem is recorded but not
                // inspected, so the master row on the next line is imported whatever the merge
                // reported.
                ret.Add(DatabaseHandler.MergeTable(destinationConnection, profileTableName, profileTable, false));
                finalProfileMasterTable.ImportRow(profileMasterTableRow);
            }
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            // The filtered master table is merged last, after all the tables it names, with
            // shouldUpdate false like the profile tables.
            ret.Add(DatabaseHandler.MergeTable(destinationConnection, "ProfileMasterTable", finalProfileMasterTable, false));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // From here on, each fixed table gets a fresh connection pair and goes through
            // HandleTableMigration. A table missing in the source yields one failure item and the
            // sequence continues.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "PointTypeDefinitions"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // Passing a string as the fourth argument selects the HandleTableMigration overload
            // with a fixLanguageColumn parameter. That overload merges with shouldUpdate false.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ProfileDynamic", "ClassDesc"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ProfileDynamicClassDesc", "ClassDesc"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ProfileDynamicSubtypes", "Description"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ProfileShapeRunName", "RunName"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ProfileSubtypes", "Description"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ProfileTypeClassDefinition"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "PointTypeDefinitions"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "SectionBehaviour"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "SectionBehaviourAssignment"));

            return ret;
        }

        /// <summary>
        /// Migrates compound profiles. It has the same shape as MigrateProfiles but works on
        /// CompoundMasterTable and its listed tables, and both methods work on the profiles
        /// database.
        /// </summary>
        public static List<LogItem> MigrateCompuond(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.CompuondProfiles,
                Success = true,
            });

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorProfiles, sourceVersion);
            try
            {
                // Same database backup as MigrateProfiles, with its own error text. Running both
                // migrations backs the profiles database up twice.
                FileManager.BackUpDatabase(DBEnum.AstorProfiles);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError2, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            var sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            var infoTable = DatabaseHandler.LoadTable(sourceConnection, "INFO");
            DbConnection destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);

            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            var compoundMasterTable = DatabaseHandler.LoadTable(sourceConnection, "CompoundMasterTable");
            // Schema-only copy that receives the master rows to write back.
            var finalCompoundMasterTable = compoundMasterTable.Clone();
            foreach (DataRow compoundMasterTableRow in compoundMasterTable.Rows)
            {

                // Unlike the profile and grating loops, the master row is imported before any
                // check. Every source master row therefore reaches the final master table, even
                // when its own table is missing or cannot be created.
                finalCompoundMasterTable.ImportRow(compoundMasterTableRow);
                var compoundTableName = compoundMasterTableRow["TableName"].ToString();
                sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
                var compoundTable = DatabaseHandler.LoadTable(sourceConnection, compoundTableName);
                // The existence check in the destination runs before the null check on the source
                // table. Creation is attempted from whatever LoadTable returned, and a failure
                // there skips to the next row.
                if (!DatabaseHandler.DoesTableExist(eDatabase.Profiles, compoundTableName))
                {
                    try
                    {
                        destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
                        DatabaseHandler.CreateTable(compoundTable, destinationConnection, eDatabase.Profiles);
                    }
                    catch (Exception e)
                    {
                        ret.Add(new LogItem()
                        {
                            MessageType = LogItemType.Message,
                            Message = string.Format(MigrationCore.Properties.Resource.dbErrorCreateNewTable, compoundTableName, e.Message),
                            Success = false,
                            ShouldLog = true
                        });
                        continue;
                    }
                }
                // A missing source table is logged here but does not end the iteration. The row
                // imported above stays in the final master table.
                if (compoundTable == null)
                {
                    ret.Add(new LogItem()
                    {
                        MessageType = LogItemType.Message,
                        Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound, compoundTableName),
                        Success = false,
                        ShouldLog = true
                    });
                }
                else
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
                    ret.Add(DatabaseHandler.MergeTable(destinationConnection, compoundTableName, compoundTable, false));
                }
            }

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            // The master table is merged after every listed table has been handled.
            ret.Add(DatabaseHandler.MergeTable(destinationConnection, "CompoundMasterTable", finalCompoundMasterTable, false));

            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            // Fixed compound tables follow, each merged with shouldUpdate false through
            // HandleTableMigration.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CompoundALUSections_ModelRoles"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CompoundALUSections_Variants"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CompoundTRDefaults"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CompoundTROperators"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CompoundTRRelations"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "COMPOUND_TAPERED_CONNECTIONS"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "COMPOUND_TAPERED_SEGMENTS"));

            return ret;
        }

        /// <summary>
        /// Merges default-value profiles from the source settings database into the current
        /// defaults database. It keeps a one-time snapshot of the current Default_INT, Default_DBL
        /// and Default_STR tables, brings each named profile's per-type tables over, then refreshes
        /// the base tables from the profile marked as default.
        /// </summary>
        public static List<LogItem> MigrateDefaults(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.Defaults,
                Success = true,
            });

            try
            {
                // The backup comes before any source access. If it throws, only the title and the
                // error are returned.
                FileManager.BackUpDatabase(DBEnum.AstorSettings);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError3, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorSettings, sourceVersion);
            // The source settings database is opened with flags true and false, the same
            // combination HandleCustomSymbols uses for this database.
            var sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            var destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);

            var defaultProfileTableSource = DatabaseHandler.LoadTable(sourceConnection, "Default_Profile");
            // The destination Default_Profile table is held in memory. The loop below edits and
            // extends its rows, and the whole table is written back only after the loop.
            var defaultProfileTableDestination = DatabaseHandler.LoadTable(destinationConnection, "Default_Profile");
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            // Despite their names, these three tables are loaded from the destination. They hold
            // the current version's base values and serve as schema and seed data for every table
            // created below.
            var defaultINTSource = DatabaseHandler.LoadTable(destinationConnection, "Default_INT");
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            var defaultDBLSource = DatabaseHandler.LoadTable(destinationConnection, "Default_DBL");
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            var defaultSTRSource = DatabaseHandler.LoadTable(destinationConnection, "Default_STR");
            // The _Original copies are created only if absent, so the first run snapshots the
            // current base tables. Later runs leave the existing snapshot untouched.
            if (!DatabaseHandler.DoesTableExist(eDatabase.Defaults, "Default_INT_Original"))
            {
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                DatabaseHandler.CreateTable(defaultINTSource, destinationConnection, eDatabase.Defaults, "Default_INT_Original");
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                // The snapshot is filled from the destination's own Default_INT rows with update
                // true. The same happens for DBL and STR below.
                ret.Add(DatabaseHandler.MergeTable(destinationConnection, "Default_INT_Original", defaultINTSource, true));
            }

            if (!DatabaseHandler.DoesTableExist(eDatabase.Defaults, "Default_DBL_Original"))
            {
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                DatabaseHandler.CreateTable(defaultDBLSource, destinationConnection, eDatabase.Defaults, "Default_DBL_Original");
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                ret.Add(DatabaseHandler.MergeTable(destinationConnection, "Default_DBL_Original", defaultDBLSource, true));
            }

            if (!DatabaseHandler.DoesTableExist(eDatabase.Defaults, "Default_STR_Original"))
            {
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                DatabaseHandler.CreateTable(defaultSTRSource, destinationConnection, eDatabase.Defaults, "Default_STR_Original");
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                ret.Add(DatabaseHandler.MergeTable(destinationConnection, "Default_STR_Original", defaultSTRSource, true));
            }

            // Receives the name of the source profile flagged as default. If several rows are
            // flagged, the last one in table order wins.
            var neededDefaultProfileTable = "";

            // Iterates the source profile list. Each row names a profile whose values live in
            // Default_INT_<name>, Default_STR_<name> and Default_DBL_<name>.
            foreach (DataRow defaultTableRow in defaultProfileTableSource.Rows)
            {
                var tableName = defaultTableRow["NameProfile"].ToString();
                // The DefaultProfile column must hold a boolean. A DBNull value makes this cast
                // throw, and the exception is not caught in this method.
                var isDefaultProfile = (bool)defaultTableRow["DefaultProfile"];
                if (isDefaultProfile)
                {
                    neededDefaultProfileTable = tableName;
                }
                bool exist = false;
                // Looks for a destination row with the same NameProfile, using exact string
                // equality. When found, only its DefaultProfile flag is brought in line with the
                // source.
                foreach (DataRow row in defaultProfileTableDestination.Rows)
                {
                    if (tableName == row["NameProfile"].ToString())
                    {
                        exist = true;
                        if (isDefaultProfile != (bool)row["DefaultProfile"])
                        {
                            row["DefaultProfile"] = isDefaultProfile;
                        }
                        break;
                    }
                }
                // A profile the destination does not know is appended as a new in-memory row. It
                // reaches the database with the merge after the loop.
                if (!exist)
                {
                    var newRow = defaultProfileTableDestination.NewRow();
                    newRow["NameProfile"] = tableName;
                    newRow["DefaultProfile"] = isDefaultProfile;
                    defaultProfileTableDestination.Rows.Add(newRow);
                }
                // For a profile called Metric this checks Default_INT_Metric. If absent, the table
                // is created with Default_INT's schema and seeded with the current base INT rows
                // before the source values are merged in.
                if (!DatabaseHandler.DoesTableExist(eDatabase.Defaults, string.Format("Default_INT_{0}", tableName)))
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    DatabaseHandler.CreateTable(defaultINTSource, destinationConnection, eDatabase.Defaults, string.Format("Default_INT_{0}", tableName));
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    // The seeding merge result is not added to the log. Only the source merge
                    // below reports.
                    DatabaseHandler.MergeTable(destinationConnection, string.Format("Default_INT_{0}", tableName), defaultINTSource, true);
                }
                // Reads the profile's INT table from the source settings database. If the source
                // has no such table, this type is silently skipped for that profile.
                var defaultINTTable = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(sourcePath, true, false), string.Format("Default_INT_{0}", tableName));
                if (defaultINTTable != null)
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    // MergeProfileTables merges the source profile values into the destination
                    // profile table. Its LogItem is recorded.
                    ret.Add(DatabaseHandler.MergeProfileTables(destinationConnection, string.Format("Default_INT_{0}", tableName), defaultINTTable));
                }

                // Same create-seed-merge sequence for the string table, using Default_STR as the
                // template.
                if (!DatabaseHandler.DoesTableExist(eDatabase.Defaults, string.Format("Default_STR_{0}", tableName)))
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    DatabaseHandler.CreateTable(defaultSTRSource, destinationConnection, eDatabase.Defaults, string.Format("Default_STR_{0}", tableName));
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    DatabaseHandler.MergeTable(destinationConnection, string.Format("Default_STR_{0}", tableName), defaultSTRSource, true);
                }
                var defaultSTRTable = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(sourcePath, true, false), string.Format("Default_STR_{0}", tableName));
                if (defaultSTRTable != null)
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    ret.Add(DatabaseHandler.MergeProfileTables(destinationConnection, string.Format("Default_STR_{0}", tableName), defaultSTRTable));
                }

                // Same sequence for the double table, using Default_DBL as the template.
                if (!DatabaseHandler.DoesTableExist(eDatabase.Defaults, string.Format("Default_DBL_{0}", tableName)))
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    DatabaseHandler.CreateTable(defaultDBLSource, destinationConnection, eDatabase.Defaults, string.Format("Default_DBL_{0}", tableName));
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    DatabaseHandler.MergeTable(destinationConnection, string.Format("Default_DBL_{0}", tableName), defaultDBLSource, true);
                }
                var defaultDBLTable = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(sourcePath, true, false), string.Format("Default_DBL_{0}", tableName));
                if (defaultDBLTable != null)
                {
                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
                    ret.Add(DatabaseHandler.MergeProfileTables(destinationConnection, string.Format("Default_DBL_{0}", tableName), defaultDBLTable));
                }
            }

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            // Writes the edited profile list back with update true, so the changed DefaultProfile
            // flags replace the stored ones.
            ret.Add(DatabaseHandler.MergeTable(destinationConnection, "Default_Profile", defaultProfileTableDestination, true));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            // Loads the destination table of the default profile. It is read after the loop's
            // merges, so it already holds the migrated values. For a default profile named Metric
            // this is Default_INT_Metric.
            var neededDefaultTable = DatabaseHandler.LoadTable(destinationConnection, string.Format("Default_INT_{0}", neededDefaultProfileTable));
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            // The default profile's values are merged into the base Default_INT table. The results
            // of this and the DBL and STR merges below are not added to the log.
            DatabaseHandler.MergeProfileTables(destinationConnection, "Default_INT", neededDefaultTable);

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);

            var defaultDBLTableToMerge = DatabaseHandler.LoadTable(destinationConnection, string.Format("Default_DBL_{0}", neededDefaultProfileTable));
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            DatabaseHandler.MergeProfileTables(destinationConnection, "Default_DBL", defaultDBLTableToMerge);
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            var defaultSTRTableToMerge = DatabaseHandler.LoadTable(destinationConnection, string.Format("Default_STR_{0}", neededDefaultProfileTable));
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Defaults);
            DatabaseHandler.MergeProfileTables(destinationConnection, "Default_STR", defaultSTRTableToMerge);

            return ret;
        }

        /// <summary>
        /// Replaces the current add-in database file with the source version's file, after
        /// DatabaseHandler.MigrateDatabase has processed it. No backup is made here, and the copy's
        /// own LogItem is the only result besides the title.
        /// </summary>
        public static List<LogItem> MigrateAstorAddIn(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>()
            {
                new LogItem()
                {
                    MessageType = LogItemType.Title,
                    Message = MigrationCore.Properties.Resource.AstorAddIn,
                    Success = true,
                }
            };

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorCurrentAddIn, sourceVersion);
            var destinationPath = VersionManager.GetDBPath(DBEnum.AstorCurrentAddIn);
            // sourcePath is overwritten with the path MigrateDatabase returns, and the copy and
            // the log-file name below use that returned path.
            sourcePath = DatabaseHandler.MigrateDatabase(sourcePath);
            // The destination database is detached only when IsStartedFromAS reports true.
            // Otherwise the file is copied over without a detach.
            if (VersionManager.IsStartedFromAS())
            {
                DatabaseHandler.DetachDatabase(destinationPath);
            }
            // Copies the file into the destination database's directory. GenerateBackFolderName
            // supplies the backup folder name passed to CopyFile.
            ret.Add(FileManager.CopyFile(sourcePath, Path.GetDirectoryName(destinationPath), FileManager.GenerateBackFolderName(), false, true));
            // The log file name comes from the migrated source file. For a migrated file named
            // AddIn.<ext>, the file deleted from the destination directory is AddIn_log followed
            // by the extension from GetLogExtension.
            var fileName = Path.GetFileNameWithoutExtension(sourcePath) + "_log." + DatabaseHandler.GetLogExtension();
            FileManager.DeleteFile(Path.Combine(Path.GetDirectoryName(destinationPath), fileName));

            return ret;
        }

        /// <summary>
        /// Merges joint library tables from the source rules database. HRLDefinition lists the
        /// library tables, and only those that already exist in the current rules database are
        /// merged.
        /// </summary>
        public static List<LogItem> MigrateJoint(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.Joint,
                Success = true,
            });

            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorRules);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError4, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorRules, sourceVersion);
            var sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            var destinationConnection = DatabaseHandler.GetConnection(eDatabase.Rules);
            // HRLDefinition is the index of library tables. Without it there is nothing to
            // iterate, so the method logs the error and returns.
            var table = DatabaseHandler.LoadTable(sourceConnection, "HRLDefinition");
            if (table == null)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound, "HRLDefinition"),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }
            foreach (DataRow tableRow in table.Rows)
            {
                // The LibraryTable column gives the name of each rules table to migrate.
                var tableName = tableRow["LibraryTable"].ToString();
                // Tables absent from the destination are skipped without any log entry. Unlike the
                // profile and grating loops, nothing is created here.
                if (DatabaseHandler.DoesTableExist(eDatabase.Rules, tableName))
                {
                    // A listed table that exists in the destination but not in the source is
                    // logged as not found, and the loop moves on.
                    var tableData = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(sourcePath, true, false), tableName);
                    if (tableData == null)
                    {
                        ret.Add(new LogItem()
                        {
                            MessageType = LogItemType.Message,
                            Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound, tableName),
                            Success = false,
                            ShouldLog = true
                        });
                    }
                    else
                    {
                        destinationConnection = DatabaseHandler.GetConnection(eDatabase.Rules);
                        // Existing rows are merged with shouldUpdate false.
                        ret.Add(DatabaseHandler.MergeTable(destinationConnection, tableName, tableData, false));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Migrates the single JointsGUIAllowedSections table from the source rules database, using
        /// a merge routine dedicated to that table.
        /// </summary>
        public static List<LogItem> MigrateJointsGUI(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.JointsGUI,
                Success = true,
            });

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorRules, sourceVersion);
            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorRules);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError4, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            var sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            DbConnection destinationConnection = DatabaseHandler.GetConnection(eDatabase.Rules);
            // Opened with the same flags as MigrateJoint, against the same rules database that
            // method backs up.
            var table = DatabaseHandler.LoadTable(sourceConnection, "JointsGUIAllowedSections");

            if (table == null)
            {
                // The error text is the unformatted dbErrorTableNotFound1 resource, so it does not
                // name the table.
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = MigrationCore.Properties.Resource.dbErrorTableNotFound1,
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            // MergeGUIAllowedSectionTables is used instead of the generic MergeTable. Its single
            // LogItem is the only result besides the title.
            ret.Add(DatabaseHandler.MergeGUIAllowedSectionTables(destinationConnection, "JointsGUIAllowedSections", table));

            return ret;
        }

        /// <summary>
        /// Migrates grating data. GratingStandardMaster and GratingVariableMaster each list tables
        /// that are created if needed and merged before the filtered master is written. Seven fixed
        /// lookup tables follow.
        /// </summary>
        public static List<LogItem> MigrateGratings(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.Gratings,
                Success = true,
            });

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorGratings, sourceVersion);
            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorGratings);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError5, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            DbConnection sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            DbConnection destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            // The standard master table is required. The code clones it with no null check, unlike
            // the variable master below.
            var gratingStandardMasterTabe = DatabaseHandler.LoadTable(sourceConnection, "GratingStandardMaster");
            var finalGratingStandardMasterTabe = gratingStandardMasterTabe.Clone();

            // Same per-row flow as MigrateProfiles: a missing source table or a failed create
            // skips both the table and its master row.
            foreach (DataRow gratingStandardMasterTabeRow in gratingStandardMasterTabe.Rows)
            {
                var gratingStandardTableName = gratingStandardMasterTabeRow["TableName"].ToString();
                sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
                var gratingStandardTable = DatabaseHandler.LoadTable(sourceConnection, gratingStandardTableName);
                if (gratingStandardTable == null)
                {
                    ret.Add(new LogItem()
                    {
                        MessageType = LogItemType.Message,
                        Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound, gratingStandardTableName),
                        Success = false,
                        ShouldLog = true
                    });
                    continue;
                }

                if (!DatabaseHandler.DoesTableExist(eDatabase.Gratings, gratingStandardTableName))
                {
                    try
                    {
                        destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
                        DatabaseHandler.CreateTable(gratingStandardTable, destinationConnection, eDatabase.Gratings);
                    }
                    catch (Exception e)
                    {
                        ret.Add(new LogItem()
                        {
                            MessageType = LogItemType.Message,
                            Message = string.Format(MigrationCore.Properties.Resource.dbErrorCreateNewTable, gratingStandardTableName, e.Message),
                            Success = false,
                            ShouldLog = true
                        });
                        continue;
                    }
                }

                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
                ret.Add(DatabaseHandler.MergeTable(destinationConnection, gratingStandardTableName, gratingStandardTable, false));
                // Only rows whose table was merged reach the final standard master.
                finalGratingStandardMasterTabe.ImportRow(gratingStandardMasterTabeRow);
            }
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            // The filtered standard master is written after all its tables.
            ret.Add(DatabaseHandler.MergeTable(destinationConnection, "GratingStandardMaster", finalGratingStandardMasterTabe, false));

            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            // The variable master is optional. When it is missing, an errorGratingVariableMaster
            // item is logged and the lookup tables are still migrated.
            var gratingVariableMasterTable = DatabaseHandler.LoadTable(sourceConnection, "GratingVariableMaster");
            if (gratingVariableMasterTable != null)
            {
                var finalGratingVariableMasterTable = gratingVariableMasterTable.Clone();
                foreach (DataRow gratingVariableMasterTableRow in gratingVariableMasterTable.Rows)
                {
                    var gratingVariableTableName = gratingVariableMasterTableRow["TableName"].ToString();
                    sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
                    var gratingVariableTable = DatabaseHandler.LoadTable(sourceConnection, gratingVariableTableName);
                    if (gratingVariableTable == null)
                    {
                        ret.Add(new LogItem()
                        {
                            MessageType = LogItemType.Message,
                            Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound, gratingVariableTableName),
                            Success = false,
                            ShouldLog = true
                        });
                        continue;
                    }

                    if (!DatabaseHandler.DoesTableExist(eDatabase.Gratings, gratingVariableTableName))
                    {
                        try
                        {
                            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
                            DatabaseHandler.CreateTable(gratingVariableTable, destinationConnection, eDatabase.Gratings);
                        }
                        catch (Exception e)
                        {
                            ret.Add(new LogItem()
                            {
                                MessageType = LogItemType.Message,
                                Message = string.Format(MigrationCore.Properties.Resource.dbErrorCreateNewTable, gratingVariableTableName, e.Message),
                                Success = false,
                                ShouldLog = true
                            });
                            continue;
                        }
                    }

                    destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
                    ret.Add(DatabaseHandler.MergeTable(destinationConnection, gratingVariableTableName, gratingVariableTable, false));
                    // The master row is kept after the merge call, whatever the merge reported.
                    finalGratingVariableMasterTable.ImportRow(gratingVariableMasterTableRow);
                }
                destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
                ret.Add(DatabaseHandler.MergeTable(destinationConnection, "GratingVariableMaster", finalGratingVariableMasterTable, false));
            }
            else
            {
                // This branch only logs and does not return, so the fixed tables below still run.
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = MigrationCore.Properties.Resource.errorGratingVariableMaster,
                    Success = false,
                    ShouldLog = true
                });
            }

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            // Fixed grating lookup tables, each merged with shouldUpdate false through
            // HandleTableMigration on a fresh connection pair.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BarGrating"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BarGratingSeries"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BearingBarSpacing"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BearingBarThickness"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BearingBarWidth"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CrossBar"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Gratings);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CrossBarSpacing"));

            return ret;
        }

        /// <summary>
        /// Migrates UI customization files from the source version's customization folder to the
        /// current one. No database is involved and no backup is made.
        /// </summary>
        public static List<LogItem> MigrateUICustomization(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>()
            {
                new LogItem()
                {
                    MessageType = LogItemType.Title,
                    Message = MigrationCore.Properties.Resource.UICustomization,
                    Success = true,
                },
            };

            var sourcePath = VersionManager.GetUICustomizationPath(sourceVersion);
            // The destination is resolved explicitly from VersionManager.CurrentVersion, the same
            // way HandleCustomSymbols builds its destination.
            var destinationPath = VersionManager.GetUICustomizationPath(VersionManager.CurrentVersion);
            // Each FileManager step reads and writes the same pair of folders. The connection
            // vault step returns one LogItem, so it uses Add where the others use AddRange.
            ret.AddRange(FileManager.MigrateToolPallete(sourcePath, destinationPath));
            ret.Add(FileManager.MigrateConnectionVault(sourcePath, destinationPath));
            ret.AddRange(FileManager.MigrateBuildingGenerator(sourcePath, destinationPath));
            ret.AddRange(FileManager.MigrateUIXml(sourcePath, destinationPath));

            return ret;
        }

        /// <summary>
        /// Shared step for tables with a primary key. It loads the table from the source and merges
        /// it into the destination. shouldUpdate defaults to false, and MigrateAuthors is the only
        /// caller here that passes true.
        /// </summary>
        private static LogItem HandleTableMigration(System.Data.Common.DbConnection sourceConnection, System.Data.Common.DbConnection destinationConnection, string table, bool shouldUpdate = false)
        {
            var data = DatabaseHandler.LoadTable(sourceConnection, table);
            if (data != null)
            {
                return DatabaseHandler.MergeTable(destinationConnection, table, data, shouldUpdate);
            }
            // A missing source table gives a failure item built with dbErrorTableNotFound2.
            // MessageType is not set, so it keeps its default value.
            return new LogItem()
            {
                ShouldLog = true,
                Success = false,
                Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound2, table)
            };
        }

        /// <summary>
        /// Variant for tables merged on a named column. It forwards compareColumnName and
        /// shouldCopyKey to the MergeTable overload that takes them, and handles a missing table
        /// the same way as HandleTableMigration.
        /// </summary>
        private static LogItem HandleTableMigrationNoPK(System.Data.Common.DbConnection sourceConnection, System.Data.Common.DbConnection destinationConnection, string table, string compareColumnName, bool shouldCopyKey = false)
        {
            var data = DatabaseHandler.LoadTable(sourceConnection, table);
            if (data != null)
            {
                // shouldCopyKey is true only for DetObjQualifier. WeldShape, WeldType and
                // MapInternToExtern use the default false.
                return DatabaseHandler.MergeTable(destinationConnection, table, data, compareColumnName, shouldCopyKey);
            }
            return new LogItem()
            {
                ShouldLog = true,
                Success = false,
                Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound2, table)
            };
        }

        /// <summary>
        /// Overload chosen when a string follows the table name. The body ignores that string in
        /// its merge call and merges with shouldUpdate false, exactly like the bool overload with
        /// its default.
        /// </summary>
        private static LogItem HandleTableMigration(DbConnection sourceConnection, DbConnection destinationConnection, string table, string fixLanguageColumn)
        {
            var data = DatabaseHandler.LoadTable(sourceConnection, table);
            if (data != null)
            {
                return DatabaseHandler.MergeTable(destinationConnection, table, data, false);
            }
            return new LogItem()
            {
                ShouldLog = true,
                Success = false,
                Message = string.Format(MigrationCore.Properties.Resource.dbErrorTableNotFound2, table)
            };
        }

        /// <summary>
        /// Merges bolt, connector and anchor tables from the source base database into the current
        /// one, after backing up the current base database. Each table is merged with shouldUpdate
        /// false.
        /// </summary>
        public static List<LogItem> MigrateBolts(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.Bolts,
                Success = true,
            });

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorBase, sourceVersion);
            try
            {
                // A failed backup of the base database stops this migration only. The other
                // base-database migrations make their own backup attempts.
                FileManager.BackUpDatabase(DBEnum.AstorBase);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError7, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            System.Data.Common.DbConnection sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            System.Data.Common.DbConnection destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);

            // The first table uses the connections opened just above. Every later table gets a
            // fresh destination and source connection.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Screw"));
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ScrewNew"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "SetBolts"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "SetNutsBolts"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "SetOfBolts"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Sets"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Sources"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Standard"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "StandardNuts"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "StrengthClass"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Tools"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BoltsCoating"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BoltsDiameters"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "BoltsDistances"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ConnectorStandard"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ConnectorRelations"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ConnectorDiameters"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ConnectorDistances"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ConnectorMaterial"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "AnchorsStandard"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "AnchorsName"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "AnchorsDefinition"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, false);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "AnchorsHoleDefinition"));

            return ret;
        }

        /// <summary>
        /// Migrates only the Authors table of the base database, backing that database up first.
        /// </summary>
        public static List<LogItem> MigrateAuthors(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = MigrationCore.Properties.Resource.AuthorsTable,
                Success = true,
            });

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorBase, sourceVersion);
            System.Data.Common.DbConnection sourceConnection, destinationConnection;
            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorBase);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError7, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Profiles);

            // Only this base-database connection and the source connection opened on the next line
            // are used for the merge.
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // Authors is merged with shouldUpdate true, unlike the other tables in this class that
            // go through HandleTableMigration.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Authors", true));

            return ret;
        }

        /// <summary>
        /// Runs the two detailing migrations in turn under one title. A backup failure in the first
        /// adds its error item, and the second still runs.
        /// </summary>
        public static List<LogItem> MigrateAdvanceDetailing(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>()
            {
                new LogItem()
                {
                    MessageType = LogItemType.Title,
                    Message = Properties.Resource.AdvanceDetailing,
                    Success = true
                }
            };

            // The details-base part runs first and the base part second. Each backs up its own
            // database and adds no title of its own.
            ret.AddRange(MigrateAdvanceDetailingAstorDetailsBase(sourceVersion));
            ret.AddRange(MigrateAdvanceDetailingAstorBase(sourceVersion));

            return ret;
        }

        /// <summary>
        /// Migrates detailing settings from the source details-base database. It adds no title, so
        /// it is meant to be called through MigrateAdvanceDetailing or after the caller has written
        /// one.
        /// </summary>
        public static List<LogItem> MigrateAdvanceDetailingAstorDetailsBase(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            System.Data.Common.DbConnection sourceConnection, destinationConnection;
            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorDetailsBase);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError8, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            // The source path is resolved only after a successful backup. Each table below gets
            // its own connection pair opened with flags true and true.
            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorDetailsBase, sourceVersion);
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.DetailsBase);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "DetAcadSettings"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.DetailsBase);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // DetObjQualifier is merged on its RunName column with shouldCopyKey true, through the
            // NoPK helper.
            ret.Add(HandleTableMigrationNoPK(sourceConnection, destinationConnection, "DetObjQualifier", "RunName", true));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.DetailsBase);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "DetObjQualifierFilter"));

            return ret;
        }

        /// <summary>
        /// Migrates detailing tables stored in the base database: camera types, scales, weld
        /// definitions and symbols. Like the details-base part, it adds no title.
        /// </summary>
        public static List<LogItem> MigrateAdvanceDetailingAstorBase(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            System.Data.Common.DbConnection sourceConnection, destinationConnection;
            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorBase);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError7, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorBase, sourceVersion);
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "CameraTypes"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Scale"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // WeldShape and WeldType are merged on RunName with shouldCopyKey false.
            ret.Add(HandleTableMigrationNoPK(sourceConnection, destinationConnection, "WeldShape", "RunName"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigrationNoPK(sourceConnection, destinationConnection, "WeldType", "RunName"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Symbols"));

            return ret;
        }

        /// <summary>
        /// Migrates attribute tables of the base database, such as approval data, coatings,
        /// materials, model roles, notes and texts, after its own backup of that database.
        /// </summary>
        public static List<LogItem> MigrateAstorBaseAttributes(Versions sourceVersion)
        {
            List<LogItem> ret = new List<LogItem>();
            ret.Add(new LogItem()
            {
                MessageType = LogItemType.Title,
                Message = Properties.Resource.AstorBaseAttributes,
                Success = true
            });

            System.Data.Common.DbConnection sourceConnection, destinationConnection;
            try
            {
                FileManager.BackUpDatabase(DBEnum.AstorBase);
            }
            catch (Exception e)
            {
                ret.Add(new LogItem()
                {
                    MessageType = LogItemType.Message,
                    Message = string.Format(MigrationCore.Properties.Resource.dbBackUpError7, e.Message),
                    Success = false,
                    ShouldLog = true
                });
                return ret;
            }

            var sourcePath = VersionManager.GetDBPath(DBEnum.AstorBase, sourceVersion);
            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ApprovalComment"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ApprovalStatus"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Coating"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // MapInternToExtern is merged on its Internal column through the NoPK helper.
            ret.Add(HandleTableMigrationNoPK(sourceConnection, destinationConnection, "MapInternToExtern", "Internal"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            // MaterialGroups and MaterialClass are merged before Material, following the order of
            // the calls below.
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "MaterialGroups"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "MaterialClass"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Material"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "ModelRole"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Notes"));

            destinationConnection = DatabaseHandler.GetConnection(eDatabase.Base);
            sourceConnection = DatabaseHandler.GetSourceConnection(sourcePath, true, true);
            ret.Add(HandleTableMigration(sourceConnection, destinationConnection, "Texts"));

            return ret;
        }

        /// <summary>
        /// Runs the DBCleaner singleton's two cleanup steps and returns nothing, so any failure
        /// shows up only as an exception from DBCleaner.
        /// </summary>
        public static void CleanDatabases()
        {
            // Deletion runs before detaching, in that fixed order.
            DBCleaner.Instance.DeleteDatabases();
            DBCleaner.Instance.DetachDatabases();
        }
    }
}
