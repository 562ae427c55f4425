/*
 * Root object that serializes a list of AccountInfo records as PAW_Account elements under
 * PAW_Accounts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PeachTreeNextGen
{
    [XmlRoot("PAW_Accounts", IsNullable = false)]
    public class Chart
    {
        [XmlNamespaceDeclarations]
        public System.Xml.Serialization.XmlSerializerNamespaces xmlns;

        [XmlElement(ElementName = "PAW_Account")]
        public List<AccountInfo> accountsInfoList { get; set; }

        public Chart()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            // Declaring the paw prefix on the root lets the paw:account type value set by
            // AccountInfo resolve in the output.
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");//this is required to serialisze and "peachtree-com/paw8.02-datatypes"
        }
    }
}
