-- The A-Link client database (ClientData.mdb): the tables and columns this project reads and writes.
CREATE TABLE tabCustomer (
    iCustomerID INTEGER PRIMARY KEY,
    cCustomerName TEXT,
    cCustomerNo TEXT,
    cCustomerContact TEXT,
    cCustomerAddress TEXT,
    cCustomerSuburb TEXT,
    cCustomerPCode TEXT,
    cReserve1 TEXT,
    cRemoteAddress TEXT,
    iRemotePort INTEGER,
    iPanelType INTEGER,
    -- a parameter map: one character per parameter address
    cParameters TEXT,
    -- set for customers that are not in service
    lFlag INTEGER
);

-- Virtual parameters: values at addresses past the panel type's parameter map.
CREATE TABLE tabPanelMisc (
    iCustomerID INTEGER NOT NULL,
    iAddr INTEGER NOT NULL,
    cContent TEXT,
    PRIMARY KEY (iCustomerID, iAddr)
);

CREATE TABLE dicUser (
    cUserName TEXT PRIMARY KEY,
    cPassword TEXT,
    iAuthorityLevel INTEGER
);

CREATE TABLE dicAuthorityList (
    iAuthorityLevel INTEGER NOT NULL,
    iAuthority INTEGER NOT NULL
);

-- The dealer shown on certificates: at most one row.
CREATE TABLE tabDealer (
    cName TEXT,
    cPhoneNumber TEXT,
    cAddress TEXT,
    cEmail TEXT,
    cWebsite TEXT,
    cContactName TEXT,
    oLogo BLOB
);
