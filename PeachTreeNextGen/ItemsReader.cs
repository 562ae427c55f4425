/*
 * Exports inventory items. It first reads the five custom-field labels from General_INV, then
 * turns every LineItem row into a PAW_Item with price levels, ledger accounts, custom fields, tax
 * flag and bill-of-materials components, collecting results for ItemDefaults.xml and Items.xml,
 * pushing them to a PeachtreeDataQueue, or both, per the PeachtreeDataManager flags. The label
 * step must run first because CreateItems copies the strCustom fields onto every item. BOMHist
 * supplies each item's component record numbers, and GetComponetItemRecordNames turns those into
 * item IDs with one more LineItem query.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Data.Odbc;

namespace PeachTreeNextGen
{
    class ItemsReader : ODBCDataReaderFunc, IExtractData
    {
        OdbcConnection OdbcConn = null;
        /// <summary>
        /// Fallback descriptions for the five item custom fields. ItemThread replaces each one with
        /// its General_INV label only when that field is enabled, and CreateItems copies whatever
        /// value is left onto every item.
        /// </summary>
        string strCustom1 = "<Custom Field 1>";
        string strCustom2 = "<Custom Field 2>";
        string strCustom3 = "<Custom Field 3>";
        string strCustom4 = "<Custom Field 4>";
        string strCustom5 = "<Custom Field 5>";

        /// <summary>
        /// LineItem row count from GetNumberOfEtries, used as totalCount on each PAW_Item.
        /// </summary>
        private uint numOfEntries = 0;

        public bool ExtractDataFromODBC(string DSNName, string UID, string password, string xmlPath)
        {
            bool rType = false;
            if (this.GetNumberOfEtries(DSNName, UID, password) > 0)
            {
                OdbcConn = this.ConnectToODBC(DSNName, UID, password);

                if (OdbcConn != null)
                {
                    rType = true;
                    this.XMLPath = xmlPath;

                    this.ItemThread(); // this function will create the Items.xml file
                }
            }
            else
            {
                // When LineItem stays empty after the retries, placeholders for both the defaults
                // and the item type are pushed with totalCount 0, so the queue receives one entry
                // of each kind; the method returns false and no file is written.
                if (PeachtreeDataManager._addToQueue)
                {
                    PAW_InventoryItem_Default dummp = new PAW_InventoryItem_Default();
                    PAW_Item dummp_item = new PAW_Item();

                    dummp_item.totalCount = dummp.totalCount = 0; 
                    PeachtreeDataQueue ptItemDefQueue = new PeachtreeDataQueue();
                    ptItemDefQueue.push(dummp);
                    ptItemDefQueue.push(dummp_item);
                }
            }
            return rType;
        }

        public uint GetNumberOfEtries(string DSNName, string UID, string password)
        {
            string strCmd;
            int loop = 0;

            numOfEntries = 0;
            // Retries the count up to 20 times while it returns 0, so an empty table costs 20
            // queries.
            do
            {
                strCmd = "SELECT COUNT(*) AS numOfEntries FROM LineItem";
                numOfEntries = this.GetCount( DSNName,  UID,  password,  strCmd);
                loop++;
            } while (numOfEntries == 0 && loop < 20);

            return (uint)numOfEntries;
        }

        public void SaveToFile(string xmlpath)
        {
            return;
        }

        /*
        *create all the items from OdbcConn, and save then to Xml format, 
        */
        private void ItemThread()
        {
            if (OdbcConn != null)
            {
                // The connection stays open across the label query, CreateItems and every BOMHist
                // and component query, and is closed only after CreateItems returns.
                OdbcConn.Open();
                // First, we need to try to determine what the custom field names are
                OdbcCommand odbcCmdCustom = new OdbcCommand(
                                            string.Format("SELECT CustomField_Enabled1, CustomField_Label1," +
                                            "CustomField_Enabled2,CustomField_Label2," +
                                            "CustomField_Enabled3,CustomField_Label3," +
                                            "CustomField_Enabled4,CustomField_Label4," +
                                            "CustomField_Enabled5,CustomField_Label5" +
                                            " FROM General_INV where AcctgModule={0}", 7), OdbcConn);
                if (odbcCmdCustom != null)
                {
                    InventoryItem_Defaults item_defs = new InventoryItem_Defaults();
                    OdbcDataReader odbcDataReaderCustom = odbcCmdCustom.ExecuteReader();
                    try
                    {
                        // Only the first General_INV row with AcctgModule 7 is read. If there is
                        // none, no defaults record is produced and the fallback labels stay in
                        // place.
                        if (odbcDataReaderCustom.Read())
                        {
                            try
                            {
                                PAW_InventoryItem_Default item_def = new PAW_InventoryItem_Default();
                                // Each enabled flag is read as a byte and compared as text, so
                                // only a stored 1 counts as enabled. The label is read only in
                                // that case and is written to both strCustomN and the defaults
                                // record, which leaves a disabled field's label unset in
                                // ItemDefaults.xml.
                                string s_t = (odbcDataReaderCustom.GetByte(odbcDataReaderCustom.GetOrdinal("CustomField_Enabled1")).ToString() == "1") ? "TRUE" : "FALSE";
                                if (s_t == "TRUE") strCustom1 = item_def.Custom_Field_1_Label = odbcDataReaderCustom.GetString(odbcDataReaderCustom.GetOrdinal("CustomField_Label1")).ToString();
                                s_t = (odbcDataReaderCustom.GetByte(odbcDataReaderCustom.GetOrdinal("CustomField_Enabled2")).ToString() == "1") ? "TRUE" : "FALSE";
                                if (s_t == "TRUE") strCustom2 = item_def.Custom_Field_2_Label = odbcDataReaderCustom.GetString(odbcDataReaderCustom.GetOrdinal("CustomField_Label2")).ToString();
                                s_t = (odbcDataReaderCustom.GetByte(odbcDataReaderCustom.GetOrdinal("CustomField_Enabled3")).ToString() == "1") ? "TRUE" : "FALSE";
                                if (s_t == "TRUE") strCustom3 = item_def.Custom_Field_3_Label = odbcDataReaderCustom.GetString(odbcDataReaderCustom.GetOrdinal("CustomField_Label3")).ToString();
                                s_t = (odbcDataReaderCustom.GetByte(odbcDataReaderCustom.GetOrdinal("CustomField_Enabled4")).ToString() == "1") ? "TRUE" : "FALSE";
                                if (s_t == "TRUE") strCustom4 = item_def.Custom_Field_4_Label = odbcDataReaderCustom.GetString(odbcDataReaderCustom.GetOrdinal("CustomField_Label4")).ToString();
                                s_t = (odbcDataReaderCustom.GetByte(odbcDataReaderCustom.GetOrdinal("CustomField_Enabled5")).ToString() == "1") ? "TRUE" : "FALSE";
                                if (s_t == "TRUE") strCustom5 = item_def.Custom_Field_5_Label = odbcDataReaderCustom.GetString(odbcDataReaderCustom.GetOrdinal("CustomField_Label5")).ToString();
                                // The defaults describe a single record, so its totalCount is
                                // fixed at 1.
                                item_def.totalCount = 1;
                                if (PeachtreeDataManager._writeToFile)
                                    item_defs.itemDefList.Add(item_def);
                                if (PeachtreeDataManager._addToQueue)
                                {
                                    PeachtreeDataQueue ptItemDefQueue = new PeachtreeDataQueue();
                                    ptItemDefQueue.push(item_def);
                                }
                            }
                            catch (System.Exception exc)
                            {
                                Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree, table value read Exceptions occurs while reading General_INV table {0}", exc.Message), Utilities.Logger.MsgType.Error);
                            }
                        }
                        odbcDataReaderCustom.Close();
                    }
                    catch (System.Exception e)
                    {
                        // For some reason, we're failing just get these "defaults".
                        // log the error
                        Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree data base read Exceptions occurs while reading General_INV table {0}", e.Message), Utilities.Logger.MsgType.Error);
                    }
                    if (PeachtreeDataManager._writeToFile && item_defs.itemDefList.Count > 0)  // if no item_defs found then don't create the file, even if we wanted to.
                    {
                        // ItemDefaults.xml is written through a StreamWriter with XmlSerializer's
                        // default formatting, replacing any existing file at that path.
                        XmlSerializer serializerDef = new XmlSerializer(typeof(InventoryItem_Defaults));
                        TextWriter textWriterDef = new StreamWriter(this.XMLPath + @"\ItemDefaults.xml");
                        serializerDef.Serialize(textWriterDef, item_defs);
                        textWriterDef.Close();
                    }
                }
                CreateItems(ref OdbcConn);

                OdbcConn.Close();
            }
        }

        /// <summary>
        /// Fills componentId on each component by matching its itemRecno against
        /// LineItem.ItemRecordNumber in a single query. For record numbers 12 and 40 the text
        /// becomes "SELECT ItemID, GUID, ItemRecordNumber FROM LineItem WHERE  (ItemRecordNumber =
        /// '12')  OR  (ItemRecordNumber = '40') ". The command runs on the OdbcConn field, which
        /// must already be open; components with no matching row keep componentId unset.
        /// </summary>
        private void GetComponetItemRecordNames(OdbcConnection Odbc, Components comps)
        {
            StringBuilder bld = new StringBuilder();
            if (comps.component.Count < 1)
                return;
            // Create the query string for all the records we might need first;
            bld.Append("SELECT ItemID, GUID, ItemRecordNumber FROM LineItem WHERE ");
            // The counter only decides whether an OR is needed before the next condition.
            int or = 0;
            foreach (Component cmp in comps.component)
            {
                if (or > 0)
                    bld.Append(" OR ");
                bld.Append(string.Format(" (ItemRecordNumber = '{0}') ", cmp.itemRecno));
                or++;
            }
            OdbcCommand cmdItemGet = new OdbcCommand(bld.ToString(), OdbcConn);
            OdbcDataReader or_readerRecords = cmdItemGet.ExecuteReader();
            try
            {
                while (or_readerRecords.Read())
                {
                    try
                    {
                        int itemRec = or_readerRecords.GetInt32(or_readerRecords.GetOrdinal("ItemRecordNumber"));

                        // Each returned row goes to the first component with that record number,
                        // and the break stops the search there. When two components share a record
                        // number, a single matching row therefore sets only the first of them.
                        for (int i = 0; i < comps.component.Count; i++)
                        {
                            if (comps.component[i].itemRecno == itemRec)
                            {
                                comps.component[i].componentId = new ComponentId();
                                comps.component[i].componentId.id = or_readerRecords.GetString(or_readerRecords.GetOrdinal("ItemID"));
                                break;   // Out of the loop once we have our item Id match.
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        Utilities.Logger.LoggerInstance.LogMessage(string.Format("###ErrorPeachtree, Exceptions occurs while reading Lineitem id table {0}", exc.Message), Utilities.Logger.MsgType.Error);
                    }
                }
            }
            catch (System.Exception Exc)
            {
                Utilities.Logger.LoggerInstance.LogMessage(string.Format("###ErrorPeachtree, Exceptions occurs while reading Lineitem id table {0}", Exc.Message), Utilities.Logger.MsgType.Error);
            }
            finally
            {
                // The reader is closed even when reading throws, before control returns to
                // CreateItems on the same connection.
                or_readerRecords.Close();
            }
        }

        /// <summary>
        /// Reads every LineItem row into a PAW_Item and stops early when
        /// PeachtreeDictonary.CancelReadOp is set. A row that throws is logged and left out of both
        /// the file and the queue, and reading continues with the next row.
        /// </summary>
        private void CreateItems(ref OdbcConnection Odbc)
        {
            OdbcCommand odbcCmd = new OdbcCommand(
                                            "SELECT ItemID,ItemClass, ItemDescription, ItemRecordNumber, ItemIsInactive," +
                                            "PriceLevel1Amount,PriceLevel2Amount,SalesDescription, PurchaseDescription, " +
                                            "SaleAcctRecordNumber,LaborCost,SaleAcctRecordNumber,InvAcctRecordNumber,COGSAcctRecordNumber," +
                                            "ReorderPoint,TaxFlag,PartNumber " +
                                            "FROM LineItem", OdbcConn);
            if (odbcCmd == null)
                return;
            Items items = new Items();
            OdbcDataReader odbcDR = odbcCmd.ExecuteReader();
            while (odbcDR.Read())
            {
                if (PeachtreeDictonary.CancelReadOp) break;
                try
                {
                    PAW_Item item = new PAW_Item();
                    item.id.IDName = odbcDR.GetString(odbcDR.GetOrdinal("ItemID")).ToString(); // id
                    item.Classe = odbcDR.GetString(odbcDR.GetOrdinal("ItemClass")).ToString();
                    // ItemIsInactive is read as a byte; only 1 marks the item inactive.
                    item.isInactive = (odbcDR.GetByte(odbcDR.GetOrdinal("ItemIsInactive")).ToString() == "1"); // Is inactive
                    item.descriptionFor_Sales = odbcDR.GetString(odbcDR.GetOrdinal("SalesDescription"));
                    item.descriptonFor_Purchase = odbcDR.GetString(odbcDR.GetOrdinal("PurchaseDescription"));
                    Sales_Price_Info spInfo = new Sales_Price_Info();
                    // Price levels 1 and 2 become entries keyed "1" and "2". decimal.Round keeps
                    // five decimal places and rounds a midpoint to the even digit, so 2.123455
                    // becomes 2.12346 and 2.123465 stays 2.12346; the result is then stored as
                    // text.
                    spInfo.Key = "1"; spInfo.Sales_Price = decimal.Round(odbcDR.GetDecimal(odbcDR.GetOrdinal("PriceLevel1Amount")), 5).ToString();
                    item.sales_Prices.salesPriceInfoList.Add(spInfo);
                    spInfo = new Sales_Price_Info();
                    spInfo.Key = "2"; spInfo.Sales_Price = decimal.Round(odbcDR.GetDecimal(odbcDR.GetOrdinal("PriceLevel2Amount")), 5).ToString();
                    item.sales_Prices.salesPriceInfoList.Add(spInfo);
                    // Last_Unit_Cost is taken from the LaborCost column.
                    item.Last_Unit_Cost = decimal.Round(odbcDR.GetDecimal(odbcDR.GetOrdinal("LaborCost")), 5);

                    // Items of class "2" skip all three ledger lookups; items of any other class
                    // try each one.
                    if (item.Classe != "2")
                    {
                        // GL accounts
                        int rec_no = 0;
                        // TryParse leaves rec_no at 0 when the text is not a number. When
                        // GetAccountId returns null, that account element is left unset.
                        Int32.TryParse(GetValueFromTable(odbcDR, "SaleAcctRecordNumber").ToString(), out rec_no);
                        string id = PeachtreeDictonary.GetAccountId(rec_no);
                        if (id != null)
                        {
                            item.GL_Sales_Account = new ID();
                            item.GL_Sales_Account.IDName = id;
                        }
                        rec_no = 0;
                        Int32.TryParse(GetValueFromTable(odbcDR, "InvAcctRecordNumber").ToString(), out rec_no);
                        id = PeachtreeDictonary.GetAccountId(rec_no);
                        if (id != null)
                        {
                            item.GL_Inventory_Account = new ID();
                            item.GL_Inventory_Account.IDName = id;
                        }
                        rec_no = 0;
                        Int32.TryParse(GetValueFromTable(odbcDR, "COGSAcctRecordNumber").ToString(), out rec_no);
                        id = PeachtreeDictonary.GetAccountId(rec_no);
                        if (id != null)
                        {
                            item.GL_COGSSalary_Acct = new ID();
                            item.GL_COGSSalary_Acct.IDName = id;
                        }
                    }

                    // ReorderPoint becomes Minimum_Stock, rounded to five places like the prices.
                    item.Minimum_Stock = decimal.Round(odbcDR.GetDecimal(odbcDR.GetOrdinal("ReorderPoint")), 5);

                    // Custom Fields
                    CustomField field = new CustomField();
                    // Every item gets all five custom fields, indexed 1 to 5, with descriptions
                    // taken from the strCustom fields set in ItemThread; only the description and
                    // index are filled here.
                    field.Description = strCustom1;
                    field.value.Index = "1";
                    item.customFields.customFieldList.Add(field);

                    field = new CustomField();
                    field.Description = strCustom2;
                    field.value.Index = "2";
                    item.customFields.customFieldList.Add(field);

                    field = new CustomField();
                    field.Description = strCustom3;
                    field.value.Index = "3";
                    item.customFields.customFieldList.Add(field);

                    field = new CustomField();
                    field.Description = strCustom4;
                    field.value.Index = "4";
                    item.customFields.customFieldList.Add(field);

                    field = new CustomField();
                    field.Description = strCustom5;
                    field.value.Index = "5";
                    item.customFields.customFieldList.Add(field);

                    // TaxFlag becomes the text TRUE only when it reads as "1"; any other value,
                    // including an empty one, gives FALSE.
                    item.IsTaxable = (Convert.ToString(GetValueFromTable(odbcDR, "TaxFlag")) == "1") ? "TRUE" : "FALSE";

                    // Now we need to look up the Components based on BOMHistory...
                    int itemrecno = odbcDR.GetInt32(odbcDR.GetOrdinal("ItemRecordNumber"));
                    string strItemRec = string.Format("{0}", itemrecno);
                    // The record-number-to-ID pair is added before the BOM lookup, so it stays in
                    // ItemDict even when a later step throws and the item itself is dropped.
                    PeachtreeDictonary.ItemDict.Add(itemrecno, item.id.IDName);

                    // Build BOMHist command...
                    OdbcCommand odbcBOMHist = new OdbcCommand(string.Format("SELECT * FROM BOMHist where AssemblyRecordNo={0}", strItemRec), OdbcConn);
                    if (odbcBOMHist != null)
                    {
                        OdbcDataReader bomReader = odbcBOMHist.ExecuteReader();
                        try
                        {
                            if (bomReader != null)
                            {
                                // Only the first BOMHist row for the assembly is used; its
                                // NoComponents value says how many numbered slot pairs to read
                                // from that row.
                                if (bomReader.Read())
                                {

                                    item.Number_of_Components = bomReader.GetInt32(bomReader.GetOrdinal("NoComponents"));
                                }
                                else // must be at zero then!
                                {
                                    item.Number_of_Components = 0;
                                }

                                // Iterate through the reader and build up the components for this item.
                                for (int i = 0; i < item.Number_of_Components; i++)
                                {

                                    // Slot columns count from 1 while Component_Number counts from
                                    // 0, so the third component reads CmpRecordNumber3 and
                                    // CmpQtyNeeded3 and gets Component_Number 2.
                                    string strItemCol = string.Format("CmpRecordNumber{0}", i + 1);
                                    string strQtyCol = string.Format("CmpQtyNeeded{0}", i + 1);
                                    Component c = new Component();
                                    c.Component_Number = i;
                                    c.itemRecno = bomReader.GetInt32(bomReader.GetOrdinal(strItemCol));
                                    c.Qty_Needed = decimal.Round(bomReader.GetDecimal(bomReader.GetOrdinal(strQtyCol)), 5);
                                    item.components.component.Add(c);
                                }
                                // An item with no BOM row, or with NoComponents of 0, still gets
                                // one component numbered 0 with quantity 0.
                                if (item.Number_of_Components == 0) // answer not found, add in empty Component
                                {
                                    Component c = new Component();
                                    c.Component_Number = 0;
                                    c.Qty_Needed = decimal.Round(0.0M, 5);
                                    item.components.component.Add(c);
                                }
                                // The BOM reader is closed before GetComponetItemRecordNames opens
                                // its own reader on the same connection.
                                bomReader.Close();

                                // Unfortunately we need to do another query.. to get the Real ID names for the items
                                GetComponetItemRecordNames(OdbcConn, item.components);
                            }
                        }
                        catch (System.Exception exc)
                        {
                            // A BOM failure sets the count to 0 but keeps any components already
                            // added, and the item is still exported.
                            item.Number_of_Components = 0;
                            Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree, Exceptions occurs while reading BOMHist table {0}", exc.Message), Utilities.Logger.MsgType.Error);
                        }
                    }

                    // Part number, May or may not exist (will be empty node if not)...
                    string strPartNum = odbcDR.GetString(odbcDR.GetOrdinal("PartNumber")).ToString();
                    if (!string.IsNullOrEmpty(strPartNum))
                    {
                        item.Part_Number = strPartNum;
                    }
                    // Every item carries the LineItem row count as totalCount.
                    item.totalCount = this.numOfEntries;
                    if (PeachtreeDataManager._writeToFile)
                        items.itemList.Add(item);
                    if (PeachtreeDataManager._addToQueue)
                    {
                        PeachtreeDataQueue ptItemQueue = new PeachtreeDataQueue();
                        ptItemQueue.push(item);
                    }
                }
                catch (System.Exception exc)
                {
                    Utilities.Logger.LoggerInstance.LogMessage(string.Format("*ErrorPeachtree, Exceptions occurs while reading lineitem {0}", exc.Message), Utilities.Logger.MsgType.Error);
                }
            }
            odbcDR.Close();
            if (PeachtreeDataManager._writeToFile && items.itemList.Count > 0)  // if no items found then don't create the file, even if we wanted to.
            {
                // Items.xml is written through a StreamWriter with default XmlSerializer
                // formatting, replacing any existing file at that path.
                XmlSerializer serializer = new XmlSerializer(typeof(Items));
                TextWriter textWriter = new StreamWriter(this.XMLPath + @"\Items.xml");
                serializer.Serialize(textWriter, items);
                textWriter.Close();
            }
        }
    }
}
