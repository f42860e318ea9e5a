-- Sample rows for the A-Link client database (stubs/System.Data.OleDb/ClientData.sql).
INSERT INTO tabCustomer (iCustomerID, cCustomerName, cCustomerNo, cCustomerContact, cCustomerAddress, cCustomerSuburb,
    cCustomerPCode, cReserve1, cRemoteAddress, iRemotePort, iPanelType, cParameters, lFlag)
VALUES (1, 'Bakery', 'A1', 'Ann', '1 High St', 'Leeds', 'LS1', '1.2', '127.0.0.1', 7700, 28, 'xx1234yyyy', NULL),
       (2, 'Garage', 'A2', 'Bob', '2 Low St', 'Leeds', 'LS2', '1.2', '127.0.0.1', 7701, 30, 'zzzzzzzzzz', NULL);
INSERT INTO tabPanelMisc VALUES (2, 12, '4321');
INSERT INTO dicUser VALUES ('ADMIN', 'admin', 1);
INSERT INTO tabDealer (cName, cPhoneNumber, cAddress, cEmail, cWebsite, cContactName)
VALUES ('Acme Security', '555-0100', '1 Main St, Springfield', 'sales@acme.invalid', 'acme.invalid', 'Ann');
