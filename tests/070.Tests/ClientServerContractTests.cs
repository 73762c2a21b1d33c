/*
 * Checks the client-server contract from four sides: the lock-option bit arithmetic and its string
 * form, binary round trips of an access token and of user names, and an atomic-write stream that
 * reports a backup it cannot create. Each test builds its input in memory or in a fresh temp
 * folder, so the tests share no state.
 */
using System.IO;
using System.Text;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Locks;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;
using Autodesk.Revit.RS.Common.ClientServer.Helper.Utils;
using Xunit;

namespace ClientServer.Tests
{
    public class ClientServerContractTests
    {
        [Fact]
        public void NonExclusiveLockIsIncludedInTheExclusiveOneAndNamesRoundTrip()
        {
            // Combines the exclusive write flag with the non-exclusive modifier bit, which the
            // asserts below treat as a weaker variant of plain write.
            uint nonExclusiveWrite = (uint)(ModelLockOption.LockWrite | ModelLockOption.LockNonExclusiveReadOrWrite);

            // The first argument is included in the second: a non-exclusive write is covered by an
            // exclusive write, and the reverse, checked next, is false.
            Assert.True(ModelLockOptionUtils.IsModelLockOptionIncluded(nonExclusiveWrite, (uint)ModelLockOption.LockWrite));
            Assert.False(ModelLockOptionUtils.IsModelLockOptionIncluded((uint)ModelLockOption.LockWrite, nonExclusiveWrite));
            // Converting to exclusive strips the modifier bit and leaves LockWrite alone.
            Assert.Equal((uint)ModelLockOption.LockWrite, ModelLockOptionUtils.ConvertModelLockOptionToExclusive(nonExclusiveWrite));
            // Flag names are joined with no separator, and the next line checks that parsing that
            // string gives back the same bits.
            Assert.Equal("LockWriteLockNonExclusiveReadOrWrite", ModelLockOptionUtils.LockOptionToString(nonExclusiveWrite));
            Assert.Equal(nonExclusiveWrite, ModelLockOptionUtils.StringToLockOption("LockWriteLockNonExclusiveReadOrWrite"));
        }

        [Fact]
        public void AccessTokenIsReadBackFromTheWire()
        {
            var guid = new GUIDValue(new System.Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff"));
            var stream = new MemoryStream();
            // Both the access guid and an episode guid made from the same value are written, but
            // only the access guid is checked after reading.
            new ModelDataAccessToken(guid, new EpisodeGuid(guid)).serialize(new BinaryWriter(stream));

            // Without the rewind the reader would start at the end of what was just written.
            stream.Position = 0;
            var token = new ModelDataAccessToken();
            token.deserialize(new BinaryReader(stream));

            Assert.Equal(guid, token.AccessGuid);
        }

        [Fact]
        public void UserNamesCrossTheWireAsLengthAndUtf16AndNoOneAsZero()
        {
            var stream = new MemoryStream();
            // Encoding.Unicode is UTF-16 little-endian, and leaveOpen keeps the stream usable for
            // the Position reset and the reader after the writer is disposed.
            using (var writer = new BinaryWriter(stream, Encoding.Unicode, leaveOpen: true))
            {
                new UserName("Bob").serialize(writer);
                new UserName().serialize(writer);
            }

            // The count 3 is the number of characters, not the 6 bytes they take, and each
            // character is written low byte first; the final 0 is the empty name, written as a
            // zero count with no characters.
            Assert.Equal(new byte[] { 3, (byte)'B', 0, (byte)'o', 0, (byte)'b', 0, 0 }, stream.ToArray());
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            var bob = new UserName();
            bob.deserialize(reader);
            // Starting from a non-empty name shows that reading a zero count resets the name to
            // no-one rather than keeping "x".
            var noOne = new UserName("x");
            noOne.deserialize(reader);
            Assert.Equal(new UserName("Bob"), bob);
            Assert.True(noOne.isNoOne());
        }

        [Fact]
        public void AtomWriteReportsABackupThatCannotBeMade()
        {
            string dir = Path.Combine(Path.GetTempPath(), "070-" + System.Guid.NewGuid().ToString("N"));
            // A folder already holds the backup's name, so the backup file cannot be created.
            Directory.CreateDirectory(Path.Combine(dir, "~3_459.rws.bak"));
            try
            {
                // beginAtomWrite is expected to return false rather than throw when the backup
                // cannot be made.
                using (var stream = new AtomFileStream(Path.Combine(dir, "3_459.rws"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.False(stream.beginAtomWrite());
                }
            }
            finally
            {
                // The recursive delete removes the blocking folder and the data file, and it runs
                // even when the assert fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
