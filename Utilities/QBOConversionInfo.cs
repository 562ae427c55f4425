namespace Utilities
{
    /// <summary>
    /// Class for storing information required for the conversion
    /// </summary>
    public class QBOConversionInfo
    {
        /// <summary>
        /// This variable stores the XML file name property.
        /// </summary>
        private string xmlname;

        /// <summary>
        /// This variable stores the company name property.
        /// </summary>
        private string companyName = "test company";

        /// <summary>
        /// Property xmlfile
        /// </summary>
        public string XMLFileName
        {
            get
            {
                return xmlname;
            }
            set
            {
                xmlname = value;
            }
        }

        /// <summary>
        /// Reads "test company" until assigned. XMLFileName is null until assigned.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
            }
        }
    }
}
