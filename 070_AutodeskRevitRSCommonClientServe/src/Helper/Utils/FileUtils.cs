using System;
using System.IO;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Utils
{
    public static class FileUtils
    {
        /// <summary>Encapsulates deleting a single file path, with error handling support.</summary>
        /// <param name="filePath">single file path to be deleted</param>
        /// <param name="logger">The logger handle</param>
        /// <param name="siliently">Delete a file siliently without exception</param>
        public static void DeleteFile(string filePath, Action<string> logger = null, bool siliently = true)
        {
            try
            {
                // File.Delete does not throw for a path that does not exist, so a missing file
                // needs no handling here.
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                if (null != logger)
                {
                    logger(e.Message);
                }

                // With siliently left at its default of true, every failure is only logged and the
                // caller cannot tell that it happened.
                if (!siliently)
                {
                    throw e;
                }
            }
        }

        /// <summary>Encapsulates deleting a single folder path, with error handling support.</summary>
        /// <param name="folderPath">single file path to be deleted</param>
        /// <param name="logger">The logger handle</param>
        /// <param name="siliently">Delete a file siliently without exception</param>
        public static void DeleteFolder(string folderPath, Action<string> logger = null, bool siliently = true)
        {
            try
            {
                Directory.Delete(folderPath, true);
            }
            catch (Exception e)
            {
                if (null != logger)
                {
                    logger(e.Message);
                }

                if (!siliently)
                {
                    throw e;
                }
            }
        }
        public static void CreateDirectory(string path, Action<string> logger = null)
        {
            if(!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                if(logger != null)
                    logger("Created directory: " + path);
            }
        }
        public static bool DumpDirectory(string directory, Action<string> logger = null, int dumpRetryTimes = 10, bool reCreateDir = true)
        {
            bool result = true;
            if (Directory.Exists(directory))
            {
                if (logger != null)
                {
                    logger("Clean up directory: " + directory);
                }

                //if the directory is not empty, it should be dumpped first to caused by PC's power down last time
                //we can not delete the file immediately because maybe the new model will load the data in this folder, just move it out
                string parentPath = Path.GetDirectoryName(Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                string tempPath = Path.Combine(parentPath ?? Path.GetTempPath(), Guid.NewGuid().ToString());
                bool isCompleted = false;
                int retryTimes = 0;
                // The move is retried up to dumpRetryTimes times, 10 by default, pausing 10 ms
                // after each failure. This tolerates files that are briefly held open by other
                // processes.
                while (!isCompleted && retryTimes++ < dumpRetryTimes)
                {
                    try
                    {
                        // On a retry the directory may already have been moved, so only the delete
                        // of the temp copy is attempted again.
                        if (Directory.Exists(directory))
                        {
                            Directory.Move(directory, tempPath);
                        }
                        Directory.Delete(tempPath, true);
                        isCompleted = true;
                    }
                    catch (Exception e)
                    {
                        if (logger != null)
                            logger("Dump directory " + directory + " failed due to " + e);
                        isCompleted = false;
                        System.Threading.Thread.Sleep(10);
                    }
                }
                // The result is false if the folder could not be cleared. A directory that does
                // not exist counts as success.
                result = isCompleted;
            }
            try
            {
                // The directory is recreated even after a failed dump, so it can exist again while
                // still holding old content.
                if (reCreateDir)
                    CreateDirectory(directory);
            }
            catch (Exception e)
            {
                result = false;
                if (logger != null)
                    logger(e.ToString());
            }

            return result;
        }
    }
}
