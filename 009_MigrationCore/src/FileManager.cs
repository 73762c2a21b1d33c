/*
 * Copies files and merges XML settings from a source folder into a destination folder, and reports
 * each step as a LogItem for the caller to collect. CopyFile is the shared core: it can skip a
 * file whose creation and last-write times are equal, can back up an existing target into a named
 * subfolder, and then overwrites the target. The folder and UI XML copies loop over CopyFile with
 * one backup folder name per call. The connection vault, tool palette and building generator steps
 * load the source user file and the destination user file, or its base file when that is absent,
 * and save the merged result under the destination user file name. MigrateUIXml,
 * MigrateConnectionVault, MigrateToolPallete and MigrateBuildingGenerator turn exceptions into a
 * failed LogItem instead of throwing.
 */
using ASRepository;
using ASSettings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace MigrationCore
{
    public class FileManager
    {
        /// <summary>
        /// Returns an empty list when source does not exist. Otherwise it returns one LogItem per
        /// file matching the extension pattern, for example "*.xml", with all backups under the one
        /// folder name computed here.
        /// </summary>
        public static List<LogItem> CopyEntireFolder(string source, string destination, string extension)
        {
            var resultList = new List<LogItem>();
            if (!Directory.Exists(source))
                return resultList;

            string backUpFolderName = GenerateBackFolderName();

            foreach (string f in Directory.GetFiles(source, extension))
                resultList.Add(CopyFile(f, destination, backUpFolderName, true));

            return resultList;
        }

        /// <summary>
        /// Passes shouldCompareOldFileVersion as true, so files never written after creation are
        /// skipped.
        /// </summary>
        public static LogItem CopyFile(string fileName, string destination, string backupFolder, bool shouldBackup)
        {
            return CopyFile(fileName, destination, backupFolder, true, shouldBackup);
        }

        /// <summary>
        /// Checks run in this order. An unmodified source is skipped when
        /// shouldCompareOldFileVersion is set. A missing target is copied straight in. An existing
        /// target is first copied into destination\backupFolder when shouldBackup is set, and then
        /// overwritten. Any exception becomes a failed, logged item carrying the exception message.
        /// </summary>
        public static LogItem CopyFile(string fileName, string destination, string backupFolder, bool shouldCompareOldFileVersion, bool shouldBackup)
        {
            LogItem item = new LogItem();
            try
            {
                // Despite its name, this is the target path: the source file name placed under
                // destination.
                string sourceFileName = Path.Combine(destination, Path.GetFileName(fileName));
                FileInfo sourceFile = new FileInfo(fileName);
                // A file whose last write equals its creation time is treated as never changed.
                // The skip item has ShouldLog false, so the log omits it.
                if (sourceFile.CreationTime == sourceFile.LastWriteTime && shouldCompareOldFileVersion)
                {
                    item.Message = string.Format(Properties.Resource.FileManagerSkipMessage, Path.GetFileName(fileName));
                    item.ShouldLog = false;
                    return item;
                }

                if (!File.Exists(sourceFileName))
                {
                    File.Copy(fileName, Path.Combine(destination, Path.GetFileName(fileName)), true);
                    item.Message = string.Format(Properties.Resource.FileManagerSuccessMessage, Path.GetFileName(fileName));
                    return item;
                }

                // backupFolder is a name relative to destination. With destination "D" and name
                // "B", the old file goes to "D\B\file".
                if (shouldBackup)
                {
                    backupFolder = Path.Combine(destination, backupFolder);
                    if (!Directory.Exists(backupFolder))
                        Directory.CreateDirectory(backupFolder);

                    // This copy does not overwrite. If the backup folder already holds a file of
                    // that name, it throws, and the catch reports the file as failed without
                    // copying the new one.
                    File.Copy(sourceFileName, Path.Combine(backupFolder, Path.GetFileName(sourceFileName)));
                }

                // Overwrite is set because the target exists at this point.
                File.Copy(fileName, Path.Combine(destination, Path.GetFileName(fileName)), true);
                item.Message = string.Format(Properties.Resource.FileManagerSuccessMessage, Path.GetFileName(fileName));

                return item;
            }
            catch (Exception e)
            {
                // Success and ShouldLog are both set here so that the failure reaches the log.
                item.Success = false;
                item.ShouldLog = true;
                item.Message = item.Message = string.Format(Properties.Resource.FileManagerErrorMessage, Path.GetFileName(fileName), e.Message);
            }

            return item;
        }

        /// <summary>
        /// Fills a resource format string with DateTimeHelper.Instance.Datetime.
        /// </summary>
        public static string GenerateBackFolderName()
        {
            return string.Format(Properties.Resource.BackUpFolderName, DateTimeHelper.Instance.Datetime);
        }

        /// <summary>
        /// Returns false without copying when DBCleaner.Instance.AddBackUps rejects dbType.
        /// Otherwise it copies the database file into a new backup subfolder beside it and returns
        /// true.
        /// </summary>
        public static bool BackUpDatabase(DBEnum dbType)
        {
            if (!DBCleaner.Instance.AddBackUps(dbType))
                return false;

            string originalFilePath = VersionManager.GetDBPath(dbType);
            string backUpFolderName = GenerateBackFolderName();
            string backUpDirectory = Path.Combine(Path.GetDirectoryName(originalFilePath), backUpFolderName);
            if (!Directory.Exists(backUpDirectory))
                Directory.CreateDirectory(backUpDirectory);

            // Both flags are false: the database is copied even if unmodified, and the target in
            // the new folder needs no backup of its own.
            CopyFile(originalFilePath, backUpDirectory, backUpFolderName, false, false);

            return true;
        }

        /// <summary>
        /// Errors from File.Delete are swallowed, so a locked or protected file stays in place and
        /// the caller gets no signal.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch
                {
                }
            }
        }

        #region Migrate UI XML

        /// <summary>
        /// Lower-cased names of the XML files that MigrateUIXml leaves out; some are merged by the
        /// dedicated methods below. Both sides are lowered, so matching ignores case.
        /// </summary>
        private static List<string> Exceptions
        {
            get
            {
                return new List<string>
                {
                    "AstBuildingGenerator.xml".ToLower(),
                    "AstBuildingGenerator_User.xml".ToLower(),
                    "AstPaletteData.xml".ToLower(),
                    "AstPaletteData_User.xml".ToLower(),
                    "ConnectionVaultData.xml".ToLower(),
                    "connectionvaultdata_User.xml".ToLower(),
                    "UXPrompts.xml".ToLower(),
                    "UXPrompts_User.xml".ToLower(),
                    "UXThemeSettings.xml".ToLower()
                };
            }
        }
        /// <summary>
        /// Copies every top-level .xml file in sourcePath except the excluded names, with no
        /// modified-time check and with backup of existing targets. Per-file failures come back as
        /// error items from CopyFile. An exception outside it, such as a missing sourcePath,
        /// replaces the whole list with one UIXMLError item.
        /// </summary>
        public static List<LogItem> MigrateUIXml(string sourcePath, string destinationPath)
        {
            var resultList = new List<LogItem>();
            try
            {
                var xmlFiles = Directory.GetFiles(sourcePath, "*.xml");
                string backFolderName = GenerateBackFolderName();

                foreach (var file in xmlFiles)
                {
                    if (!Exceptions.Contains(Path.GetFileName(file).ToLower()))
                        resultList.Add(CopyFile(file, destinationPath, backFolderName, false, true));
                }
            }
            catch
            {
                resultList.Clear();
                resultList.Add(new LogItem { Message = Properties.Resource.UIXMLError, ShouldLog = true, Success = false });
            }

            return resultList;
        }
        #endregion

        #region Migrate ConnectionVault

        /// <summary>
        /// One rename pair for MigratePaletteXml: OldString is looked for in the user's palette and
        /// NewString replaces it.
        /// </summary>
        public struct ReplacedStrings
        {
            public ReplacedStrings(string oldStr, string newStr)
            {
                OldString = oldStr;
                NewString = newStr;
            }

            public string OldString { get; }
            public string NewString { get; }
        }

        /// <summary>
        /// Built fresh on each access. Lookups use string.Equals, so matches are exact and
        /// case-sensitive.
        /// </summary>
        private static List<ReplacedStrings> StringsToBeReplaced
        {
            get
            {
                return new List<ReplacedStrings>
                {
                    new ReplacedStrings("^C^C_AstorTransferConsAsSlave", "^C^C_AstorTransferConsAsSubordinate"),
                    new ReplacedStrings("^C^C_AstM12TransferConsAsSlave", "^C^C_AstM12TransferConsAsSubordinate"),
                    new ReplacedStrings("^C^C_AstorTransferConsAsSlaveMulti", "^C^C_AstorTransferConsAsSubordinateMulti"),
                    new ReplacedStrings("^C^C_AstM13TransferConsAsSlaveMulti", "^C^C_AstM13TransferConsAsSubordinateMulti"),
                    new ReplacedStrings("^C^C_AstorDetachSlaveJointFromMaster", "^C^C_AstorDetachSubordinateJointFromPrimary"),
                    new ReplacedStrings("^C^C_AstM12CommDetachSlaveJointFromMaster", "^C^C_AstM12CommDetachSubordinateJointFromPrimary"),
                    new ReplacedStrings("AstorTransferConsAsSlave.png", "AstorTransferConsAsSubordinate.png"),
                    new ReplacedStrings("AstM13_TransferConsAsSlaveMulti.png", "AstM13_TransferConsAsSubordinateMulti.png"),
                    new ReplacedStrings("AstorDetachSlaveJointFromMaster.png", "AstorDetachSubordinateJointFromPrimary.png"),
                    new ReplacedStrings("ast22cCreateSlaveJoint.png", "ast22cCreateSubordinateJoint.png"),
                    new ReplacedStrings("ast22cDetachSlaveJoint.png", "ast22cDetachSubordinateJoint.png"),
                    new ReplacedStrings("AstM13TransferConsAsSlaveMulti.png", "AstM13TransferConsAsSubordinateMulti.png")
                };
            }
        }

        /// <summary>
        /// Copies only the favorites category of the user's connection vault file into the
        /// destination copy. A missing or unmodified source gives a logged message item with
        /// Success left true. Any other failure gives one failed item.
        /// </summary>
        public static LogItem MigrateConnectionVault(string sourcePath, string destinationPath)
        {
            try
            {
                string fileName = "connectionvaultdata_User.xml";
                var source = Path.Combine(sourcePath, fileName);
                var destination = Path.Combine(destinationPath, fileName);

                if (!File.Exists(source))
                    return new LogItem { Message = Properties.Resource.connVaultError1, ShouldLog = true };

                FileInfo connVault = new FileInfo(source);
                // Same unmodified-file test as CopyFile: equal creation and last-write times mean
                // there is nothing to migrate.
                if (connVault.CreationTime == connVault.LastWriteTime)
                    return new LogItem { Message = Properties.Resource.connVaultError2, ShouldLog = true };

                XmlDocument sourceXML = new XmlDocument();
                sourceXML.Load(source);

                XmlDocument destinationXML = new XmlDocument();
                // Falls back to the base connectionvaultdata.xml when no user file exists yet. The
                // result is always saved under the user file name, so the base file is left
                // untouched.
                if (File.Exists(destination))
                    destinationXML.Load(destination);
                else
                    destinationXML.Load(Path.Combine(destinationPath, "connectionvaultdata.xml"));

                // Indexing [0] on an empty node list gives null. A file without this element
                // therefore throws here and ends in the catch.
                var favSource = sourceXML.GetElementsByTagName("FavoritesCategoryId")[0].InnerText;
                var favDest = destinationXML.GetElementsByTagName("FavoritesCategoryId")[0].InnerText;

                // Finds the source category whose Id equals the source favorites id. It then
                // replaces all child content of the destination category whose Id equals the
                // destination favorites id. If either category is missing, the destination is
                // saved unchanged.
                foreach (XmlNode node in sourceXML.GetElementsByTagName("PaletteCategory"))
                {
                    if (node.SelectSingleNode("Id").InnerText == favSource)
                    {
                        foreach (XmlNode destNode in destinationXML.GetElementsByTagName("PaletteCategory"))
                        {
                            if (destNode.SelectSingleNode("Id").InnerText == favDest)
                            {
                                destNode.InnerXml = node.InnerXml;
                                break;
                            }
                        }
                        break;
                    }
                }
                destinationXML.Save(destination);
                return new LogItem { Message = Properties.Resource.ConnectionVaultSuccess, ShouldLog = true };
            }
            catch
            {
                return new LogItem { Message = Properties.Resource.ConnectionVaultError, ShouldLog = true, Success = false };
            }

        }

        #endregion

        #region Migrate ToolPallete
        /// <summary>
        /// Merges the destination palette into the user's source palette, which is changed in
        /// place. Categories match by Name. Items match by Command plus the Name two levels up
        /// (PaletteItem, Items, PaletteCategory). Destination categories are added first with their
        /// items, so in the item pass those items find themselves and are not appended twice.
        /// </summary>
        public static void MigratePaletteXml(ref XmlDocument sourceXML, XmlDocument destinationXML)
        {
            //Merging Categories into source XML
            foreach (XmlNode destNode in destinationXML.GetElementsByTagName("PaletteCategory"))
            {
                bool exists = false;
                foreach (XmlNode node in sourceXML.GetElementsByTagName("PaletteCategory"))
                {
                    if (destNode.SelectSingleNode("Name").InnerText == node.SelectSingleNode("Name").InnerText)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    //add the category to the source xml 
                    var sourceNode = destNode.Clone();
                    // The clone belongs to destinationXML, so it must be imported before it can
                    // join sourceXML. It goes under the first Categories element.
                    sourceXML.SelectSingleNode("//Categories").AppendChild(sourceXML.ImportNode(sourceNode, true));
                }
            }
            //Merging Buttons into source XML
            foreach (XmlNode destNode in destinationXML.GetElementsByTagName("PaletteItem"))
            {
                string destCommand = destNode.SelectSingleNode("Command").InnerText;
                string destCategory = destNode.ParentNode.ParentNode.SelectSingleNode("Name").InnerText;
                bool matchFound = false;

                // The scan also renames. A source item whose Command or Images text is an old name
                // is rewritten and skipped for matching. Renames happen only as the scan reaches
                // an item, and the scan stops at the first match.
                foreach (XmlNode node in sourceXML.SelectNodes("//PaletteItem"))
                {
                    string sourceCommand = node.SelectSingleNode("Command").InnerText;

                    //Check if the button exists in the replacement map
                    var index = StringsToBeReplaced.FindIndex(cmd => string.Equals(cmd.OldString, sourceCommand));
                    if (index != -1)
                    {
                        node.SelectSingleNode("Command").InnerText = StringsToBeReplaced[index].NewString;
                        continue;
                    }

                    string sourceImage = node.SelectSingleNode("Images").InnerText;
                    // InnerText joins all child text, so this matches only when Images holds a
                    // single old image name. The new name is written into its first string child.
                    index = StringsToBeReplaced.FindIndex(img => string.Equals(img.OldString, sourceImage));
                    if (index != -1)
                    {
                        node.SelectSingleNode("Images").SelectSingleNode("string").InnerText = StringsToBeReplaced[index].NewString;
                        continue;
                    }

                    string sourceCategory = node.ParentNode.ParentNode.SelectSingleNode("Name").InnerText;

                    //if the commands and categories match then the entire button exists
                    if (sourceCommand == destCommand && destCategory == sourceCategory)
                    {
                        matchFound = true;
                        break;
                    }
                }

                // Items whose command equals any NewString are never appended, even when nothing
                // matched. For example, a destination command
                // "^C^C_AstorTransferConsAsSubordinate" is not added.
                if (!matchFound && (!StringsToBeReplaced.Exists(cmd => string.Equals(cmd.NewString, destCommand))))
                {
                    var destinationNode = destNode.Clone();
                    // The item is appended to every source category with that name, so duplicate
                    // category names each get a copy.
                    foreach (XmlNode node in sourceXML.GetElementsByTagName("PaletteCategory"))
                    {
                        if (node.SelectSingleNode("Name").InnerText == destCategory)
                        {
                            node.SelectSingleNode("Items").AppendChild(sourceXML.ImportNode(destinationNode, true));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Merges AstPaletteData_User.xml. Destination content is folded into the source via
        /// MigratePaletteXml, and the merged source overwrites the destination user file. A missing
        /// or unmodified source yields one logged message. Any exception replaces the list with one
        /// ToolPalleteError item.
        /// </summary>
        public static List<LogItem> MigrateToolPallete(string sourcePath, string destinationPath)
        {
            var resultList = new List<LogItem>();
            try
            {
                string fileName = "AstPaletteData_User.xml";
                var source = Path.Combine(sourcePath, fileName);
                var destination = Path.Combine(destinationPath, fileName);

                if (!File.Exists(source))
                {
                    resultList.Add(new LogItem { Message = Properties.Resource.toolPalleteError1, ShouldLog = true });
                    return resultList;
                }

                FileInfo toolPallete = new FileInfo(source);
                if (toolPallete.CreationTime == toolPallete.LastWriteTime)
                {
                    resultList.Add(new LogItem { Message = Properties.Resource.toolPalleteError2, ShouldLog = true });
                    return resultList;
                }

                XmlDocument sourceXML = new XmlDocument();
                sourceXML.Load(source);

                XmlDocument destinationXML = new XmlDocument();
                // Falls back to AstPaletteData.xml when the destination has no user file yet.
                if (File.Exists(destination))
                    destinationXML.Load(destination);
                else
                    destinationXML.Load(Path.Combine(destinationPath, "AstPaletteData.xml"));

                MigratePaletteXml(ref sourceXML, destinationXML);

                sourceXML.Save(destination);
                resultList.Add(new LogItem { Message = Properties.Resource.toolPalleteSuccess, ShouldLog = true });
            }
            catch
            {
                resultList.Clear();
                resultList.Add(new LogItem { Message = Properties.Resource.ToolPalleteError, ShouldLog = true, Success = false });
            }

            return resultList;
        }
        #endregion

        #region Building Generator Pallete
        /// <summary>
        /// Same flow as MigrateToolPallete, for AstBuildingGenerator_User.xml, falling back to
        /// AstBuildingGenerator.xml and logging with the building generator messages.
        /// </summary>
        public static List<LogItem> MigrateBuildingGenerator(string sourcePath, string destinationPath)
        {
            var resultList = new List<LogItem>();
            try
            {
                string fileName = "AstBuildingGenerator_User.xml";
                var source = Path.Combine(sourcePath, fileName);
                var destination = Path.Combine(destinationPath, fileName);

                if (!File.Exists(source))
                {
                    resultList.Add(new LogItem { Message = Properties.Resource.buildingGeneratorError1, ShouldLog = true });
                    return resultList;
                }

                FileInfo bldGen = new FileInfo(source);
                if (bldGen.CreationTime == bldGen.LastWriteTime)
                {
                    resultList.Add(new LogItem { Message = Properties.Resource.buildingGeneratorError2, ShouldLog = true });
                    return resultList;
                }

                XmlDocument sourceXML = new XmlDocument();
                sourceXML.Load(source);
                XmlDocument destinationXML = new XmlDocument();
                if (File.Exists(destination))
                    destinationXML.Load(destination);
                else
                    destinationXML.Load(Path.Combine(destinationPath, "AstBuildingGenerator.xml"));

                MigratePaletteXml(ref sourceXML, destinationXML);

                sourceXML.Save(destination);
                resultList.Add(new LogItem { Message = Properties.Resource.buildingGeneratorSuccess, ShouldLog = true });
            }
            catch
            {
                resultList.Clear();
                resultList.Add(new LogItem { Message = Properties.Resource.BuildingGeneratorError, ShouldLog = true, Success = false });
            }

            return resultList;
        }
        #endregion

    }
}
