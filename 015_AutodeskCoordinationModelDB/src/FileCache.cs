using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.Exceptions;

namespace Autodesk.CoordinationModelDB
{
   /// <summary>
   /// FileCache implements a directory cache.
   /// </summary>
   public class FileCache
   {
      /// <summary>
      /// String to use as a prefix for locating the cache on disk.
      /// </summary>
      private string m_cacheLocationPrefix = null;

      /// <summary>
      /// List of followup subdirectories to the prefix used to locate the cache on disk.
      /// </summary>
      private List<string> m_subdirectories = null;

      /// <summary>
      /// The number of subdirectories that existed at the time of InitSubdirectories -- and so were not created by this code.
      /// </summary>
      private int m_firstNewSubdirectory = 0;

      /// <summary>
      /// The full path at the end of the initialized subdirectories that were used to retrieve this object. Used for cleanup only.
      /// </summary>
      private string m_fullPathToFirstNewSubdirectory = null;

      /// <summary>
      /// Flag used to determine if the subdirectories have been successfully initialized and can be used.
      /// </summary>
      private bool m_initializedSubdirectories = false;

      /// <summary>
      /// String indicating the full path to the location to make cache copies.
      /// </summary>
      private string m_fullPathToDirectoryForCopies;

      /// <summary>
      /// A dictionary of cached copies of files.
      /// </summary>
      private Dictionary<string, FileCacheEntry> m_cachedFiles;

      /// <summary>
      /// A private class containing information about a cached file.
      /// </summary>
      private class FileCacheEntry
      {
         /// <summary>
         /// Constructor for a FileCacheEntry.
         /// </summary>
         /// <param name="name">The file name in the cache.</param>
         /// <param name="lastWriteTime">The last write time of the original file when the cache was made.</param>
         /// <param name="sizeBytes">The size of the original file when the cache was made.</param>
         public FileCacheEntry(string name, DateTime lastWriteTime, Int64 sizeBytes)
         {
            fileName = name;
            modified = lastWriteTime;
            fileSizeBytes = sizeBytes;
         }

         /// <summary>
         /// A debugging method to print the entry.
         /// </summary>
         public override string ToString()
         {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(fileName);
            builder.AppendLine(modified.ToString());
            builder.AppendLine(fileSizeBytes.ToString());
            return builder.ToString();
         }

         /// <summary>
         /// The file name in the cache.
         /// </summary>
         public string fileName;

         /// <summary>
         /// The last write time of the original file when the cache was made.
         /// </summary>
         public DateTime modified;

         /// <summary>
         /// The size of the original file when the cache was made.
         /// </summary>
         public Int64 fileSizeBytes;
      }

      /// <summary>
      /// A list of files scheduled to be deleted.
      /// </summary>
      private List<Tuple<string, string>> m_filesToDelete;

      private bool debugUseRealFileNames = false;

      /// <summary>
      /// Constructor for a FileCache.
      /// </summary>
      public FileCache() {
         m_cacheLocationPrefix = null;
         m_subdirectories = null;
         m_firstNewSubdirectory = 0;
         m_fullPathToFirstNewSubdirectory = null;
         m_initializedSubdirectories = false;
         m_cachedFiles = new Dictionary<string, FileCacheEntry>();
         m_filesToDelete = new List<Tuple<string, string>>();
      }

      /// <summary>
      /// Called to initialize the subdirectories for the cache on disk.
      /// </summary>
      /// <param name="cacheLocationFirstPart">The first part of the cache's disk location.</param>
      /// <param name="subdirectoryList">The subsequent subdirectory or subdirectories to go directly over the first part of the cache's disk location.</param>
      /// <param name="pickExtraSubdirectory">If true, an actual random subdirectory will be picked that will go directly over the subdirectories in subdirectoryList.</param>
      /// <returns>True if initialization succeeds and the cached directory can be used; false if unsuccessful. Once a cached directory is successfully initialized, it is an error to initialize it again.</returns>
      public bool InitSubdirectories(string cacheLocationFirstPart, List<string> subdirectoryList, bool pickExtraSubdirectory)
      {
         // A second call after success keeps the first location and ignores the new arguments.
         if (m_initializedSubdirectories)
            return true;

         // Trim ending directory separator, if any, for consistent use of directory separators inside StringBuilder.
         m_cacheLocationPrefix = cacheLocationFirstPart.TrimEnd(Path.DirectorySeparatorChar);
         // The list is copied so the caller can change its own list afterwards; the copy may also
         // gain the random extra subdirectory, which cleanup walks to.
         m_subdirectories = new List<string>(subdirectoryList);
         m_fullPathToFirstNewSubdirectory = null;
         m_firstNewSubdirectory = 0;

         StringBuilder builder = new StringBuilder();
         try
         {
            builder.Append(m_cacheLocationPrefix);
            // m_firstNewSubdirectory counts the existing directories and is used as an index, so
            // it is only correct when the existing ones form an unbroken prefix of the list. With
            // prefix C:\c and subdirectories a, b where only C:\c\a exists, the count is 1 and the
            // first new path is C:\c\a\b.
            foreach (string subdirectory in subdirectoryList)
            {
               builder.Append(Path.DirectorySeparatorChar);
               builder.Append(subdirectory);
               if (Directory.Exists(builder.ToString()))
                  ++m_firstNewSubdirectory;
               else if (m_fullPathToFirstNewSubdirectory == null)
                  m_fullPathToFirstNewSubdirectory = builder.ToString();
            }
            m_fullPathToDirectoryForCopies = builder.ToString();
            if (pickExtraSubdirectory)
            {
               string newDirectory = getNewDirectoryName(m_fullPathToDirectoryForCopies);
               if (newDirectory == null)
                  return false;
               m_subdirectories.Add(newDirectory);
               builder.Append(Path.DirectorySeparatorChar);
               builder.Append(newDirectory);
               if (m_fullPathToFirstNewSubdirectory == null)
                  m_fullPathToFirstNewSubdirectory = builder.ToString();
               m_fullPathToDirectoryForCopies = builder.ToString();
            }
            // CreateDirectory builds every missing level at once and does nothing if the path
            // already exists, so only this one call is needed.
            Directory.CreateDirectory(m_fullPathToDirectoryForCopies);
         }

         catch (Autodesk.Revit.Exceptions.IOException e) // I/O exceptions might occur.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: I/O exception when setting up cache location: " + m_fullPathToDirectoryForCopies);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            return false;
         }
         catch (System.Exception e) // Catch non-I/O as well.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: unexpected exception when setting up cache location: " + m_fullPathToDirectoryForCopies);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            return false;
         }

         // The flag is set only after the directory exists; every public operation returns early
         // until then, so a failed initialization leaves the cache unusable rather than half set
         // up.
         m_initializedSubdirectories = true;
         CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: cache location: " + m_fullPathToDirectoryForCopies);
         return true;
      }

      /// <summary>
      /// Provides a copy of the file.
      /// </summary>
      /// <param name="fullPath">The full path to the original file, passed in.</param>
      /// <param name="fullPathOfCopy">If the original file has already been cached, the path of the cached copy of the file, passed out; otherwise the full path to the original file, passed in.</param>
      /// <param name="modified">If not cached, the date information based on the original file; modified if necessary.</param>
      /// <param name="fileSizeBytes">If not cached, the file size of the original file; modified if necessary.</param>
      /// <returns>False if reloading is necessary; true if not.</returns>
      public bool ProvideCopy(string fullPath, out string fullPathOfCopy, ref DateTime modified, ref Int64 fileSizeBytes)
      {
         fullPathOfCopy = null;
         if (!m_initializedSubdirectories)
            return false;

         FileCacheEntry entry = null;
         // The cache is keyed by the original path exactly as passed, so two spellings of one file
         // produce two separate copies.
         if (m_cachedFiles.TryGetValue(fullPath, out entry))
         {
            fullPathOfCopy = Path.Combine(m_fullPathToDirectoryForCopies, entry.fileName);
            modified = entry.modified;
            fileSizeBytes = entry.fileSizeBytes;
            // A hit returns false so that the caller reloads; the copy's path and the stored date
            // and size are still passed out.
            return false;
         }

         // On a miss, modified and fileSizeBytes change only if the copy succeeds; on failure they
         // keep the caller's values.
         fullPathOfCopy = makeNewCopy(fullPath, ref modified, ref fileSizeBytes);
         // fullPathOfCopy is null if the I/O failed for some reason (access rights, lack of disk space).
         return (fullPathOfCopy != null);
      }

      /// <summary>
      /// Returns the path of a fresh copy or null. If the file was already cached it is recopied
      /// through ReloadCopy; if that reload fails, the old entry and its file are dropped, so no
      /// stale copy remains.
      /// </summary>
      public string ProvideNewCopy(string fullPath)
      {
         string fullPathOfCopy;
         DateTime modified = DateTime.Now;
         Int64 fileSize = 0;
         if (!ProvideCopy(fullPath, out fullPathOfCopy, ref modified, ref fileSize))
         {
            bool isSuccessful = ReloadCopy(fullPath, null, out fullPathOfCopy, ref modified, ref fileSize);
            if (isSuccessful)
               ReloadFinishDeleting();
            else if (fullPathOfCopy == null)
               DeleteCopy(fullPath);
         }

         return fullPathOfCopy;
      }

      /// <summary>
      /// Deletes a cached copy of a file.
      /// </summary>
      /// <param name="fullPath">The full path of a cached copy of a file.</param>
      public void DeleteCopy(string fullPath)
      {
         if (!m_initializedSubdirectories)
            return;

         FileCacheEntry entry = null;
         if (m_cachedFiles.TryGetValue(fullPath, out entry))
         {
            string fullPathOfCopy = Path.Combine(m_fullPathToDirectoryForCopies, entry.fileName);
            // The file is deleted before the entry is removed. A failed delete is only logged, so
            // the entry goes away even if the file stays on disk.
            deleteFile(fullPathOfCopy, fullPath);
            m_cachedFiles.Remove(fullPath);
         }
      }

      /// <summary>
      /// Empties all cached files in the cache.
      /// </summary>
      public void EmptyCache(bool reset)
      {
         if (!m_initializedSubdirectories)
            return;

         // Only files are deleted inside the loop. The dictionary is cleared afterwards because
         // changing it while enumerating its keys would throw.
         foreach (string origFilePath in m_cachedFiles.Keys)
         {
            FileCacheEntry entry = null;
            if (m_cachedFiles.TryGetValue(origFilePath, out entry))
            {
               string fullPathOfCopy = Path.Combine(m_fullPathToDirectoryForCopies, entry.fileName);
               deleteFile(fullPathOfCopy, origFilePath + " (emptying cache)");
            }
         }
         m_cachedFiles.Clear();
         // Deletions queued by earlier reloads are flushed too, so the directory is empty before
         // the cleanup below.
         ReloadFinishDeleting();

         if (reset)
         {
            try
            {
               // Only directories this cache created are removed, from m_firstNewSubdirectory
               // onwards, and each only if it is empty.
               cleanupDirectoriesHelper(m_firstNewSubdirectory, m_fullPathToFirstNewSubdirectory);
            }
            catch (Autodesk.Revit.Exceptions.IOException e) // I/O exceptions might occur.
            {
               string message = e.Message;

               CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: I/O exception when cleaning up cache directories.");
               CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            }
            catch (System.Exception e) // Catch non-I/O as well.
            {
               string message = e.Message;

               CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: unexpected exception when cleaning up cache directories.");
               CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            }

            // This runs even when cleanup threw, so the cache always has to be initialized again
            // after a reset.
            m_subdirectories = null;
            m_fullPathToFirstNewSubdirectory = null;
            m_initializedSubdirectories = false;
            m_cacheLocationPrefix = null;
         }
      }

      /// <summary>
      /// Reload information from an existing cached copy of a file.
      /// </summary>
      /// <param name="fullPath">The full path of the original file.</param>
      /// <param name="fullUpdatedPath">The full path of the revised original file if the original file should be changed. This is useful when we want to cache a copy of a file that is currently open by another process for which we don't have write permission that is an updated version of that file. Pass in null if the original copy can be opened.</param>
      /// <param name="fullPathOfCopy">Full path of the reloaded copy, passed out.</param>
      /// <param name="modified">Modification data of the reloaded original file, passed out.</param>
      /// <param name="fileSizeBytes">File size of the reloaded original file, passed out.</param>
      /// <returns>True if the reload succeeds.</returns>
      public bool ReloadCopy(string fullPath, string fullUpdatedPath, out string fullPathOfCopy, ref DateTime modified, ref Int64 fileSizeBytes)
      {
         fullPathOfCopy = null;
         if (!m_initializedSubdirectories)
            return false;

         FileCacheEntry entry = null;
         // Only existing entries can be reloaded; use ProvideCopy for a file that is not cached
         // yet.
         if (!m_cachedFiles.TryGetValue(fullPath, out entry))
            return false;

         // There could be a difference here between (a) the original file may have been updated, but the updated file has been cached before,
         // and (b) the original file may have been updated, but the updated file has not been cached before. Need to be aware of this.
         // Also, (c) sometimes the updated original file may exist at a pending location; we may decide to update to or revert to it later.
         // Need to be aware of this.
         bool gettingRevertedCopy = (fullUpdatedPath == null);
         if (gettingRevertedCopy)
            fullUpdatedPath = fullPath;

         // The date and size are read from the file actually copied, which may be the updated
         // path, but the entry stays keyed by fullPath.
         Tuple<DateTime, Int64> modifiedTracker = getFileInfo(fullUpdatedPath);
         if (modifiedTracker == null)
            return false;

         // The new copy is written under a new random name before the old copy is touched, so a
         // failed copy leaves the existing entry and file unchanged.
         string fullReloadedPath = updateCopy(fullPath, entry, fullUpdatedPath, modifiedTracker.Item1, modifiedTracker.Item2);
         if (fullReloadedPath == null)
            return false;

         fullPathOfCopy = fullReloadedPath;
         modified = modifiedTracker.Item1;
         fileSizeBytes = modifiedTracker.Item2;
         return true;
      }

      /// <summary>
      /// Undo an update to an existing cached copy of a file.
      /// </summary>
      /// <param name="fullPath">The full path of the original file.</param>
      /// <returns>The full path of the reverted file; null if the revert fails.</returns>
      public string ReloadCopyRevert(string fullPath)
      {
         // Always returns null whether or not the path is cached.
         FileCacheEntry entry = null;
         if (m_cachedFiles.TryGetValue(fullPath, out entry))
            return null; // Currently not tracking the locations of reverts.

         return null;
      }

      /// <summary>
      /// Delete scheduled files after a reload. We do this separately from the copying so that we minimize the time during which the Navisworks errors log is locked.
      /// </summary>
      public void ReloadFinishDeleting()
      {
         // A failed delete is only logged and its item is still cleared, so nothing is retried.
         foreach (Tuple<string, string> fileToDelete in m_filesToDelete)
            deleteFile(fileToDelete.Item1, fileToDelete.Item2);
         m_filesToDelete.Clear();
      }

      /// <summary>
      /// Change a key of an existing cached copy of a file. This is useful for changing NW log file keys from our format to the user's format.
      /// </summary>
      /// <param name="key">The cache key.</param>
      /// <param name="replacementKey">The cache key to replace the old cache key.</param>
      /// <returns>True if the change succeeds.</returns>
      public bool ChangeKey(string key, string replacementKey)
      {
         if (key == null || replacementKey == null)
            return false;

         // The change is refused if the replacement key already exists, so an existing entry is
         // never overwritten.
         if (m_cachedFiles.ContainsKey(replacementKey))
            return false;

         FileCacheEntry entry = null;
         if (m_cachedFiles.TryGetValue(key, out entry))
         {
            m_cachedFiles.Remove(key);
            m_cachedFiles.Add(replacementKey, entry);
            return true;
         }
         return false;
      }

      /// <summary>
      /// Makes a new copy and caches it.
      /// </summary>
      /// <param name="fullPath">The path to the file to copy.</param>
      /// <param name="modified">The date when the file was last modified; passed out.</param>
      /// <param name="fileSizeBytes">The file size of the file in bytes; passed out.</param>
      /// <returns>The full path to the cached copy of the file if success; null if not.</returns>
      private string makeNewCopy(string fullPath, ref DateTime modified, ref Int64 fileSizeBytes)
      {
         // getFileInfo returns null on failure; then nothing is copied and no entry is made.
         var info = getFileInfo(fullPath);
         if (info != null)
         {
            string fullPathOfCopy = makeNewCopy(fullPath, info.Item1, info.Item2);
            if (fullPathOfCopy != null)
            {
               modified = info.Item1;
               fileSizeBytes = info.Item2;
            }
            return fullPathOfCopy;
         }
         return null;
      }

      /// <summary>
      /// Makes a new copy and caches it, given the modification info of the file.
      /// </summary>
      /// <param name="fullPath">The path to the original file to copy.</param>
      /// <param name="modified">The date when the original file was last modified.</param>
      /// <param name="sizeBytes">The file size of the file in bytes.</param>
      /// <returns>The full path to the cached copy of the file if success; null if not.</returns>
      private string makeNewCopy(string fullPath, DateTime modified, Int64 sizeBytes) {
         string fileName = getNewFileName(fullPath, m_fullPathToDirectoryForCopies);
         if (fileName == null)
            return null;

         string fullPathOfNewCopy = Path.Combine(m_fullPathToDirectoryForCopies, fileName);
         if (!copyFile(fullPath, fullPathOfNewCopy))
            return null;

         FileCacheEntry entry = new FileCacheEntry(fileName, modified, sizeBytes);
         // The caller reaches this only after a cache miss, so the indexer adds an entry rather
         // than replacing one.
         m_cachedFiles[fullPath] = entry; // guaranteed not to exist
         return fullPathOfNewCopy;
      }

      /// <summary>
      /// Updates a copy, already in the cache.
      /// </summary>
      /// <param name="fullPath">The path to the original file to be replaced.</param>
      /// <param name="entry">An existing FileCacheEntry.</param>
      /// <param name="fullUpdatedPath">The full path to the replacement for the original file on disk.</param>
      /// <param name="updatedModified">The last modified date of the updated file.</param>
      /// <param name="updatedSizeBytes">The file size in bytes of the updated file.</param>
      /// <returns>The full path to the cached copy of the updated file if success; null if not.</returns>
      private string updateCopy(string fullPath, FileCacheEntry entry, string fullUpdatedPath, DateTime updatedModified, Int64 updatedSizeBytes) {
         string fileName = getNewFileName(fullUpdatedPath, m_fullPathToDirectoryForCopies);
         if (fileName == null)
            return null;
         string fullPathOfNewCopy = Path.Combine(m_fullPathToDirectoryForCopies, fileName);
         if (!copyFile(fullUpdatedPath, fullPathOfNewCopy))
            return null;

         string fullPathOfOldCopy = Path.Combine(m_fullPathToDirectoryForCopies, entry.fileName);
         // The old copy's deletion is deferred until ReloadFinishDeleting, so its file stays on
         // disk until that is called.
         deleteFile(fullPathOfOldCopy, fullPath, false);

         // The entry object is changed in place, so the dictionary needs no update.
         entry.fileName = fileName;
         entry.modified = updatedModified;
         entry.fileSizeBytes = updatedSizeBytes;
         
         return fullPathOfNewCopy;
      }
         

      /// <summary>
      /// This is helper function to clean out all files and directories within these subdirectories.
      /// </summary>
      /// <param name="pathToDirectory">String of data directory to clean.</param>
      /// <returns>True if the cache was successfully cleaned, false if not.</returns>
      public static bool CleanDirectory(string pathToDirectory)
      {
         DirectoryInfo di = null;
         try
         {
            if (!Directory.Exists(pathToDirectory))
               return true;

            di = new DirectoryInfo(pathToDirectory);
         }
         catch (System.Exception e) // Catch an unexpected exception.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: unexpected exception when cleaning: " + pathToDirectory);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            return false;
         }

         // Despite its name, success is set to true when something fails; the method returns its
         // negation.
         bool success = false;
         foreach (FileInfo fi in di.GetFiles())
         {
            try
            {
               var attributes = fi.Attributes; // clear the read-only flag.
               if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                  fi.Attributes = (attributes & (~FileAttributes.ReadOnly));
               fi.Delete();
            }
            catch (Autodesk.Revit.Exceptions.IOException ioe)
            {
               CoordinationModelDBApplication.WriteJournalComment("IOException: " + ioe.Message);
               success = true;
            }
            catch (System.Exception e)
            {
               CoordinationModelDBApplication.WriteJournalComment("Exception: " + e.Message);
               success = true;
            }
         }

         foreach (DirectoryInfo dir in di.GetDirectories())
         {
            // Short-circuit evaluation: once a failure has been recorded, later subdirectories are
            // not cleaned at all.
            success = success || !CleanDirectory(dir.FullName);
         }

         try
         {
            var attributes = di.Attributes; // clear the read-only flag.
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
               di.Attributes = (attributes & (~FileAttributes.ReadOnly));
            // A directory that still holds a file that failed to delete cannot be removed; that is
            // logged and reported as a failure.
            di.Delete();
         }
         catch (Autodesk.Revit.Exceptions.IOException ioe)
         {
            CoordinationModelDBApplication.WriteJournalComment("IOException: " + ioe.Message);
            success = true;
         }
         catch (System.Exception e)
         {
            CoordinationModelDBApplication.WriteJournalComment("Exception: " + e.Message);
            success = true;
         }

         return !success;
      }

      /// <summary>
      /// Wrapper for System.File.Copy.
      /// </summary>
      /// <param name="fullPathFrom">Full path to file to copy.</param>
      /// <param name="fullPathTo">Full path to destination copy location.</param>
      /// <returns>True if the copy succeeded, false if the copying failed.</returns>
      private bool copyFile(string fullPathFrom, string fullPathTo)
      {
         try
         {
            // Without the overwrite argument File.Copy throws if the target exists; getNewFileName
            // has only checked that the name was free.
            System.IO.File.Copy(fullPathFrom, fullPathTo);
         }
         catch (Autodesk.Revit.Exceptions.IOException e) // I/O exceptions might occur.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: I/O exception when copying file: " + fullPathFrom);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            return false;
         }
         catch (System.Exception e) // Catch non-I/O as well.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: unexpected exception when copying file: " + fullPathFrom);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Helper function to log deletion of a file.
      /// </summary>
      /// <param name="fullPath">Full path of file to delete.</param>
      /// <param name="origFullPathForMessage">Full path of original file; for messages only.</param>
      /// <param name="now">If true, delete immediately; if false, schedule for deletion later.</param>
      private void deleteFile(string fullPath, string origFullPathForMessage, bool now = true)
      {
         if (!now)
         {
            // The tag is appended without a space, so deferred log messages read like
            // "path(deferred)".
            m_filesToDelete.Add(new Tuple<string, string>(fullPath, origFullPathForMessage + "(deferred)"));
            return;
         }

         try
         {
            // Read-only is cleared first because File.Delete fails on read-only files.
            var attributes = File.GetAttributes(fullPath); // clear the read-only flag.
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
               File.SetAttributes(fullPath, (attributes & (~FileAttributes.ReadOnly)));
            System.IO.File.Delete(fullPath);
         }
         catch (Autodesk.Revit.Exceptions.IOException e)
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: I/O exception when deleting copy of file: " + origFullPathForMessage);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
         }
         catch (System.Exception e)
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: unexpected exception when deleting copy of file: " + origFullPathForMessage);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
         }
      }

      /// <summary>
      /// Information obtained from a file's data.
      /// </summary>
      /// <param name="fullPath">Full path of file to access.</param>
      /// <returns>A Tuple of DateTime (last write time), and Int64 (file size) if the file exists, null if it does not.</returns>
      private Tuple<DateTime, Int64> getFileInfo(string fullPath)
      {
         try
         {
            // Both values describe the original file. If the path does not exist, reading the
            // length throws, and null is returned.
            FileInfo info = new FileInfo(fullPath);
            return new Tuple<DateTime, Int64>(info.LastWriteTime, info.Length);
         }
         catch (Autodesk.Revit.Exceptions.IOException e) // I/O exceptions might occur.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: I/O exception when accessing file: " + fullPath);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
         }
         catch (System.Exception e) // Catch non-I/O as well.
         {
            string message = e.Message;

            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: unexpected exception when accessing file: " + fullPath);
            CoordinationModelDBApplication.WriteJournalComment("CoordinationModel FileCache: exception message: " + message);
         }

         return null;
      }

      /// <summary>
      /// Function to get a new file name that doesn't match existing names uniquely, with not too many attempts.
      /// </summary>
      /// <param name="fullPath">The original file's full path name.</param>
      /// <param name="destinationDir">The directory into which to place the file.</param>
      /// <returns>The new file name if successful; null if not.</returns>
      private string getNewFileName(string fullPath, string destinationDir)
      {
         // At most 10 random names are tried; if all are taken, null is returned and the copy
         // fails.
         int iteration = 10;
         string fileName = System.IO.Path.GetFileName(fullPath);
         string extension = Path.GetExtension(fullPath);
         try
         {
            while (iteration > 0)
            {
               --iteration;
               string alternateFileName = Path.GetRandomFileName();
               string newFileName = null;
               if (debugUseRealFileNames)
                  newFileName = Path.GetFileNameWithoutExtension(alternateFileName) + fileName;
               else
                  newFileName = Path.ChangeExtension(alternateFileName, extension);
               if (!File.Exists(Path.Combine(destinationDir, newFileName)))
               {
                  return newFileName;
               }
            }
         }
         catch (Autodesk.Revit.Exceptions.IOException e) // I/O exceptions might occur.
         {
           CoordinationModelDBApplication.WriteJournalComment("IOException: " + e.Message);
         }

         return null;
      }

      /// <summary>
      /// Function to get a new directory name that doesn't match existing names uniquely, with not too many attempts.
      /// </summary>
      /// <param name="fullPathParent">The parent directory's full path.</param>
      /// <returns>The new directory name if successful; null if not.</returns>
      private static string getNewDirectoryName(string fullPathParent)
      {
         int iteration = 10;
         try
         {
            while (iteration > 0)
            {
               --iteration;
               // The extension is removed from the random name so the directory name has no dot.
               string alternateDirectoryName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
               if (!Directory.Exists(Path.Combine(fullPathParent, alternateDirectoryName)))
               {
                  return alternateDirectoryName;
               }
            }
         }
         catch (Autodesk.Revit.Exceptions.IOException e) // I/O exceptions might occur.
         {
            CoordinationModelDBApplication.WriteJournalComment("IOException: " + e.Message);
         }

         return null;
      }

      /// <summary>
      /// Helper function to clean up unneeded directories.
      /// </summary>
      /// <param name="current">Current value to compare to data structure. If we change the subdirectories data structure, we must change this function.</param>
      /// <param name="currentpath">Current full path in the chain of subdirectories.</param>
      /// <returns>True if the directory has been removed, false if not.</returns>
      private bool cleanupDirectoriesHelper(int current, string currentpath)
      {
         // The directory should have been cleared out prior to making this call.
         // In that case, if there are entries for the directory, we don't want to remove the directory.
         if (current > m_subdirectories.Count - 1 || currentpath == null)
            return false;

         // There shouldn't normally be subdirectory files, since they were created in
         // this session when generating this cache. If there are, we don't remove the directories.
         if (current == m_subdirectories.Count - 1)
         {
            if (Directory.GetFiles(currentpath).Length == 0 && Directory.GetDirectories(currentpath).Length == 0)
            {
               Directory.Delete(currentpath);
               return true;
            }
            return false;
         }

         // Recursion goes to the deepest level first; a parent is deleted only after its child has
         // been removed and it is empty.
         bool success = cleanupDirectoriesHelper(current+1, Path.Combine(currentpath, m_subdirectories[current + 1]));
         if (success && Directory.GetFiles(currentpath).Length == 0 && Directory.GetDirectories(currentpath).Length == 0)
         {
            Directory.Delete(currentpath);
            return true;
         }
         return false;
      }
   }
}
