using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using QBDTNextGen.schema;
using Utilities;
namespace QBDTNextGen.QBDTRequestCreator
{
    class QBDTXMLRequest
    {
        public QBDTXMLRequest(string version)
        {
            m_qbxml = new QBXML();
            m_qbxml.qbMsgRq = new QBXMLMsgsRq();
            m_sdkRequestXMLVersion = version;
        }
        /// <summary>
        /// Sets a new QBXML data structure to be used. you'll have to initialize a QBXML object if you use this.
        /// </summary>
        /// <param name="qbxml"></param>
        public void Setqbxml(QBXML qbxml)
        {
            this.m_qbxml = qbxml;
        }
        /// <summary>
        /// Gets the current QBXML/Request object 
        /// </summary>
        /// <returns></returns>
        public QBXML GetqbxmlObj()
        {
            return this.m_qbxml;
        }
        /// <summary>
        /// Gets the XML version being used when building request
        /// </summary>
        /// <returns></returns>
        public string GetXMLVersion()
        {
            return m_sdkRequestXMLVersion;
        }
        /// <summary>
        /// clears the existing request and creates a new request
        /// </summary>
        public void CreateNewRequest()
        {
            // The old object's qbMsgRq is cleared, so callers still holding it from GetqbxmlObj
            // see an empty request.
            m_qbxml.qbMsgRq = null;
            m_qbxml = null;
            m_qbxml = new QBXML();
            m_qbxml.qbMsgRq = new QBXMLMsgsRq();
        }
        /// <summary>
        /// Gets the request as a qbxml string
        /// </summary>
        /// <returns></returns>

        public string GetQBDTXML()
        {
            if (null != m_qbxml)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    BufferedStream bStream = new BufferedStream(new MemoryStream());
                    XmlSerializer xsQbRequest = new XmlSerializer(typeof(QBXML));
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // An empty prefix-to-namespace mapping keeps the serializer from adding xsi
                    // and xsd namespace declarations to the root element.
                    ns.Add("", "");
                    xsQbRequest.Serialize(bStream, m_qbxml, ns);
                    // Rewind the buffer before loading; otherwise Load starts reading at the end
                    // of the serialized data.
                    bStream.Seek(0, SeekOrigin.Begin);
                    doc.Load(bStream);
                    XmlProcessingInstruction pr = doc.CreateProcessingInstruction("qbxml",
                                                                        "version=\"" + m_sdkRequestXMLVersion + "\"");
                    // The serializer writes an XML declaration first, so the qbxml version
                    // instruction lands between that declaration and the root element.
                    doc.InsertAfter(pr, doc.FirstChild);
                    return doc.OuterXml;
                }
                catch (Exception ex)
                {
                    Logger.LoggerInstance.LogMessage(string.Format("###Error in creating qbdt xml request : {0}", ex.Message), Logger.MsgType.ERROR);
                }            
            }
            // Null is returned both when no QBXML object is set and when serialization fails.
            return null;
        }
        private QBXML m_qbxml;
        private string m_sdkRequestXMLVersion = "2.0";
    }
}
