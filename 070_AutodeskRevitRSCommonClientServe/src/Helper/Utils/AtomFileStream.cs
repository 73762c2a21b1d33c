using System;
using System.IO;


namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Utils
{
    /// <summary>
    /// The class of file stream which can be used to do atom write to avoid file corruption.
    /// It uses a backup file which contains the content of current file and new write data will first be stored in the current file.
    /// Before calling EndAtomWrite, if any exception or power down happens, it will be captured and the content of the current file
    /// will revert to the backup file stream.
    /// Only after EndAtomWrite is called successfully, the backup file is deleted and this FileStream starts to NOT be atomic.
    /// </summary>
	public class AtomFileStream : FileStream
	{
		/// <summary>
		/// This factory is a public static field so that tests or callers can replace how instances
		/// are created. The replacement affects every later user in the process.
		/// </summary>
		public static Func<string, FileMode, FileAccess, FileShare, AtomFileStream> StreamConstructingFunc =
			((fileName, fileMode, fileAccess, fileShare) => new AtomFileStream(fileName, fileMode, fileAccess, fileShare));
        const string BACKUP_PREFIX = "~";
        const string BACKUP_EXTENSION = ".bak";
        const int READBUFFER_LENGTH = 4 * 1024;

        string mBackupFilePath;
        AtomFileStatus mStatus;
        FileStream mBackupFileStream;
        long mOriginalPosition;

        /// <summary>
        /// C'tor same as the FileStream
        /// </summary>
        public AtomFileStream(string filePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(filePath, fileMode, fileAccess, fileShare)
        {
            var fileName = Path.GetFileName(filePath);
			// The backup sits next to the target file. For example, "C:\d\3_459.rws" gets the
			// backup "C:\d\~3_459.rws.bak".
			mBackupFilePath = Path.Combine(Path.GetDirectoryName(filePath), BACKUP_PREFIX + fileName + BACKUP_EXTENSION);
            mStatus = AtomFileStatus.Success;
            mOriginalPosition = -1;
        }

        /// <summary>
        /// Overrides Write to capture exceptions and restore the backup file stream if fallback takes place
        /// </summary>
        public override void Write(byte[] array, int offset, int count)
        {
            try
            {
                base.Write(array, offset, count);
            }
            catch (Exception)
            {
                // The base write may already have changed part of the file, so its content is
                // rolled back to the backup before the original exception is rethrown. AtomStatus
                // records whether the rollback worked.
                restoreFromBackup();
                throw; //rethrow
            }
        }

        /// <summary>
        /// Overrides WriteByte to capture exceptions and restore the backup file stream if fallback takes place
        /// </summary>
        public override void WriteByte(byte value)
        {
            try
            {
                base.WriteByte(value);
            }
            catch (Exception)
            {
                restoreFromBackup();
                throw; //rethrow
            }
        }

        /// <summary>
        /// Overrides Flush to capture exceptions and restore the backup file stream if fallback takes place
        /// </summary>
        public override void Flush()
        {
            try
            {
                base.Flush();
            }
            catch (Exception)
            {
                restoreFromBackup();
                throw; //rethrow
            }
        }

        /// <summary>
        /// Used for testing 
        /// </summary>
        /// <exception cref="System.IO.IOException"></exception>
        public void FlushForTest()
        {
            try
            {
                base.Flush();
                throw new System.IO.IOException();
            }
            catch (Exception)
            {
                restoreFromBackup();
                throw; //rethrow
            }
        }

        /// <summary>
        /// Overrides Seek to capture exceptions and restore the backup file stream if fallback takes place
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            try
            {
                return base.Seek(offset, origin);
            }
            catch (Exception)
            {
                restoreFromBackup();
                throw; //rethrow
            }
        }

        /// <summary>
        /// Overrides Position to capture exceptions and restore the backup file stream if fallback takes place
        /// </summary>
        public override long Position
        {
            get
            {
                try
                {
                    return base.Position;
                }
                catch (Exception)
                {
                    restoreFromBackup();
                    throw; //rethrow
                }
            }
            set
            {
                try
                {
                    base.Position = value;
                }
                catch (Exception)
                {
                    restoreFromBackup();
                    throw; //rethrow
                }
            }
        }

        /// <summary>
        /// Closes the atomic (same as end atomic write), then close the inner file stream
        /// </summary>
        public override void Close()
        {
            // Closing always commits: pending data is flushed and the backup is deleted. Disposing
            // therefore ends atomicity too.
            try
            {
                endAtomWrite();
            }
            finally
            {
                deleteBackupIfExists();
                base.Close();
            }
        }

        /// <summary>
        /// Begins the atomic write by creating a backup of the current content, returns true if success, false otherwise
        /// </summary>
        public bool beginAtomWrite()
        {
            // After a failed backup there is no backup stream, so later failures cannot restore
            // anything: the caller learns it from the false result.
            return createBackup();
        }


        /// <summary>
        /// Ends the atomic write: flushes the data and deletes the backup
        /// </summary>
        public void endAtomWrite()
        {
            Flush();
            deleteBackupIfExists();
        }

        /// <summary>
        /// Creates a backup file having the data stored in current file, returns true if success, false otherwise
        /// </summary>
        bool createBackup()
        {
            // Any earlier backup is dropped first, so there is only ever one backup, holding the
            // content as of the latest begin.
            deleteBackupIfExists();
            // Buffered writes are flushed first so that the copy below reads what is actually on
            // disk.
            Flush();

            mOriginalPosition = base.Position;
            try
            {
                // The copy reads through base, not through the overrides, so a read error cannot
                // trigger a restore from a half-written backup.
                base.Position = 0;

                this.mBackupFileStream = new FileStream(mBackupFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

                byte[] b = new byte[READBUFFER_LENGTH];
                int bytesread = 0;
                while ((bytesread = base.Read(b, 0, READBUFFER_LENGTH)) > 0)
                {
                    mBackupFileStream.Write(b, 0, bytesread);
                }

                this.mBackupFileStream.Flush();
                // Position is put back so that the caller continues writing where it was before
                // the backup began.
                base.Position = mOriginalPosition;

                return true;
            }
            catch (Exception)
            {
                base.Position = mOriginalPosition;

                deleteBackupIfExists();

                return false;
            }
        }

        /// <summary>
        /// Deletes the backup file stream if exists
        /// </summary>
        void deleteBackupIfExists()
        {
            if (mBackupFileStream == null)
                return;

            // Resetting the position tells restoreFromBackup that there is no saved position to
            // return to.
            mOriginalPosition = -1;
            try
            {
                mBackupFileStream.Close();
                mBackupFileStream = null;
                File.Delete(mBackupFilePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restores the data from backup file stream if exists
        /// </summary>
        void restoreFromBackup()
        {
            if (mBackupFileStream == null)
                return;

            try
            {
                // The file is truncated before copying, so content written past the backup's
                // length does not survive the restore.
                base.SetLength(0);

                mBackupFileStream.Position = 0;

                byte[] b = new byte[READBUFFER_LENGTH];
                int bytesread = 0;
                while ((bytesread = mBackupFileStream.Read(b, 0, READBUFFER_LENGTH)) > 0)
                {
                    // This writes through base on purpose, so a failure here sets RestoreFailed
                    // instead of recursing into Write's restore.
                    base.Write(b, 0, bytesread);
                }

                // A saved position of 0 is skipped because the restored stream already ends at the
                // copied length. In that case the stream is left at the end of the restored data.
                if (mOriginalPosition > 0)
                {
                    //only set the position if it was set before - otherwise read position of the original file will be reset to 0, which was set in createBackup through this.Position=0
                    base.Position = mOriginalPosition;
                }

                mStatus = AtomFileStatus.RestoreSuccess;
            }
            catch (Exception)
            {
                mStatus = AtomFileStatus.RestoreFailed;
            }
        }

        /// <summary>
        /// Returns inner base file stream
        /// </summary>
        public FileStream BasicFileStream
        {
            get
            {
                // The base stream is this same object, so writes through it still go through the
                // overrides.
                return this;
            }
        }

        /// <summary>
        /// Returns AtomStatus
        /// </summary>
        public AtomFileStatus AtomStatus
        {
            get
            {
                return mStatus;
            }
        }
    }
}
