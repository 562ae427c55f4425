/*
 * Finds installed copies of the desktop accounting product and builds the description of the
 * company file for conversion. QBDTCompanyInfo runs the Utilities search in its constructor, which
 * creates one QBDTInstationInfoCalss per install found. Each of those reads its product name from
 * the registry when built and works out its shell file name lazily from major version and flavor.
 * The company info points at a fixed file in the user's Documents folder, and every product name
 * found is passed to UpdateQBVersion in list order.
 */
using CCTNextGen.Model;
using Utilities;
using static Utilities.Logger;
using System;
using System.IO;

namespace CCTNextGen.DataAccess.QBDT
{
    class QBDTCompanyInfo
    {
        QBCompanyInfo _QbCompanyInfo;
        /// <summary>
        /// Kept so callers can reach the found installs through GetQBInfoUtility.
        /// </summary>
        Utilities _utility;

        public Utilities GetQBInfoUtility
        {
            get
            {
                return _utility;
            }
        }


        public QBDTCompanyInfo()
        {
            _utility = new Utilities();
           
            // The search must run before the list below is read; until then GetQBDTProductInfo is
            // empty.
            _utility.FindQb();
            
            // The target path is the user's Personal (Documents) folder plus a fixed file name;
            // the first argument is passed as null.
            _QbCompanyInfo = new QBCompanyInfo(null, Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ConvertedFenriVexCompanyFile.QBW");
           
            if (_utility.GetQBDTProductInfo.Count > 0)
            {
                // Calls UpdateQBVersion once per install in search order, so the last call comes
                // from the highest major version found and the latest flavor in the search list.
                foreach (QBDTInstationInfoCalss qbInfo in _utility.GetQBDTProductInfo)
                {
                    _QbCompanyInfo.UpdateQBVersion(qbInfo.QBProductName);
                }

            }

        }

        public QBCompanyInfo GetQBCompanyInfo()
        {

            return _QbCompanyInfo;
        }

        /// <summary>
        /// Lets the caller replace the version after construction.
        /// </summary>
        public void SetQBVersion(string vesrion)
        {
            _QbCompanyInfo.UpdateQBVersion(vesrion);
        }



    }
   /// <summary>
   /// Holds one install's flavor, stratum, major version and exe path; the product name is read in
   /// the constructor and the shell file name on first use.
   /// </summary>
   public class QBDTInstationInfoCalss
    {
        private string _flavor;
        private string _qbProductName;
        private short _majorVersion;
        private string _stratum;
        private string _shellFileName;
        private string _qbwExePath;




        /// <summary>
        /// Computed on first read. When a known version matches no flavor group, the field stays
        /// null and the next read tries again; an unknown version gets an empty string, which is
        /// kept.
        /// </summary>
        public string ShellFileName
        {
            get
            {
                if (_shellFileName == null)
                {
                    SetShellFileName();
                }
                return _shellFileName;
            }
        }

        public string Flavor
        {
            get
            {

                return _flavor;
            }
            private set
            {
                _flavor = value;

            }
        }
        public short MajorVersion
        {
            get
            {
                return _majorVersion;
            }
            private set
            {
                _majorVersion = value;
            }
        }
        public string Stratum
        {
            get
            {
                return _stratum;
            }
            private set
            {
                _stratum = value;
            }
        }

        public string QBWExePath
        {
            get
            {
                return _qbwExePath;
            }
            private set
            {
                _qbwExePath = value;
            }
        }
        /// <summary>
        /// Throws when no product name can be found, so callers must catch the exception to skip
        /// that install.
        /// </summary>
        public QBDTInstationInfoCalss(string flavor, string stratum, short majversion, string qbwExepath)
        {
            Flavor = flavor;
            MajorVersion = majversion;
            Stratum = stratum;
            QBWExePath = qbwExepath;
            GetProductName();
            LoggerInstance.LogMessage(string.Format("Product name :{0} ", QBProductName), MsgType.Normal);
            LoggerInstance.LogMessage(string.Format("Product path :{0} ", QBWExePath), MsgType.Normal);


        }

        public string QBProductName
        {
            get
            {
                return _qbProductName;
            }
            set
            {
                _qbProductName = value;
            }
        }


        

        private void GetProductName()
        {




            Microsoft.Win32.RegistryKey localMachine;
            try
            {
                string fileName = System.IO.Path.GetFileName(_qbwExePath);
                // The 64-bit view is used only on a 64-bit OS when the exe file name is exactly
                // "qbw.exe" (case-sensitive); any other name reads the 32-bit view.
                Microsoft.Win32.RegistryView regView = Environment.Is64BitOperatingSystem && (fileName.CompareTo("qbw.exe") == 0) ? Microsoft.Win32.RegistryView.Registry64 : Microsoft.Win32.RegistryView.Registry32;
                localMachine = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, regView);
                // For major version 24 and flavor "pro", the subkey path ends in "24.0\pro".
                string registryPath = string.Format(@"SOFTWARE\Intuit\FenriVex\{0}\{1}", string.Format("{0}.0", MajorVersion), this.Flavor); ;
                Microsoft.Win32.RegistryKey QBSoftwarekey = localMachine.OpenSubKey(registryPath);
                // A missing key leaves the name null, which the check below turns into an
                // exception.
                if (QBSoftwarekey != null)
                {
                    _qbProductName = (string)QBSoftwarekey.GetValue("Product");
                    LoggerInstance.LogMessage(string.Format("Product name :{0} ", _qbProductName), MsgType.Normal);
                }
            }
            catch (Exception ex)
            {
                // Registry errors fall back to a fixed prefix plus the major version, so only a
                // missing key or an empty value reaches the throw.
                _qbProductName = "FenriVex " + MajorVersion;
                LoggerInstance.LogMessage(string.Format("Product Registry read exception :{0} ", ex.Message), MsgType.Error);

            }
            // Null, empty and whitespace-only names are all rejected.
            if (string.IsNullOrEmpty(_qbProductName) || string.IsNullOrWhiteSpace(_qbProductName))
            {
                throw new Exception("failed find product name in registry");

            }


        }

        /// <summary>
        /// Lowercases the flavor and checks it against a fixed list, so "Pro" and "PRO" both match.
        /// </summary>
        private bool isPro_Premier(string flavor)
        {
            flavor = flavor.ToLower();
            bool value = false;
            if ((string.Compare(flavor, "pro") == 0)
                || (string.Compare(flavor, "premier") == 0)
                || (string.Compare(flavor, "accountant") == 0)
                || (string.Compare(flavor, "superpro") == 0)
                || (string.Compare(flavor, "contractor") == 0)
                || (string.Compare(flavor, "nonprofit") == 0)
                || (string.Compare(flavor, "retail") == 0)
                || (string.Compare(flavor, "professional") == 0)
                || (string.Compare(flavor, "wholesale") == 0)
                )
            {
                value = true;
            }
            return value;
        }

        /// <summary>
        /// Same lowercase check against the flavors beginning with "bel".
        /// </summary>
        private bool isBel_Enterprise(string flavor)
        {
            flavor = flavor.ToLower();
            bool value = false;
            if ((string.Compare(flavor, "bel") == 0)
                || (string.Compare(flavor, "belacct") == 0)
                || (string.Compare(flavor, "bel_stratum") == 0)
                || (string.Compare(flavor, "belcontractor") == 0)
                || (string.Compare(flavor, "belwholesale") == 0)
                || (string.Compare(flavor, "belnonprofit") == 0)
                || (string.Compare(flavor, "belprofessional") == 0)
                || (string.Compare(flavor, "belretail") == 0)
                )
            {
                value = true;
            }
            return value;
        }
        /// <summary>
        /// Also true when the registry product name contains "Bookkeeper", whatever the flavor;
        /// that check is case-sensitive.
        /// </summary>
        private bool isBookkeeper(string flavor)
        {
            bool value = false;
            if ((string.Compare(flavor.ToLower(), "bookkeeper") == 0) || (_qbProductName.IndexOf("Bookkeeper") != -1))
            {
                value = true;
            }
            return value;

        }


        private void SetShellFileName()
        {

            LoggerInstance.LogMessage(string.Format("major version  {0} and Flavor {1} ", MajorVersion, Flavor), MsgType.Normal);
            // Only versions 22 to 25 have shell files. Because the Pro/Premier test runs first,
            // "accountant" gets the plain file. In 22 and 23 bookkeeper has its own file, while in
            // 24 and 25 it shares the plain one, so version 24 with flavor "bookkeeper" gives
            // "Shell2014.qbw".
            switch (MajorVersion)
            {
                case 22:
                    if (isPro_Premier(this.Flavor))
                    {
                        _shellFileName = "Shell2012.qbw";
                    }
                    else if (isBel_Enterprise(Flavor))
                    {
                        _shellFileName = "Shell2012Enterprise.qbw";
                    }
                    else if (isBookkeeper(Flavor))
                    {
                        _shellFileName = "Shell2012Bookkeeper.qbw";
                    }
                    break;

                case 23:

                    LoggerInstance.LogMessage("major version  23 ." + Stratum, MsgType.Normal);

                    if (isPro_Premier(this.Flavor))
                    {
                        _shellFileName = "Shell2013.qbw";
                    }
                    else if (isBel_Enterprise(Flavor))
                    {

                        _shellFileName = "Shell2013Enterprise.qbw";
                    }
                    else if (isBookkeeper(Flavor))
                    {
                        _shellFileName = "Shell2013Bookkeeper.qbw";
                    }

                    break;
                case 24:
                    if (isPro_Premier(this.Flavor) || isBookkeeper(Flavor))
                    {
                        _shellFileName = "Shell2014.qbw";
                    }
                    else if (isBel_Enterprise(Flavor))
                    {

                        _shellFileName = "Shell2014Enterprise.qbw";
                    }
                    break;

                case 25:
                    if (isPro_Premier(this.Flavor) || isBookkeeper(Flavor))
                    {
                        _shellFileName = "Shell2015.qbw";
                    }
                    else if (isBel_Enterprise(Flavor))
                    {

                        _shellFileName = "Shell2015Enterprise.qbw";
                    }
                    break;


                default:
                    _shellFileName = string.Empty;
                    break;
            }


            LoggerInstance.LogMessage("Shell File ." + _shellFileName, MsgType.Normal);

        }
    }




}
