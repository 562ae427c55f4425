-- A small Peachtree company for the reader and conversion tests (written into the stand-in by PeachtreeReaderTests), in one transaction
-- so that a test run elsewhere reading the same stand-in sees either the old or the new rows.
START TRANSACTION;
DELETE FROM Chart; DELETE FROM General_GL; DELETE FROM Jobs; DELETE FROM Customers; DELETE FROM General_AR;
DELETE FROM Address; DELETE FROM Contacts; DELETE FROM General_INV; DELETE FROM General_AP; DELETE FROM Vendors;
DELETE FROM Employee; DELETE FROM LineItem; DELETE FROM Tax_Code; DELETE FROM Tax_Authority;
DELETE FROM DefaultPayrollField; DELETE FROM BOMHist; DELETE FROM JrnlHdr; DELETE FROM JrnlRow;
INSERT INTO Chart (GLAcntNumber, AccountID, AccountDescription, AccountType, Balance0Net) VALUES
  (1, '1000', 'Cash', 0, 500), (2, '1100', 'Accounts Receivable', 1, 0), (3, '2000', 'Accounts Payable', 10, 0),
  (4, '4000', 'Sales', 21, 0), (5, '6000', 'Wages Expense', 24, 0), (6, '1200', 'Inventory', 2, 0);
INSERT INTO Chart (GLAcntNumber, AccountID, AccountDescription, AccountType, AccountIsInactive) VALUES (7, '1500', 'Old Truck', 5, 1);
INSERT INTO General_GL (Version, Periods0FrmDate, Periods0ToDate) VALUES ('1', '2020-01-01', '2020-01-31');
INSERT INTO Jobs (JobID, CustomerRecordNumber) VALUES ('REMODEL', 1);
INSERT INTO General_AR (AcctgModule, ARAcctRecordNumber, Terms_DueDays, Terms_DiscDays, Terms_DiscountPcnt,
  SalesTypeName1, Taxable1, SalesTypeName2) VALUES (1, 2, 30, 10, 2, 'Regular', 1, 'Exempt');
INSERT INTO Customers (CustomerRecordNumber, CustomerID, Customer_Bill_Name, Contact, Phone_Number, PhoneNumber2, WhichShipVia, Terms_DueDays,
  Terms_DiscDays, TermsDueAtMonthEnd) VALUES (1, 'ALDRED', 'Aldred Builders', 'Tom Aldred', '555-0100', '555-0102', 'Airborne', 30, 10, 1);
INSERT INTO Customers (CustomerRecordNumber, CustomerID, Customer_Bill_Name, CustomerIsInactive) VALUES (2, 'BYGONE', 'Bygone Homes', 1);
INSERT INTO Address (CustomerRecordNumber, AddressTypeNumber, Name, AddressLine1, City, State, Zip, Country) VALUES
  (1, 0, '', '12 Oak St', 'Atlanta', 'GA', '30301', 'USA'), (1, 1, 'Site', '5 Elm Rd', 'Macon', 'GA', '31201', 'USA'),
  (0, 0, 'Acme Supply', '1 Main St', 'Dallas', 'TX', '75201', 'USA');
INSERT INTO Contacts (CustomerRecord, LastName, FirstName, Fax) VALUES (1, 'Aldred', 'Tom', '555-0101');
INSERT INTO General_INV (AcctgModule, ShipViaDesc1, ShipViaDesc2) VALUES (7, 'Airborne', 'Courier');
INSERT INTO General_AP (AcctgModule, TermsDueDays) VALUES (2, 30);
INSERT INTO Vendors (VendorRecordNumber, VendorID, Name, PhoneNumber, DueDays) VALUES (1, 'ACME', 'Acme Supply', '555-0200', 30);
INSERT INTO Vendors (VendorRecordNumber, VendorID, Name, IsInactive) VALUES (2, 'DORMANT', 'Dormant Mills', 1);
INSERT INTO Employee (EmpRecordNumber, EmployeeID, EmployeeName, Employee_FirstName, Employee_LastName, HireDate)
  VALUES (1, 'SMITH', 'Jane Smith', 'Jane', 'Smith', '2019-05-01');
INSERT INTO Employee (EmpRecordNumber, EmployeeID, EmployeeName, Employee_FirstName, Employee_LastName, EmployeeIsInactive)
  VALUES (2, 'LEFT', 'Lee Left', 'Lee', 'Left', 1);
INSERT INTO LineItem (ItemRecordNumber, ItemID, ItemClass, SalesDescription, PriceLevel1Amount, SaleAcctRecordNumber,
  InvAcctRecordNumber, COGSAcctRecordNumber, TaxFlag, LaborCost) VALUES (1, 'WIDGET', '1', 'Widget', 25, 4, 6, 5, 1, 20),
  (2, 'BOLTS', '0', 'Bolts', 2, 4, 0, 5, 1, 1), (3, 'LABOR', '4', 'Labor', 40, 4, 0, 0, 0, 0), (4, 'FREIGHT', '6', 'Freight', 10, 4, 0, 0, 0, 0),
  (5, 'KIT', '3', 'Widget kit', 60, 4, 6, 5, 1, 45);
INSERT INTO BOMHist (AssemblyRecordNo, NoComponents, CmpRecordNumber1, CmpQtyNeeded1) VALUES (5, 1, 1, 2);
INSERT INTO Tax_Code (ID, Description, TaxAuthority1) VALUES ('GA', 'Georgia', 'Ga-St');
INSERT INTO Tax_Authority (ID, Description, Rate1, VendorRecordNumber, GLAcntNumber) VALUES ('Ga-St', 'Georgia State', 4, 1, 3);
INSERT INTO DefaultPayrollField (FieldNumber, Description, AccountRecordNumber) VALUES (1, 'Gross', 5);
INSERT INTO JrnlHdr (PostOrder, JrnlKey_Journal, Module, TransactionDate, Reference, MainAmount, GLAcntNumber,
  TotalInvoicePaid, JrnlTypeEx, TrxAddress1) VALUES
  (1, 7, 'I', '2020-01-02', 'ADJ1', 50, 6, 0, 0, ''),
  (2, 1, 'R', '2020-01-12', 'R100', 100, 1, 100, 0, ''),
  (3, 2, 'P', '2020-01-04', '1001', -40, 1, 0, 0, '1 Main St'),
  (4, 3, 'R', '2020-01-05', 'INV1', 100, 2, 0, 0, ''),
  (5, 12, 'R', '2020-01-06', 'CM1', -25, 2, 0, 2, ''),
  (6, 4, 'P', '2020-01-07', 'B100', 60, 3, 0, 0, ''),
  (7, 10, 'P', '2020-01-08', 'PO1', 100, 3, 0, 0, '1 Main St'),
  (8, 11, 'R', '2020-01-09', 'SO1', 50, 2, 0, 0, ''),
  (9, 5, 'Y', '2020-01-10', '1002', 800, 1, 0, 0, ''),
  (10, 0, 'G', '2020-01-11', 'GJ1', 0, 0, 0, 0, ''),
  (11, 2, 'P', '2020-01-13', '1003', -57, 1, 60, 0, '1 Main St'),
  (12, 3, 'R', '2020-01-14', 'INV2', -20, 2, 0, 0, '');
INSERT INTO JrnlRow (PostOrder, RowNumber, CustomerRecordNumber, VendorRecordNumber, EmpRecordNumber, ItemRecordNumber,
  GLAcntNumber, PayrollFieldNumber, Quantity, UnitCost, StockingQuantity, StockingUnitCost, Amount, RowDescription, DistNumber) VALUES
  (1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, '', 0), (1, 1, 0, 0, 0, 0, 5, 0, 0, 0, 2, 25, 50, 'Shrinkage', 1),
  (3, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (3, 1, 0, 0, 0, 0, 5, 0, 0, 0, 0, 0, 40, 'Supplies', 1),
  (4, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (4, 1, 0, 0, 0, 1, 4, 0, 4, 25, 4, 25, -100, 'Widgets', 1),
  (5, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (5, 1, 0, 0, 0, 1, 4, 0, 1, 25, 1, 25, 25, 'Returned widget', 1),
  (6, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (6, 1, 0, 0, 0, 1, 6, 0, 3, 20, 3, 20, 60, 'Widgets', 1),
  (7, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (7, 1, 0, 0, 0, 1, 6, 0, 5, 20, 5, 20, 100, 'Widgets', 1),
  (8, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (8, 1, 0, 0, 0, 1, 4, 0, 2, 25, 2, 25, -50, 'Widgets', 1),
  (9, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (9, 1, 0, 0, 0, 0, 5, 1, 0, 0, 0, 0, 800, 'Gross', 0),
  (10, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 10, 'Transfer in', 0), (10, 2, 0, 0, 0, 0, 4, 0, 0, 0, 0, 0, -10, 'Transfer out', 0),
  (11, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0), (12, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0),
  (12, 1, 0, 0, 0, 3, 4, 0, 1, 20, 1, 20, 20, 'Labor refund', 1);
-- A receipt and a check paying an invoice and a bill: LinkToAnotherTrx is its PostOrder, InvNumForThisTrx its reference.
-- The check pays 57 and takes a discount of 3 (RowType 4) into Sales.
INSERT INTO JrnlRow (PostOrder, RowNumber, CustomerRecordNumber, GLAcntNumber, Amount, RowDescription, LinkToAnotherTrx, InvNumForThisTrx, RowType) VALUES
  (2, 1, 1, 2, -100, 'Payment', 4, 'INV1', 0), (11, 1, 0, 3, 57, 'Bill B100', 6, 'B100', 0), (11, 2, 0, 4, -3, 'Discount', 0, '', 4);
COMMIT;
