/*
 * Tests for the Commons library, run by xUnit: INF files written, read back and refused when not
 * INI text, child logs linked to a parent, values cached only inside a session, a French long-date
 * format, and an id repository read from two threads. Each test builds its own objects, and the
 * file tests work on a temp file that a finally block deletes.
 */
using System;
using System.IO;
using Commons;
using Commons.Logging;
using Xunit;

namespace ZENBELIO.Tests.Base
{
    public class CommonsTests
    {
        [Fact]
        public void InfFile_RoundTrip_KeepsSectionsAndKeys()
        {
            // GetTempFileName creates an empty file, so Write overwrites it, and the finally block
            // removes it even when an assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                var inf = new InfFile();
                inf.SetValue("Versions", "Data", "1.54");
                // The value holds an accented letter and a backslash, so the round trip must bring
                // both back as they were written.
                inf.SetValue("Files", "Directory", @"Dossier Élise\2025");
                inf.Write(path);

                var read = new InfFile();
                read.Read(path);
                Assert.Equal("1.54", read.GetValue("Versions", "Data", "1.0"));
                Assert.Equal(@"Dossier Élise\2025", read.GetValue("Files", "Directory", ""));
                // A key that was never written gives back the default passed in, here
                // "client.data".
                Assert.Equal("client.data", read.GetValue("Files", "Client", "client.data"));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void InfFile_Read_NonIniContent_ThrowsInvalidInfFileException()
        {
            // ClientManager.IsValid (and so the converter's RequiresConversion) rests on this.
            string path = Path.GetTempFileName();
            try
            {
                // Bytes with zeros and a byte above 0x7F are not INI text: Read must throw this
                // specific exception instead of returning an empty file.
                File.WriteAllBytes(path, new byte[] { 0, 1, 2, 0x41, 0x42, 10, 0xFF, 0 });
                Assert.Throws<InvalidInfFileException>(() => new InfFile().Read(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void Log_ChildLog_IsAttachedToItsParentAndKeepsItsOwnItems()
        {
            var chiffrierLog = new Log();
            Log sectionLog = chiffrierLog.CreateChildLog();
            sectionLog.Add(LogItem.Create("Section", "modifiée"));

            // The child points to its parent and appears in the parent's Children, but the item
            // added to the child is not among the parent's own items: the parent stays empty and
            // the child holds one.
            Assert.Same(chiffrierLog, sectionLog.Parent);
            Assert.Contains(sectionLog, chiffrierLog.Children);
            Assert.Empty(chiffrierLog);
            Assert.Single(sectionLog);
        }

        [Fact]
        public void SessionCache_ValueIsKeptOnlyWhileASessionIsOpen()
        {
            var manager = new SessionCacheManager();
            ISessionCacheValue<string> titre = manager.BuildChachedValue<string>();

            // Outside any session the value is not kept, so IsValueValid stays false right after
            // CacheValue.
            titre.CacheValue("hors session");
            Assert.False(titre.IsValueValid);

            using (manager.GetSessionHandle())
            {
                titre.CacheValue("Bilan");
                // A nested handle opened and disposed inside the outer one does not end the
                // session, so the value is still valid and readable afterwards.
                using (manager.GetSessionHandle()) { }
                Assert.True(titre.IsValueValid);
                Assert.Equal("Bilan", titre.Value);
            }
            // Disposing the outer handle ends the session and drops the cached value.
            Assert.False(titre.IsValueValid);
        }

        [Fact]
        public void LongDateStringFormatter_LDO_WritesFrenchOrdinalDate()
        {
            var formatter = new LongDateStringFormatter();
            // LDO writes day 1 as the ordinal "1er" and the month in French, while day 31 is
            // written as a plain number.
            Assert.Equal("au 1er janvier 2021", string.Format(formatter, "au {0:LDO}", new DateTime(2021, 1, 1)));
            Assert.Equal("31 décembre 2021", string.Format(formatter, "{0:LDO}", new DateTime(2021, 12, 31)));
        }

        // Ids are read while another thread adds values: every read answers, with the same id.
        [Fact]
        public void IdRepository_ReadsWhileAnotherThreadAdds()
        {
            var repository = new Commons.Serialization.IdRepository<object>();
            object known = new object();
            // Get with an object returns its id, giving one on first sight; Get with a Guid
            // returns the object, or default for an unknown id.
            Guid id = repository.Get(known);
            // failure carries any exception out of the adder thread so it can be asserted on the
            // test thread; done stops the adder's loop.
            Exception failure = null;
            bool done = false;
            var adder = new System.Threading.Thread(() =>
            {
                try { while (!done) repository.Get(new object()); }
                catch (Exception e) { failure = e; }
            });
            adder.Start();
            try
            {
                // The loop also stops early once the adder has failed, so the failure is reported
                // instead of more reads.
                for (int i = 0; i < 500 && failure == null; i++)
                {
                    Assert.Equal(id, repository.Get(known));
                    Assert.Equal(default(object), repository.Get(Guid.NewGuid()));
                }
            }
            finally { done = true; adder.Join(); }
            // The finally block has already joined the adder, so failure can no longer change when
            // it is checked here.
            Assert.Null(failure);
        }
    }
}
