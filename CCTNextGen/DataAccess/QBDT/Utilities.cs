/*
 * Searches for installed copies of the desktop product and classifies their edition. FindQb loops
 * over major versions 22 to 49 and every flavor in a fixed list, asks the QBInstanceFinder library
 * for an exact match, and wraps each hit in QBDTInstationInfoCalss, skipping failures.
 * isEnterpriseEdition takes one install and closes any running product process. It then registers
 * that install as server, reads its SKU name and maps flavor plus SKU to a small edition number.
 */
using CCTNextGen.View;
using QBDTConversionToolLib;
using System;
using System.Collections.Generic;
using static Utilities.Logger;

namespace CCTNextGen.DataAccess.QBDT
{
    public class Utilities
    {
        /// <summary>
        /// Search order for FindQBInstance; a flavor not listed here is never looked up.
        /// </summary>
        private string[] flavor = new string[] { "accountant", "belacct", "bel", "belcontractor", "belnonprofit", "belretail", "belwholesale", "belprofessional", "bookkeeper", "pro", "premier", "superpro", "contractor", "nonprofit", "retail", "professional", "wholesale" };
        private string flavor_belacct = "belacct";
        private string flavor_premieracct = "accountant";
        /// <summary>
        /// Filled at most once, because FindQBInstance only adds results while the list is empty.
        /// </summary>
        private List<QBDTInstationInfoCalss> _qbInstInfo = new List<QBDTInstationInfoCalss>();

        public List<QBDTInstationInfoCalss> GetQBDTProductInfo
        {
            get
            {
                return _qbInstInfo;
            }
        }

        public Utilities()
        {
        }

        private void FindQBInstance()
        {
            List<QBDTInstationInfoCalss> foundInstances = new List<QBDTInstationInfoCalss>();
            // Makes 28 versions × 17 flavors = 476 finder calls with a new finder each time;
            // library exceptions are swallowed, so a missing combination just moves on.
            for (short majorVersion = 22; majorVersion < 50; majorVersion++)
            {
                foreach (string flavorName in flavor)
                {
                    try
                    {
                        QBInstanceFinder.InstalledInstanceFinder finder = new QBInstanceFinder.InstalledInstanceFinder();
                        QBInstanceFinder.IInstalledInstanceInfo instanceInfo = finder.GetInstallation(flavorName, QBInstanceFinder.FLAVORMATCHTYPE.MATCH_FLAVOR, majorVersion, QBInstanceFinder.VERSIONMATCHTYPE.EXACT_VERSION, QBInstanceFinder.VERSIONTYPE.MATCH_MAJOR_VERSION);
                        if (instanceInfo != null)
                        {
                            // The constructor throws when no product name is found; that install
                            // is logged and left out.
                            try
                            {
                                QBDTInstationInfoCalss qbInfo = new QBDTInstationInfoCalss(instanceInfo.flavor, instanceInfo.stratum, instanceInfo.majorVersion, instanceInfo.exePath);
                                foundInstances.Add(qbInfo);
                            }
                            catch (Exception ex)
                            {
                                LoggerInstance.LogMessage(string.Format("Failed to find FenriVex company name: {0}", ex.Message), MsgType.Error);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // A later FindQb call searches again but keeps an existing non-empty list, so entries
            // are not duplicated.
            if (_qbInstInfo.Count == 0 && foundInstances.Count > 0)
            {
                _qbInstInfo.AddRange(foundInstances);
            }
        }

        public void FindQb()
        {
            FindQBInstance();
        }

        private void RegisterQBWServer(QBDTInstationInfoCalss qbdtInfo)
        {
            try
            {
                QBInstanceFinder.InstalledInstanceFinder finder;
                QBInstanceFinder.IInstalledInstanceInfo instanceInfo;
                finder = new QBInstanceFinder.InstalledInstanceFinder();
                instanceInfo = finder.GetInstallation(qbdtInfo.Flavor, QBInstanceFinder.FLAVORMATCHTYPE.MATCH_FLAVOR, qbdtInfo.MajorVersion, QBInstanceFinder.VERSIONMATCHTYPE.EXACT_VERSION, QBInstanceFinder.VERSIONTYPE.MATCH_MAJOR_VERSION);
                // Registers only when the finder returns the same exe path as the stored install,
                // so another install of the same flavor and version is left alone; errors are
                // ignored.
                if (instanceInfo == null || string.Compare(instanceInfo.exePath, qbdtInfo.QBWExePath) != 0)
                    return;
                instanceInfo.RegisterAsServer();
            }
            catch (Exception)
            {
            }
        }

        private string GetSKUName(QBDTInstationInfoCalss qbdtInfo)
        {
            // If the product is open, a modal dialog asks the user to close it. Through the WPF
            // dispatcher, the cursor is set to default while the dialog shows and back to wait
            // afterwards.
            if (QBDTConversionMangaer.isQBRunning())
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }));
                CCTNextGenMessageBox messageBox = new CCTNextGenMessageBox();
                messageBox.UpdateErrorMessage("FenriVex Desktop is open. Please close it and Click OK to continue", "Close FenriVex Desktop", ENUM_MSG_BUTTON_ICON.OK_WARRNING, false);
                messageBox.ShowDialog();
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                }));
            }
            // Close is called before registering and again after the SKU is read.
            QBDTConversionMangaer.CloseRunningQBProcess();
            RegisterQBWServer(qbdtInfo);
            string skuName = QBDTConversionMangaer.GetQBDTProductSkuName();
            QBDTConversionMangaer.CloseRunningQBProcess();
            return skuName;
        }

        /// <summary>
        /// Returns 0 unless flavor and SKU match: "bel" with a listed bel* SKU gives 1, "superpro"
        /// with a listed industry SKU gives 2, "belacct" with a bel* SKU gives 3, and "accountant"
        /// with "pro" or an industry SKU gives 4. Flavor compares are exact and case-sensitive, and
        /// only these four flavors trigger the SKU read.
        /// </summary>
        public int isEnterpriseEdition(QBDTInstationInfoCalss qbdtInfo)
        {
            int edition = 0;
            string[] enterpriseEditions = new string[] { "belcontractor", "belnonprofit", "belretail", "belwholesale", "belprofessional" };
            string[] premierEditions = new string[] { "contractor", "nonprofit", "retail", "professional", "wholesale" };
            if (qbdtInfo.Flavor == "bel")
            {
                string skuName = GetSKUName(qbdtInfo);
                // A null SKU counts as no match.
                if (skuName != null && isEditionExist(enterpriseEditions, skuName))
                {
                    edition = 1;
                }
            }
            else if (qbdtInfo.Flavor == flavor_belacct)
            {
                string[] enterpriseAccountantEditions = new string[] { "belcontractor", "belnonprofit", "belretail", "belwholesale", "belprofessional" };
                string skuName = GetSKUName(qbdtInfo);
                if (skuName != null && isEditionExist(enterpriseAccountantEditions, skuName))
                {
                    edition = 3;
                }
            }
            else if (qbdtInfo.Flavor == flavor_premieracct)
            {
                string[] accountantEditions = new string[] { "pro", "contractor", "nonprofit", "retail", "professional", "wholesale" };
                string skuName = GetSKUName(qbdtInfo);
                if (skuName != null && isEditionExist(accountantEditions, skuName))
                {
                    edition = 4;
                }
            }
            else if (qbdtInfo.Flavor == "superpro")
            {
                string skuName = GetSKUName(qbdtInfo);
                if (skuName != null && isEditionExist(premierEditions, skuName))
                {
                    edition = 2;
                }
            }
            return edition;
        }

        /// <summary>
        /// Compares the SKU against each entry, ignoring case, and stops at the first hit.
        /// </summary>
        private bool isEditionExist(string[] pEditionArray, string pSkuname)
        {
            bool exists = false;
            foreach (string edition in pEditionArray)
            {
                if (string.Compare(pSkuname, edition, true) == 0)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }
    }
}
