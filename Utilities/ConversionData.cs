using System;

namespace Utilities
{
    /// <summary>
    /// Plain holder with public fields and no validation.
    /// </summary>
    public class PeachtreeInfo
    {
        public string DBName;
        public string DBUserName;
        public string DBPassword;
    }

    /// <summary>
    /// This class stores all the Peachtree and QB conversion information of the current conversion
    /// </summary>
    public class ConversionData
    {
        /// <summary>
        /// Static, so one flag is shared by all instances. Volatile, so a cancel set on one thread
        /// is seen by a loop on another thread without a cached read.
        /// </summary>
        public static volatile bool CancelConversion = false;
        /// <summary>
        /// This variable stores the peachtree information instance.
        /// </summary>
        public PeachtreeInfo peachtreeInfo;

        /// <summary>
        /// This variable stores the FenriVex information instance.
        /// </summary>
        public QBOConversionInfo qboInfo;

        /// <summary>
        /// This variable stores the responsewriter instance.
        /// </summary>
        private Responsewriter _Responsewriter;

        /// <summary>
        /// This variable determines the QB version to be opened. 
        /// It stores the major version of the selected FenriVex.
        /// </summary>
        private short _majorVersion;

        /// <summary>
        /// This variable determines the QB flavor to be opened 
        /// (FenriVex Pro/FenriVex Premier/FenriVex Enterprise)
        /// </summary>
        private string _flavor;

        /// <summary>
        /// This variable stores the shell file name.
        /// </summary>
        private string _shellFileName;

        /// <summary>
        /// This variable stores the (source) FenriVex company file path to be created.
        /// </summary>
        private string qBCompanyFile = "";

        /// <summary>
        /// This variable stores the name of the PeachTree company to be converted.
        /// </summary>
        private string pTCompanyName = "";

        /// <summary>
        /// Stores the path to the QB Executable file path
        /// </summary>
        private string _qbwExePath;

        /// <summary>
        /// Stores the conversion date; the transactions of all the entities will be converted one day before this date
        /// </summary>
        private DateTime conversionDate;

        /// <summary>
        /// Store whether using FenriVex ID or FenriVex Name
        /// </summary>
        private bool isUseID;

        /// <summary>
        /// Store the log file path
        /// </summary>
        private string logFileToUse = "";

        /// <summary>
        /// Stores whether the xml file created is of the Peachtree data or not.
        /// </summary>
        private bool createToPTXMLFile;

        /// <summary>
        /// Whether convert data to FenriVex
        /// </summary>
        private bool convertToQB = true;

        /// <summary>
        /// Whether the log information will be returned or not
        /// </summary>
        private bool qbDataLog;

        /// <summary>
        /// Whether auto account adjusetment
        /// </summary>
        private bool accountAdjusetment;

        /// <summary>
        /// Holds the enum's default value until assigned.
        /// </summary>
        private DataConversionLevel dataConversionLevel;


        /// <summary>
        /// This variable stores the responsewriter instance.
        /// </summary>
        public Responsewriter RespWriter
        {
            // Responsewriter keeps its directory and write flag in static fields. The static
            // WriteSection uses whichever writer was constructed last, not necessarily the
            // instance stored here.
            get
            {
                return _Responsewriter;
            }
            set
            {
                _Responsewriter = value;
            }
        }
        /// <summary>
        /// This variable stores the majorVersion property.
        /// </summary>
        public short MajVersion
        {
            // Zero until assigned.
            get
            {
                return _majorVersion;
            }
            set
            {
                _majorVersion = value;
            }
        }

        /// <summary>
        /// This variable stores the flavor property.
        /// </summary>
        public string Flavor
        {
            get
            {
                return _flavor;
            }
            set
            {
                _flavor = value;
            }
        }

        /// <summary>
        /// This variable stores the shell file name property.
        /// </summary>
        public string QBShellFileName
        {
            get
            {
                return _shellFileName;
            }
            set
            {
                _shellFileName = value;
            }
        }

        /// <summary>
        /// This variable stores the qb path property.
        /// </summary>
        public string QBWExePath
        {
            get
            {
                return _qbwExePath;
            }
            set
            {
                _qbwExePath = value;
            }
        }

        /// <summary>
        /// Returns "" rather than null until set. The setter does accept null.
        /// </summary>
        public string QBCompanyFile
        {
            get
            {
                return qBCompanyFile;
            }
            set
            {
                qBCompanyFile = value;
            }
        }
        /// <summary>
        /// Returns "" rather than null until set. The setter does accept null.
        /// </summary>
        public string PTCompanyName
        {
            get
            {
                return pTCompanyName;
            }
            set
            {
                pTCompanyName = value;
            }
        }
        /// <summary>
        /// This variable stores the conversionDate property
        /// </summary>
        public DateTime ConversionDate
        {
            // DateTime.MinValue until assigned.
            get
            {
                return conversionDate;
            }
            set
            {
                conversionDate = value;
            }
        }
        /// <summary>
        /// This variable stores the isUseID property
        /// </summary>
        public bool IsUseID
        {
            get
            {
                return isUseID;
            }
            set
            {
                isUseID = value;
            }
        }
        /// <summary>
        /// This variable stores the Log file path
        /// </summary>
        public string LogFileToUse
        {
            // Returns "" until set.
            get 
            { 
                return logFileToUse; 
            }
            set
            {
                logFileToUse = value;
            }
        }
        /// <summary>
        /// This variable stores the createToPTXMLFile property
        /// </summary>
        public bool CreatePTXMLFile
        {
            get
            {
                return createToPTXMLFile;
            }
            set
            {
                createToPTXMLFile = value;
            }
        }
        /// <summary>
        /// This variable stores the convertToQB property
        /// </summary>
        public bool ConvertToQB
        {
            // Defaults to true. Every other flag in this class defaults to false.
            get
            {
                return convertToQB; 
            }
            set
            {
                convertToQB = value;
            }
        }

        /// <summary>
        /// This variable stores the qbDataLog property
        /// </summary>
        public bool QBDataLog
        {
            get
            {
                return qbDataLog;
            }
            set
            {
                qbDataLog = value;
            }
        }
        /// <summary>
        /// This variable stores the accountAdjusetment property
        /// </summary>
        public bool AutoAccountAdjusetment
        {
            get
            {
                return accountAdjusetment;
            }
            set
            {
                accountAdjusetment = value;
            }
        }


        public DataConversionLevel DataConversionLevel
        {
            get { return dataConversionLevel; }
            set { dataConversionLevel = value; }
        }
    }
}
