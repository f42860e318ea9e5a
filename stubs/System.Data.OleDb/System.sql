-- The A-Link system database (System.mdb): the tables and columns this project reads.
CREATE TABLE tabPanelType (
    iPanelType INTEGER PRIMARY KEY,
    cPanelType TEXT,
    -- the panel type whose parameter descriptions this one shares, or 0
    iBasPanelType INTEGER,
    -- the length of the parameter map
    iDataSize INTEGER,
    iPasscodeAddr INTEGER
);

CREATE TABLE ParaDescription (
    iPanelType INTEGER NOT NULL,
    iAddr INTEGER NOT NULL,
    iBar INTEGER,
    iSize INTEGER,
    cOpt TEXT,
    iParaType INTEGER,
    cDefaultValue TEXT,
    PRIMARY KEY (iPanelType, iAddr)
);
