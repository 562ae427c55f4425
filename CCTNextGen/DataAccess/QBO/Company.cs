/*
 * Reads a company name from an XML file by taking the first CompaniesTable element, its first
 * child named Companies, and that child's CompanyName text. Any failure, such as a missing file,
 * element or child, returns null.
 */
using System;
using System.Xml;

namespace CCTNextGen.DataAccess.QBO
{
    class Company
    {


        public string GetCompanyName(string cmpfile)
        {
            string companyName = null;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched during loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(cmpfile);
                XmlNodeList companyTableNodeList = xmlDoc.GetElementsByTagName("CompaniesTable");
                XmlNode companyTableNode = companyTableNodeList.Item(0);
                XmlNodeList nodeList = companyTableNode.ChildNodes;
                foreach (XmlNode childNode in nodeList)
                {
                    if (childNode.Name == "Companies")
                    {
                        companyName = childNode.SelectSingleNode("CompanyName").InnerText;
                        break;
                    }

                }

            }
            catch (Exception)
            {
                companyName = null;

            }
            return companyName;
        }
    }
}
