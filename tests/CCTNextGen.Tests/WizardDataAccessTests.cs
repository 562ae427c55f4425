/*
 * Exercises the data access classes behind the wizard screens against registry entries, an ODBC
 * DSN and export files that the tests create themselves. Declare writes a product installation
 * entry and returns its registry key path, which the product listing then reads back. Login resets
 * the DSN's Company table to one row and fills in the DSN settings as the login screen would,
 * leaving validation to the caller. The export tests reuse WriteExport from the reader tests.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using CCTNextGen.DataAccess.Peachtree;
using CCTNextGen.DataAccess.QBDT;
using CCTNextGen.DataAccess.QBO;
using CCTNextGen.Model;
using Microsoft.Win32;
using Utilities;
using Xunit;

namespace CCTNextGen.Tests
{
    // The data access under the wizard's screens: FenriVex products, the Peachtree login, the QBO export.
    public class WizardDataAccessTests
    {
        // The log file is opened once (the data access logs)
        static WizardDataAccessTests()
        {
            Logger.LoggerInstance.SetWorkingDirectory(Path.GetTempPath());
        }

        static string Declare(short majorVersion, string product)
        {
            // The same major version and "pro" flavor are passed to KeyPath, so the returned path
            // is the key just written.
            FenriVex.Installation.Declare(majorVersion, "pro", product, Path.Combine(Path.GetTempPath(), "QBW32.EXE"));
            return FenriVex.Installation.KeyPath(majorVersion, "pro");
        }

        [Fact]
        public void ListsTheInstalledFenriVexProduct()
        {
            Declare(28, "FenriVex Pro 2018");
            QBDTCompanyInfo info = new QBDTCompanyInfo();
            // The version text only has to contain the product name, so other products appearing
            // in the same text do not fail the check.
            Assert.Contains("FenriVex Pro 2018", info.GetQBCompanyInfo().QBVersion);
            // Find returns null when no product has this name, and the next line would then throw
            // instead of reporting a mismatch.
            QBDTInstationInfoCalss product = info.GetQBInfoUtility.GetQBDTProductInfo.Find(p => p.QBProductName == "FenriVex Pro 2018");
            Assert.Equal(new object[] { "pro", (short)28 }, new object[] { product.Flavor, product.MajorVersion });
        }

        [Fact]
        public void AProductWithoutItsRegistryNameIsLeftOut()
        {
            // The key is opened writable (second argument true) so that the Product value can be
            // deleted. The entry keeps its other values, so the missing name alone must be what
            // drops it from the list.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Declare(29, "FenriVex Pro 2019"), true))
                key.DeleteValue("Product");
            // The product is checked by major version 29 because its name is no longer there to
            // match.
            Assert.DoesNotContain(new QBDTCompanyInfo().GetQBInfoUtility.GetQBDTProductInfo, p => p.MajorVersion == 29);
        }

        // Logs into the stand-in DSN (stubs/peachtree) as the Peachtree screen does once the DSN is made.
        static DSNSetupClass Login(string password)
        {
            PeachtreeReaderTests.UseStandInDsn();
            // These credentials are fixed and do not depend on the password under test, so the
            // table is reset even when the login is meant to fail.
            using (OdbcConnection conn = new OdbcConnection("DSN=Peachtree;UID=peachtree;PWD=peach;"))
            {
                conn.Open();
                // Deleting first leaves exactly one Company row, whatever earlier tests inserted.
                new OdbcCommand("DELETE FROM Company", conn).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO Company (CompanyName, IsCashBasis) VALUES ('Bellwether Garden Supply', 0)", conn).ExecuteNonQuery();
            }
            DSNSetupClass setup = new DSNSetupClass();
            DataBaseInfo db = setup.GetDSNInfo();
            db.DBName = "Peachtree";
            db.DBUserName = "peachtree";
            // Only the password varies between callers; the validation itself runs later, in
            // ValidateAndGetCompanyName.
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
            // The expected message contains a newline followed by a space, so it must match
            // character for character.
            Assert.Equal("Your user name or password is incorrect.\n Please try again.", setup.GetDSNInfo().DBErrorStatus);
            // A failed login leaves the company name null rather than an empty string.
            Assert.Null(setup.GetDSNInfo().ComanyName);
        }

        [Fact]
        public void ReadsTheQBOExportsCompanyName()
        {
            string file = QBOReaderTests.WriteExport("wizard-export", new Dictionary<string, string>());
            // An empty row map still yields a full export, whose fixed company element supplies
            // Test Co.
            Assert.Equal("Test Co", new Company().GetCompanyName(file));
        }

        [Fact]
        public void RefusesAFileThatIsNotAQBOExport()
        {
            string file = Path.Combine(Path.GetTempPath(), "wizard-not-export.xml");
            File.WriteAllText(file, "<Invoices><Invoice /></Invoices>");
            // A root other than the export element makes GetCompanyName return null.
            Assert.Null(new Company().GetCompanyName(file));
        }
    }
}
