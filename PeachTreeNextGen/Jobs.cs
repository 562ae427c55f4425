/*
 * Defines the XML shape of the job export: a PAW_Jobs root that declares the paw prefix and holds
 * one PAW_Job element per Job, each with an ID, an isInactive flag and an optional Customer_ID.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PeachTreeNextGen
{
    [XmlRoot("PAW_Jobs", IsNullable = false)]
    public class Jobs
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        /// <summary>
        /// jobList is not created here, so it stays null until a caller assigns it; JobTypes sets
        /// it right before serializing.
        /// </summary>
        public Jobs()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
        }

        [XmlElement(ElementName = "PAW_Job")]
        public List<Job> jobList
        {
            get;
            set;
        }
    }

    public class Job : NodeType
    {
        public Job()
        {
            type = "paw:job";
            pType = PeachtreeType.PEACHTREE_JOB_TYPES;
        }

        [XmlElement("ID")]
        public ID id
        {
            get;
            set;
        }

        [XmlElement("isInactive")]
        public bool isInactive
        {
            get;
            set;
        }

        [XmlElement("Customer_ID")]
        public CustomerId customerId
        {
            get;
            set;
        }
    }
}
