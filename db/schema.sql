-- The PostgreSQL schema of the Inventory component: tables, views, procedures and the seed rows
-- the code needs. Loading it drops and recreates everything.
DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

-- Localised metadata texts and default values (system language).
CREATE TABLE METADATA (
    METADATAID integer PRIMARY KEY,
    TEXT varchar(1000) NOT NULL,
    DEFAULTVALUE varchar(255)
);

-- Asset types: the system root types 1-6 are their own system type.
CREATE TABLE ASSETTYPE (
    ASSETTYPEID serial PRIMARY KEY,
    NAME varchar(100) NOT NULL,
    PARENTASSETTYPEID integer REFERENCES ASSETTYPE (ASSETTYPEID),
    SYSTEMASSETTYPEID integer NOT NULL,
    ISSYSTEMTYPE integer NOT NULL DEFAULT 0
);

-- Assets.
CREATE TABLE WORKSTAT (
    WS_NUM serial PRIMARY KEY,
    COMPNAME varchar(100),
    ASSETTYPEID integer
);

-- An invalid asset: any asset but Unassigned (999999) whose type is unknown or whose identifier is empty.
CREATE VIEW vInvalidAsset AS
SELECT w.WS_NUM
FROM WORKSTAT w
LEFT JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID
WHERE w.WS_NUM <> 999999
  AND (t.ASSETTYPEID IS NULL OR w.COMPNAME IS NULL OR btrim(w.COMPNAME) = '');

-- Technicians (who signs in) and their security groups: the operations a group grants and the
-- values a group restricts a field to (none: any value).
CREATE TABLE SECURITYGROUP (
    SECURITYGROUPID serial PRIMARY KEY,
    NAME varchar(100) NOT NULL
);

CREATE TABLE SECURITYGROUP_OPERATION (
    SECURITYGROUPID integer NOT NULL REFERENCES SECURITYGROUP (SECURITYGROUPID),
    OPERATION varchar(100) NOT NULL,
    PRIMARY KEY (SECURITYGROUPID, OPERATION)
);

CREATE TABLE SECURITYGROUP_RESTRICTION (
    SECURITYGROUPID integer NOT NULL REFERENCES SECURITYGROUP (SECURITYGROUPID),
    FIELD varchar(100) NOT NULL,
    VALUE varchar(255) NOT NULL,
    PRIMARY KEY (SECURITYGROUPID, FIELD, VALUE)
);

CREATE TABLE TECHNICIAN (
    TECHNICIANID serial PRIMARY KEY,
    LOGINNAME varchar(100) NOT NULL UNIQUE,
    FULLNAME varchar(255) NOT NULL,
    SECURITYGROUPID integer NOT NULL REFERENCES SECURITYGROUP (SECURITYGROUPID)
);

-- The system log.
CREATE TABLE SYSTEMLOG (
    SYSTEMLOGID serial PRIMARY KEY,
    LOGDATE timestamp NOT NULL,
    CONTEXT varchar(100) NOT NULL,
    EVENTTYPE varchar(50) NOT NULL,
    MESSAGEID integer NOT NULL,
    MESSAGE text,
    DETAILS text
);

-- Seed rows.
INSERT INTO SECURITYGROUP (SECURITYGROUPID, NAME) VALUES (1, 'Administrators'), (2, 'Read only');
INSERT INTO SECURITYGROUP_OPERATION (SECURITYGROUPID, OPERATION) VALUES
    (1, 'AddAsset'), (1, 'DeleteAsset'), (1, 'AdministratorSecurity');
SELECT setval('securitygroup_securitygroupid_seq', 100);

-- The component's own login, the asset monitor's and an administrator.
INSERT INTO TECHNICIAN (TECHNICIANID, LOGINNAME, FULLNAME, SECURITYGROUPID) VALUES
    (1, 'Inventory', 'Inventory component', 1),
    (2, 'AssetMonitor', 'Asset monitor', 1),
    (3, 'admin', 'Administrator', 1);
SELECT setval('technician_technicianid_seq', 100);

INSERT INTO ASSETTYPE (ASSETTYPEID, NAME, PARENTASSETTYPEID, SYSTEMASSETTYPEID, ISSYSTEMTYPE) VALUES
    (1, 'Other', NULL, 1, 1),
    (2, 'Computer', NULL, 2, 1),
    (3, 'Printer', NULL, 3, 1),
    (4, 'Router', NULL, 4, 1),
    (5, 'Switch', NULL, 5, 1),
    (6, 'Hub', NULL, 6, 1);
SELECT setval('assettype_assettypeid_seq', 100);

INSERT INTO WORKSTAT (WS_NUM, COMPNAME, ASSETTYPEID) VALUES (999999, 'Unassigned', 1);

INSERT INTO METADATA (METADATAID, TEXT) VALUES
    (7319, 'Invalid assets'),
    (7320, 'The number of invalid assets is within the allowed number.'),
    (7321, 'There are more invalid assets than allowed.'),
    (7322, '{0} invalid assets found by the health item {1} ({2}).');
