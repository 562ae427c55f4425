/*
 * Runs Peachtree conversions through QBDTConversionMangaer on a background thread, each test in
 * its own application domain via Isolation.Run, and checks the company file left behind and the
 * job statuses published during the run. Data builds a fresh temp folder, declares the FenriVex
 * installation, points the logger there and subscribes to status events. It collects them in the
 * shared statuses list, which PeachtreeConversionTests also reads. The cancel test loads the
 * Peachtree company first; the refused-login test passes a wrong password instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;
using QBDTConversionToolLib;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    // Conversions through QBDTConversionMangaer as the wizard runs them, into the FenriVex stand-in.
    public class ConversionManagerTests
    {
        /// <summary>
        /// Static, so in each test's application domain it starts empty and gathers every status
        /// published there. The handler locks it because the conversion runs on another thread.
        /// </summary>
        internal static readonly List<Proinfo> statuses = new List<Proinfo>();

        // What the wizard hands the conversion manager for a Peachtree source; opens the log and listens to the statuses.
        internal static ConversionData Data(string name, string password)
        {
            string dir = Path.Combine(Path.GetTempPath(), "conversion-" + name);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "QBW32.EXE");
            FenriVex.Installation.Declare(28, "pro", "FenriVex Pro 2018", exe);
            Logger.LoggerInstance.SetWorkingDirectory(dir);
            JobStatusPublishingCalss.OnProEvent += (s, e) => { lock (statuses) statuses.Add(e.GetEventData()); };
            return new ConversionData
            {
                peachtreeInfo = new PeachtreeInfo { DBName = "Peachtree", DBUserName = "peachtree", DBPassword = password },
                PTCompanyName = "Bellwether", QBCompanyFile = Path.Combine(dir, name + ".QBW"), QBWExePath = exe, MajVersion = 28, Flavor = "pro",
                DataConversionLevel = new DataConversionLevel { List_Transactions = 0x7E, ImportAllHistoricalTr = true }, LogFileToUse = dir, QBDataLog = true
            };
        }

        [Fact]
        public void CancelStopsReaderAndConverter() { Isolation.Run(Cancel); }

        static void Cancel()
        {
            PeachtreeReaderTests.LoadCompany();
            ConversionData data = Data("cancel", "peach");
            QBDTConversionMangaer mgr = new QBDTConversionMangaer(data, SourceTypes.Peachtree);
            Assert.True(mgr.InitializeConversion());
            bool? done = null;
            Thread run = new Thread(() => done = mgr.StartConversionEngine()) { IsBackground = true };
            run.Start();
            // Gives the engine a second to get going before cancelling. The engine must then
            // return false within 60 seconds, with no CustomerRet stored and no JOB_COMPLETED
            // status.
            Thread.Sleep(1000);
            mgr.CancelConverion(true);
            Assert.True(run.Join(TimeSpan.FromSeconds(60)), "the conversion did not stop");
            Assert.False(done);
            Assert.Empty(XDocument.Load(data.QBCompanyFile).Root.Elements("CustomerRet"));
            Assert.DoesNotContain(statuses, p => p.JobStatus == JOB_STATUS.JOB_COMPLETED);
        }

        [Fact]
        public void RefusedPeachtreeLoginEndsWithoutHanging() { Isolation.Run(RefusedLogin); }

        static void RefusedLogin()
        {
            // No LoadCompany here: the wrong password should fail the Peachtree login, and the run
            // must still end within 60 seconds with the accounts-extraction error status.
            ConversionData data = Data("refused", "wrong");
            QBDTConversionMangaer mgr = new QBDTConversionMangaer(data, SourceTypes.Peachtree);
            Assert.True(mgr.InitializeConversion());
            Thread run = new Thread(() => mgr.StartConversionEngine()) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(TimeSpan.FromSeconds(60)), "the conversion hung");
            Assert.Contains(statuses, p => p.JobStatus == JOB_STATUS.JOB_ERROR && p.UserMsg == "Failed extract Accounts from Peachtree Data base");
            Assert.Empty(XDocument.Load(data.QBCompanyFile).Root.Elements("CustomerRet"));
        }
    }
}
