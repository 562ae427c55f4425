/*
 * Reads shipping method names from General_Inv rows with AcctgModule = 7 over ODBC and sends them
 * to the data queue, to shipMethods.xml, or both. ExtractDataFromODBC counts the rows through
 * GetNumberOfEtries, which keeps the count in numOfEntries. Only a nonzero count opens a
 * connection and runs ShipMethodThread. That method turns the ten columns ShipViaDesc1 to
 * ShipViaDesc10 of each row into ten ShipMethod objects. It collects them in a ShipMethods root
 * for serialization and pushes them to the queue as it goes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading;
using System.Data.Odbc;
using System.Xml.Serialization;
using Utilities;
using System.Collections.Generic;

namespace PeachTreeNextGen
{
    /// <summary>
    /// Root of shipMethods.xml; it declares the paw prefix and holds one PAW_Shipping_Method
    /// element per collected method.
    /// </summary>
    [XmlRoot("PAW_Shipping_Methods", IsNullable = false)]
    public class ShipMethods
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public ShipMethods()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            shipMethodList = new List<ShipMethod>();
        }
        [XmlElement(ElementName = "PAW_Shipping_Method")]
        public List<ShipMethod> shipMethodList { get; set; }
    }

    public class ShipMethod : NodeType
    {
        /// <summary>
        /// type and pType tag each node as a ship method; the name is the only data field.
        /// </summary>
        public ShipMethod()
        {
            type = "paw:ship_method";
            pType = PeachtreeType.PEACHTREE_SHIP_METHODS;
        }
        [XmlElement("ShippingMethod")]
        public string shippingMethod { get; set; }
    }

    public class ShipMethodReader : ODBCDataReaderFunc, IExtractData
    {
        /// <summary>
        /// Returns true only when rows were counted and a connection was obtained; row read errors
        /// inside ShipMethodThread do not change the result.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool returnVal = false;
            if ( GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    returnVal = true;
                    XMLPath = xmlPath;
                    ShipMethodThread();
                }
            }
            else  //Entries not found in Peachtree so push empty object to queue
            {
                if (PeachtreeDataManager._addToQueue)
                {
                    ShipMethod sMethods = new ShipMethod();
                    sMethods.totalCount = 0;
                    PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                    pQueue.push(sMethods);
                }
            }

            return returnVal;

        }

        /// <summary>
        /// Retries the COUNT query up to 20 times while it returns 0. The count is of General_Inv
        /// rows, not of shipping methods, and each row carries ten method columns.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int retryCount = 0;
            numOfEntries = 0;
            do
            {
                numOfEntries = GetCount(DSNName, UID, password, " SELECT COUNT(*) AS numOfEntries FROM General_Inv WHERE AcctgModule = 7");
                retryCount++;
            } while (numOfEntries == 0 && retryCount < 20) ;

            return numOfEntries;
        }

        public void SaveToFile(string xmlpath)
        {

        }

        /// <summary>
        /// Follows the same open, read, close and serialize steps as the other readers, but each
        /// row yields ten methods. CancelReadOp is checked only between rows, so once a row has
        /// started, all its columns are processed unless one throws.
        /// </summary>
        void ShipMethodThread()
        {
            if( OdbcConn ==null)
                return;
            OdbcConn.Open();

            OdbcCommand command = new OdbcCommand("SELECT * FROM General_Inv WHERE AcctgModule = 7", OdbcConn);
            if (command == null)
                return;
            odbcDataReader = command.ExecuteReader();
            Logger logger = Logger.LoggerInstance;

            //read each fields and save as ship method
            ShipMethods sMethods = new ShipMethods();
            try
            {
                while (odbcDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp) break;

                    try
                    {
                        ShipMethod sMethod = new ShipMethod();
                        // totalCount is the row count, not the method count: one General_Inv row
                        // gives ten queued methods that all carry totalCount 1.
                        sMethod.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc1"));
                        sMethods.shipMethodList.Add(sMethod);
                        sMethod.totalCount = numOfEntries;
                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(sMethod);
                        }

                        ShipMethod sMethod2 = new ShipMethod();
                        sMethod2.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc2"));
                        sMethods.shipMethodList.Add(sMethod2);
                        sMethod2.totalCount = numOfEntries;
                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(sMethod2);
                        }


                        // From here on, methods are queued in pairs after both members are read.
                        // If ShipViaDesc4 fails to read, method 3 is already in the file list but
                        // is never queued, while methods 1 and 2 were already pushed.
                        ShipMethod sMethod3 = new ShipMethod();
                        sMethod3.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc3"));
                        sMethods.shipMethodList.Add(sMethod3);

                        ShipMethod sMethod4 = new ShipMethod();
                        sMethod4.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc4"));
                        sMethods.shipMethodList.Add(sMethod4);
                        if (PeachtreeDataManager._addToQueue)
                        {
                            sMethod4.totalCount = sMethod3.totalCount = numOfEntries;
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(sMethod3);
                            pQueue.push(sMethod4);
                        }


                        ShipMethod sMethod5 = new ShipMethod();
                        sMethod5.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc5"));
                        sMethods.shipMethodList.Add(sMethod5);

                        ShipMethod sMethod6 = new ShipMethod();
                        sMethod6.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc6"));
                        sMethods.shipMethodList.Add(sMethod6);
                        if (PeachtreeDataManager._addToQueue)
                        {
                            sMethod6.totalCount = sMethod5.totalCount = numOfEntries;
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(sMethod5);
                            pQueue.push(sMethod6);
                        }

                        ShipMethod sMethod7 = new ShipMethod();
                        sMethod7.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc7"));
                        sMethods.shipMethodList.Add(sMethod7);

                        ShipMethod sMethod8 = new ShipMethod();
                        sMethod8.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc8"));
                        sMethods.shipMethodList.Add(sMethod8);
                        if (PeachtreeDataManager._addToQueue)
                        {
                            sMethod8.totalCount = sMethod7.totalCount = numOfEntries;
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(sMethod7);
                            pQueue.push(sMethod8);
                        }

                        ShipMethod sMethod9 = new ShipMethod();
                        sMethod9.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc9"));
                        sMethods.shipMethodList.Add(sMethod9);

                        ShipMethod sMethod10 = new ShipMethod();
                        sMethod10.shippingMethod = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ShipViaDesc10"));
                        if (PeachtreeDataManager._writeToFile)
                        {
                            sMethods.shipMethodList.Add(sMethod10);
                        }

                        if (PeachtreeDataManager._addToQueue)
                        {
                            sMethod10.totalCount = sMethod9.totalCount = numOfEntries;
                            PeachtreeDataQueue pQueue = new PeachtreeDataQueue();
                            pQueue.push(sMethod9);
                            pQueue.push(sMethod10);
                        }

                    }
                    catch (Exception ex)
                    {
                        // An error on any column abandons the rest of that row and is logged here;
                        // reading continues with the next row.
                        logger.LogMessage(String.Format("*ErrorPeachtree data base read, Exceptions occurs while reading General_Inv table faields {0}", ex.Message), Logger.MsgType.ERROR);
                    }
                }
                odbcDataReader.Close();
            }
            catch (Exception ex) 
            {
                // Errors from the reader itself end the loop; the connection is still closed
                // below.
                logger.LogMessage(String.Format("*ErrorPeachtree data base read, Exceptions occurs while reading General_Inv table {0}", ex.Message), Logger.MsgType.ERROR);
            }
            OdbcConn.Close();
            // Nothing is written when the list is empty, for example when every row failed on its
            // first column or the read was cancelled before the first row.
            if(PeachtreeDataManager._writeToFile && sMethods.shipMethodList.Count > 0)
            {
                XmlSerializer x = new XmlSerializer(typeof(ShipMethods));
                // When shipMethods.xml already exists, the thread pauses 500 ms before
                // XmlWriter.Create replaces the file.
                if (File.Exists(XMLPath + "\\shipMethods.xml"))
                {                   
                    Thread.Sleep(500);
                }

                XmlWriter writer = null;
                // If the writer cannot be created, the error is logged and the method returns
                // without serializing.
                try
                {
                    XmlWriterSettings xmlSetting = new XmlWriterSettings();
                    xmlSetting.Indent = true;
                    xmlSetting.IndentChars = "  ";
                    xmlSetting.NewLineChars = "\r\n";
                    xmlSetting.NewLineHandling = NewLineHandling.Replace;
                    writer = XmlWriter.Create(XMLPath + "\\shipMethods.xml", xmlSetting);
                }
                catch (Exception ex) 
                {
                    Logger.LoggerInstance.LogMessage(String.Format("* Exception occurs failed to create shipmethods xml {0}", ex.Message), Logger.MsgType.ERROR); 
                    return;
                }

                x.Serialize(writer, sMethods);
                writer.Close();

            }

        }
        /// <summary>
        /// Connection from ConnectToODBC, opened and closed within ShipMethodThread.
        /// </summary>
        private OdbcConnection OdbcConn;
        private uint numOfEntries;
    }

}
