// Stands in for FenriVex Desktop's automation object (COM class FenriVex.ApplicationGeneric) and its
// ICompanyFile: CreateCompany makes the company file, an XML document at the given path.
using System;
using System.IO;
using System.Xml.Linq;

namespace FenriVex
{
    public interface ICompanyFile
    {
    }

    class CompanyFile : ICompanyFile
    {
    }

    public class ApplicationGeneric
    {
        public string MyVisibleName { get; set; }

        public ApplicationGeneric Application { get { return this; } }

        public string ProductSKUName { get { return Installation.ServerFlavor(); } }

        public ICompanyFile CreateCompany(string file)
        {
            new XDocument(new XElement("FenriVexCompany", new XAttribute("Name", MyVisibleName ?? ""), new XAttribute("NextID", 1))).Save(file);
            return new CompanyFile();
        }

        public void SDKOpenFile(string file, SDKOpenFileMode mode, string appId, string appName, CertificateStatus certStatus, DateTime from, DateTime to, string issuer, string subject, string serial, AppSource source)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException("Company file not found", file);
        }

        public void SDKCloseFile()
        {
        }
    }
}
