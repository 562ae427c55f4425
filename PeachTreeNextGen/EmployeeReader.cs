/*
 * Reads every row of the Employee table over ODBC and hands each employee to the shared queue, an
 * XML file, or both, depending on the PeachtreeDataManager._addToQueue and _writeToFile flags.
 * ExtractDataFromODBC counts the rows first, making up to 20 tries, then opens a connection and
 * runs EmployeeThread; when the count is zero and queueing is on, it pushes one empty employee
 * with totalCount 0 instead. EmployeeThread records each employee's record number, ID and name in
 * PeachtreeDictonary.EmpDict, stamps each one with the row count, and closes the connection before
 * writing an indented Employees.xml.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Utilities;
using static Utilities.Logger;


namespace PeachTreeNextGen
{
    internal class EmployeeReader : ODBCDataReaderFunc, IExtractData
    {
        private OdbcConnection OdbcConn = null;
        /// <summary>
        /// Set by GetNumberOfEtries and copied into totalCount of each employee, so it has to be
        /// set before EmployeeThread runs.
        /// </summary>
        private uint numOfEntries = 0;

        /// <summary>
        /// Returns true only when the count is above zero and a connection is obtained; rows that
        /// fail later are logged, not reported here.
        /// </summary>
        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool bRetVal = false;
            uint numberOfEntries = GetNumberOfEtries(DSNName, UID, password);
            if (numberOfEntries > 0)
            {
                OdbcConn = ConnectToODBC(DSNName, UID, password);
                if (OdbcConn != null)
                {
                    XMLPath = xmlPath;
                    EmployeeThread();
                    bRetVal = true;
                }
            }
            else if (PeachtreeDataManager._addToQueue)
            {
                // Add a null employee so that the rest of the pipeline shuts down gracefully
                PAW_Employee nullEntry = new PAW_Employee();
                nullEntry.totalCount = 0;
                PeachtreeDataQueue q = new PeachtreeDataQueue();
                q.push(nullEntry);
            }
            return bRetVal;
        }

        /// <summary>
        /// Repeats the count query while it returns 0, up to 20 calls, so an empty table costs 20
        /// queries and returns 0.
        /// </summary>
        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            int retryCount = 0;
            numOfEntries = 0;
            do
            {
                numOfEntries = GetCount(DSNName, UID, password, "SELECT COUNT(*) AS numOfEntries FROM Employee");
                retryCount++;
            } while ((numOfEntries == 0) && (retryCount < 20));
            return numOfEntries;
        }

        public void SaveToFile(string xmlpath)
        {
            // Not used. Use this function to save to a file
        }

        // Thread procedure that saves the results from a SELECT query to a file   
        private void EmployeeThread()
        {
            if(OdbcConn == null)
            {
                return;
            }
            OdbcConn.Open();
            OdbcCommand cmd = new OdbcCommand("SELECT * FROM Employee", OdbcConn);
            if (cmd == null)
            {
                return;
            }

            Employees employeelist = new Employees();

            odbcDataReader = cmd.ExecuteReader();
            try
            {
                // Cancellation is checked before each row; employees already queued stay queued,
                // and the collected list is still written to the file.
                while (odbcDataReader.Read())
                {
                    if (PeachtreeDictonary.CancelReadOp)
                    {
                        break;
                    }

                    try
                    {
                        PAW_Employee PAW_emp = new PAW_Employee();

                        // GetString throws on a NULL column, so a NULL in any column read this way
                        // sends the row to the catch below, and that employee is neither listed
                        // nor queued.
                        PAW_emp.id.IDName = odbcDataReader.GetString(odbcDataReader.GetOrdinal("EmployeeID"));
                        PAW_emp.Name = odbcDataReader.GetString(odbcDataReader.GetOrdinal("EmployeeName"));
                        if (string.IsNullOrEmpty(PAW_emp.Name))
                        {
                            PAW_emp.Name = PAW_emp.id.IDName;
                        }
                        // The dictionary entry is added before the remaining columns are read, so
                        // it stays registered even when a later column fails and the employee is
                        // dropped.
                        PeachtreeDictonary.EmpDict.Add((int)GetValueFromTable(odbcDataReader, "EmpRecordNumber"), new GeneralStruct(PAW_emp.id.IDName, PAW_emp.Name));

                        PAW_emp.FirstName = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Employee_FirstName"));
                        PAW_emp.LastName = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Employee_LastName"));
                        PAW_emp.MiddleInitial = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Employee_MiddleInit"));

                        // Each flag is true only when the byte's text is "1".
                        PAW_emp.isSalesRep = (odbcDataReader.GetByte(odbcDataReader.GetOrdinal("IsSalesRep")).ToString() == "1");
                        PAW_emp.isInactive = (odbcDataReader.GetByte(odbcDataReader.GetOrdinal("EmployeeIsInactive")).ToString() == "1");

                        PAW_emp.address.Line1 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Address1"));
                        PAW_emp.address.Line2 = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Address2"));
                        PAW_emp.address.City = odbcDataReader.GetString(odbcDataReader.GetOrdinal("City"));
                        PAW_emp.address.State = odbcDataReader.GetString(odbcDataReader.GetOrdinal("State"));
                        PAW_emp.address.Zip = odbcDataReader.GetString(odbcDataReader.GetOrdinal("ZIP"));

                        PAW_emp.SocialSecurityNumber = odbcDataReader.GetString(odbcDataReader.GetOrdinal("EmployeeSSN"));
                        PAW_emp.Phone = odbcDataReader.GetString(odbcDataReader.GetOrdinal("PhoneNumber"));
                        PAW_emp.email = odbcDataReader.GetString(odbcDataReader.GetOrdinal("Email"));

                        // HireDate is written into the existing date object, while rehire and
                        // termination dates get a Date only when a non-null value was read, so
                        // missing ones stay null.
                        PAW_emp.date.ShortDateTime = (string)GetValueFromTable(odbcDataReader, "HireDate");
                        string temp = (string)GetValueFromTable(odbcDataReader, "RehireDate");
                        if (temp != null)
                        {
                            PAW_emp.rehireDate = new Date();
                            PAW_emp.rehireDate.ShortDateTime = temp;
                        }
                        temp = (string)GetValueFromTable(odbcDataReader, "TerminationDate");
                        if (temp != null)
                        {
                            PAW_emp.releaseDate = new Date();
                            PAW_emp.releaseDate.ShortDateTime = temp;
                        }
                        // ToString is called on the value read, so a null Gender throws and sends
                        // the employee to the catch.
                        PAW_emp.Gender = GetValueFromTable(odbcDataReader, "Gender").ToString();
                        PAW_emp.birthDate = new Date();
                        PAW_emp.birthDate.ShortDateTime = (string)GetValueFromTable(odbcDataReader, "BirthDate");
                        // Every employee carries the same overall count taken before the pass.
                        PAW_emp.totalCount = numOfEntries;

                        if (PeachtreeDataManager._writeToFile)
                        {
                            employeelist.employeelist.Add(PAW_emp);
                        }
                        if (PeachtreeDataManager._addToQueue)
                        {
                            PeachtreeDataQueue q = new PeachtreeDataQueue();
                            q.push(PAW_emp);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read Exceptions occurs while reading employee table {0}", e.Message), MsgType.ERROR);
                    }
                }
                // Reached after the loop ends normally or by cancellation; an exception while
                // reading goes to the outer catch instead.
                odbcDataReader.Close();
            }
            catch (Exception e)
            {
                LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read Exceptions occurs while reading employee table {0}", e.Message), MsgType.ERROR);
            }
           
            // The connection is closed before the file step, which uses only the collected list.
            OdbcConn.Close();
 
            // Unlike the customer files, this one goes through an XmlWriter indented with two
            // spaces and CRLF line breaks, and it is written only when at least one employee was
            // collected.
            if (PeachtreeDataManager._writeToFile && (employeelist.employeelist.Count > 0))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Employees));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "  ";
                settings.NewLineChars = "\r\n";
                settings.NewLineHandling = NewLineHandling.Replace;
                XmlWriter writer = XmlWriter.Create(XMLPath + "\\Employees.xml", settings);

                serializer.Serialize(writer, employeelist);
                writer.Close();
            }
        }

    }

    /// <summary>
    /// XML root for Employees.xml; each employee is written as a PAW_Employee element directly
    /// under it, with the "paw" prefix declared on the root.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PAW_Employees", IsNullable = false)]
    public class Employees
    {
        public Employees()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            xmlns.Add("paw", "urn:schemas-peachtree-com/paw8.02-datatypes");
            employeelist = new System.Collections.Generic.List<PAW_Employee>();
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "PAW_Employee")]
        public System.Collections.Generic.List<PAW_Employee> employeelist { get; set; }

        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces xmlns;
    }
}
