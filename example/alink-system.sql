-- Sample rows for the A-Link system database (stubs/System.Data.OleDb/System.sql).
INSERT INTO tabPanelType VALUES (28, 'AMAX 2100', 0, 10, 2), (30, 'AMAX 4000', 0, 10, 12);
INSERT INTO ParaDescription VALUES (28, 2, 0, 4, 'PASSCODE', 3, ''), (30, 12, 0, 4, 'PASSCODE', 3, '');
