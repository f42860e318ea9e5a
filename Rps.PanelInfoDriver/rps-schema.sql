-- RPS database schema: only the tables and columns that RpsRepository reads and writes.
CREATE TABLE PanelTypes (
    PanelTypeId INTEGER PRIMARY KEY,
    ProductId INTEGER NOT NULL,
    Name TEXT,
    Description TEXT
);

CREATE TABLE Panels (
    Guid TEXT PRIMARY KEY,
    Name TEXT,
    PanelTypeId INTEGER NOT NULL REFERENCES PanelTypes (PanelTypeId),
    AccountNumber TEXT,
    Description TEXT,
    Address TEXT,
    City TEXT,
    State TEXT,
    ZipCode TEXT,
    Contact TEXT,
    RomRevision TEXT,
    ConnectionType INTEGER,
    DataLockId INTEGER,
    -- "ip,port,timeout"
    TempPassCode TEXT,
    UnattendedStatus INTEGER,
    CloudId TEXT,
    CloudToken TEXT,
    PifStructureVersion INTEGER,
    PifData BLOB
);

-- Cellular connection data of a panel.
CREATE TABLE ProxyConnectionData (
    PanelCellularId INTEGER PRIMARY KEY,
    PanelGuid TEXT NOT NULL REFERENCES Panels (Guid),
    IpAddress TEXT,
    Port INTEGER
);

CREATE TABLE Products (
    ProductId INTEGER PRIMARY KEY,
    Name TEXT,
    SupportsWyless INTEGER NOT NULL DEFAULT 0,
    SupportsCloud INTEGER NOT NULL DEFAULT 0
);

-- At most one row.
CREATE TABLE Dealer (
    Name TEXT,
    PhoneNumber TEXT,
    Address TEXT,
    Email TEXT,
    Website TEXT,
    ContactName TEXT,
    Logo BLOB
);

CREATE TABLE Operators (
    UserName TEXT PRIMARY KEY,
    Password TEXT,
    SecurityLevel INTEGER NOT NULL
);

CREATE TABLE SecurityLevelSettings (
    SettingId INTEGER PRIMARY KEY,
    SecurityLevel INTEGER NOT NULL
);

CREATE TABLE WebServices (
    CloudUri TEXT
);

CREATE TABLE Version (
    Version TEXT
);
