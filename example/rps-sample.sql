-- Sample rows for the RPS schema (Rps.PanelInfoDriver/rps-schema.sql): two panels, P1 "Shop" ready on every
-- connection and P2 "Warehouse" without an address. Their configuration image is of format 7:
-- passcodes RPS1/AUTO2/APP3, users 1 "Alice" (1234) and 3 "Bob" (56789), area 1, output 2, door 1.
INSERT INTO PanelTypes VALUES (1, 8, 'B5512 US1B', 'B5512'), (2, 10, 'B8512 US1A', 'B8512');
INSERT INTO Products VALUES (8, 'B5512', 1, 1), (10, 'B8512', 0, 0);
INSERT INTO Dealer (Name, PhoneNumber, Address, Email, Website, ContactName)
VALUES ('Acme Security', '555-0100', '1 Main St, Springfield', 'sales@acme.invalid', 'acme.invalid', 'Ann');
INSERT INTO Operators VALUES ('installer', 'secret', 5);
INSERT INTO SecurityLevelSettings VALUES (1, 3);
INSERT INTO WebServices VALUES ('https://cloud.invalid/');
INSERT INTO Version VALUES ('1.0.0');

WITH RECURSIVE users(i, records) AS (
    SELECT 0, X''
    UNION ALL
    SELECT i + 1, records
        || CASE i WHEN 1 THEN X'1234FF' WHEN 3 THEN X'56789F' ELSE X'FFFFFF' END
        || zeroblob(34) || CASE i WHEN 1 THEN X'01' ELSE X'00' END || zeroblob(6)
    FROM users WHERE i < 251
), image(pif) AS (
    SELECT CAST(
        zeroblob(86) || 'Lobby' || zeroblob(2924)
        || 'RPS1' || zeroblob(20) || 'AUTO2' || zeroblob(19) || 'APP3' || zeroblob(20)
        || zeroblob(22785) || (SELECT records FROM users WHERE i = 251)
        || zeroblob(424) || zeroblob(32) || 'Alice' || zeroblob(27) || zeroblob(32) || 'Bob' || zeroblob(29)
        || zeroblob(34188) || zeroblob(64) || 'Siren'
        || zeroblob(54435) || 'Front' || zeroblob(835) AS BLOB)
)
INSERT INTO Panels (Guid, Name, PanelTypeId, AccountNumber, Description, Address, City, State, ZipCode, Contact,
    RomRevision, ConnectionType, DataLockId, TempPassCode, UnattendedStatus, CloudId, CloudToken, PifStructureVersion, PifData)
SELECT 'P1', 'Shop', 1, '1001', 'Front shop', '1 Main St', 'Springfield', 'IL', '62701', 'Ann', '3.10', 1, 5,
       '127.0.0.1,7700,30', 1, 'cloud-1', 'token-1', 7, pif FROM image
UNION ALL
SELECT 'P2', 'Warehouse', 2, '1002', '', '', '', '', '', '', '3.10', 1, 0, '', 0, NULL, NULL, 7, pif FROM image;

INSERT INTO ProxyConnectionData VALUES (1, 'P1', '127.0.0.2', 7701);
