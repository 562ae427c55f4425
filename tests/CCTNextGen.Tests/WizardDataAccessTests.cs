using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using CCTNextGen.DataAccess.Peachtree;
using CCTNextGen.DataAccess.QBDT;
using CCTNextGen.DataAccess.QBO;
using CCTNextGen.Model;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    // The data access under the wizard's screens: FenriVex products, the Peachtree login, the QBO export.
    public class WizardDataAccessTests
    {
        static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            Logger.LoggerInstance.SetWorkingDirectory(Path.GetTempPath());
            return dir;
        }

        // QBDT Utilities.FindQb gets the finder by COM activation (CLSID), which Mono does not have; the finder
        // stand-in is asked here the way FindQb asks it, and its answer is turned into a product as FindQb does.
        static QBDTInstationInfoCalss Product(short majorVersion)
        {
            Root();
            FenriVex.Installation.Declare(28, "pro", "FenriVex Pro 2018", Path.Combine(Path.GetTempPath(), "QBW32.EXE"));
            QBInstanceFinder.IInstalledInstanceInfo found = new QBInstanceFinder.InstalledInstanceFinder().GetInstallation("pro", QBInstanceFinder.FLAVORMATCHTYPE.MATCH_FLAVOR, 28, QBInstanceFinder.VERSIONMATCHTYPE.EXACT_VERSION, QBInstanceFinder.VERSIONTYPE.MATCH_MAJOR_VERSION);
            return new QBDTInstationInfoCalss(found.flavor, found.stratum, majorVersion, found.exePath);
        }

        [Fact]
        public void ListsTheInstalledFenriVexProductByItsRegistryName()
        {
            QBDTInstationInfoCalss product = Product(28);
            Assert.Equal("FenriVex Pro 2018", product.QBProductName);
            Assert.Equal("pro", product.Flavor);
        }

        [Fact]
        public void AProductWithoutARegistryNameIsNotListed()
        {
            Exception e = Assert.Throws<Exception>(() => Product(29));
            Assert.Equal("failed find product name in registry", e.Message);
        }

        // Logs into the stand-in DSN (stubs/peachtree) as the Peachtree screen does once the DSN is made.
        static DSNSetupClass Login(string password)
        {
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(Root(), "stubs", "peachtree", "odbc.ini"));
            using (OdbcConnection conn = new OdbcConnection("DSN=Peachtree;UID=peachtree;PWD=peach;"))
            {
                conn.Open();
                new OdbcCommand("DELETE FROM Company", conn).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO Company (CompanyName, IsCashBasis) VALUES ('Bellwether Garden Supply', 0)", conn).ExecuteNonQuery();
            }
            DSNSetupClass setup = new DSNSetupClass();
            DataBaseInfo db = setup.GetDSNInfo();
            db.DBName = "Peachtree";
            db.DBUserName = "peachtree";
            db.DBPassword = password;
            return setup;
        }

        [Fact]
        public void PeachtreeLoginReadsTheCompanyName()
        {
            DSNSetupClass setup = Login("peach");
            Assert.True(setup.ValidateAndGetCompanyName());
            Assert.Equal("Bellwether Garden Supply", setup.GetDSNInfo().ComanyName);
        }

        [Fact]
        public void PeachtreeLoginWithAWrongPasswordFails()
        {
            DSNSetupClass setup = Login("wrong");
            Assert.False(setup.ValidateAndGetCompanyName());
            Assert.Equal("Your user name or password is incorrect.\n Please try again.", setup.GetDSNInfo().DBErrorStatus);
            Assert.Null(setup.GetDSNInfo().ComanyName);
        }

        [Fact]
        public void ReadsTheQBOExportsCompanyName()
        {
            string file = QBOReaderTests.WriteExport("wizard-export", new Dictionary<string, string>());
            Assert.Equal("Test Co", new Company().GetCompanyName(file));
        }

        [Fact]
        public void RefusesAFileThatIsNotAQBOExport()
        {
            string file = Path.Combine(Path.GetTempPath(), "wizard-not-export.xml");
            File.WriteAllText(file, "<Invoices><Invoice /></Invoices>");
            Assert.Null(new Company().GetCompanyName(file));
        }
    }
}
