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
    // Whole conversions through QBDTConversionMangaer, as the wizard runs them, into the FenriVex stand-in.
    public class ConversionManagerTests
    {
        readonly List<Proinfo> statuses = new List<Proinfo>();

        ConversionData Data(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "conversion-" + name);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "QBW32.EXE");
            FenriVex.Installation.Declare(28, "pro", "FenriVex Pro 2018", exe);
            Logger.LoggerInstance.SetWorkingDirectory(dir);
            ConversionData.CancelConversion = false;
            JobStatusPublishingCalss.OnProEvent += (s, e) => { lock (statuses) statuses.Add(e.GetEventData()); };
            return new ConversionData
            {
                peachtreeInfo = new PeachtreeInfo { DBName = "Peachtree", DBUserName = "peachtree", DBPassword = "peach" },
                PTCompanyName = "Bellwether", QBCompanyFile = Path.Combine(dir, name + ".QBW"), QBWExePath = exe, MajVersion = 28, Flavor = "pro",
                DataConversionLevel = new DataConversionLevel { List_Transactions = 0x7E, ImportAllHistoricalTr = true }, ConvertToQB = true, LogFileToUse = dir
            };
        }
    }
}
