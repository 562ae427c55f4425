namespace QBDTNextGen
{
    /// <summary>
    /// Contains all the QBDT information
    /// </summary>
    public class QBDTInformation
    {
        /// <summary>
        /// The IsAccnoRequired
        /// </summary>
        private bool isAccnoRequired;

        /// <summary>
        /// Contains the max xml version supported
        /// </summary>
        private string XMLMaxVersion;

        /// <summary>
        /// Holds the QB company file name
        /// </summary>
        private string companyFileName;

        /// <summary>
        /// Holds the name of the company
        /// </summary>
        private string company;

        /// <summary>
        /// Holds the Assistant Exe ExePath
        /// </summary>
        private string qwb32ExePath;

        /// <summary>
        /// Holds the Major Version for identifying the versions
        /// </summary>
        private short _majorVersion;

        /// <summary>
        /// Holds the Flavor version for identifying the versions
        /// </summary>
        private string _flavor;

        /// <summary>
        /// Initializes a new instance of the <see cref="QBDTInformation" /> class.
        /// </summary>
        public QBDTInformation()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Account no is required].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Account no is required]; otherwise, <c>false</c>.
        /// </value>
        public bool IsAccnoRequired
        {
            // This is a plain flag with no side effects. It is false until it is set.
            get
            {
                return this.isAccnoRequired;
            }

            set
            {
                this.isAccnoRequired = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum versionof qbxml to be used in the application
        /// </summary>
        /// <value>
        /// The maximum versionof qbxml.
        /// </value>
        public string MaxXMLversion
        {
            // The version string is stored exactly as given, with no format or range check. It is
            // null until assigned.
            get
            {
                return this.XMLMaxVersion;
            }

            set
            {
                this.XMLMaxVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the company file.
        /// </summary>
        /// <value>
        /// The name of the company file.
        /// </value>
        public string CompanyFileName
        {
            // This is stored as given and is null until assigned. The setter does not check that
            // the file exists.
            get
            {
                return this.companyFileName;
            }

            set
            {
                this.companyFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>
        /// The company Name.
        /// </value>
        public string Company
        {
            // The company name is stored as given. It is null until assigned.
            get
            {
                return this.company;
            }

            set
            {
                this.company = value;
            }
        }

        /// <summary>
        /// Gets or sets the QBW32 file path.
        /// </summary>
        /// <value>
        /// The QBW32 file path.
        /// </value>
        public string QBW2ExePath
        {
            // The public name differs from its backing field qwb32ExePath. The path is stored
            // without any existence check.
            get { return this.qwb32ExePath; }
            set { this.qwb32ExePath = value; }
        }

        /// <summary>
        /// Gets or sets the Major Version.
        /// </summary>
        /// <value>
        /// The MajorVersion.
        /// </value>
        public short MajVersion
        {
            // This is stored as a short. It is 0 until assigned.
            get { return this._majorVersion; }
            set { this._majorVersion = value; }
        }

        /// <summary>
        /// Gets or sets the Flavor
        /// </summary>
        /// <value>
        /// The Flavor.
        /// </value>
        public string Flavor
        {
            // The flavor string is stored as given. It is null until assigned.
            get { return this._flavor; }
            set { this._flavor = value; }
        }

        /// <summary>
        /// Gets AppID.
        /// </summary>
        public string APPID
        {
            // This returns a fixed literal rather than a stored value. There is no setter, so
            // every instance reports the same id.
            get
            {
                return "CCTNextGen";
            }
        }

        /// <summary>
        /// Gets AppName.
        /// </summary>
        public string AppName
        {
            // This is fixed like APPID. It has no setter and no backing field, so it cannot change
            // per instance.
            get
            {
                return "FenriVex Desktop Conversion Tool";
            }
        }
    }

    /// <summary>
    /// The base structure for Exporting Cust,Emp,Vendor and account type
    /// </summary>
    public class QBCustVenEmp
    {
        /// <summary>
        /// Id from PeachTree
        /// </summary>
        public string Id;

        /// <summary>
        /// PrintName -source PT
        /// </summary>
        public string pname;

        /// <summary>
        /// QBName - Source Pt name
        /// </summary>
        public string qbname;

        /// <summary>
        /// Represt the active status
        /// </summary>
        public bool isActive;

        /// <summary>
        /// Request Id
        /// </summary>
        public int reqId;
    }
}
