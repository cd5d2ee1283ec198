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

-- ===== Core: asset types, assets, users, audits, property values, items =====

-- Asset types: the system root types 1-6 are their own system type.
CREATE TABLE ASSETTYPE (
    ASSETTYPEID serial PRIMARY KEY,
    NAME varchar(100) NOT NULL,
    PARENTASSETTYPEID integer REFERENCES ASSETTYPE (ASSETTYPEID),
    SYSTEMASSETTYPEID integer NOT NULL,
    ISSYSTEMTYPE integer NOT NULL DEFAULT 0
);

-- Lookup lists: locations, departments (with their number), department numbers, networks.
CREATE TABLE LOCATION (
    LOCATIONID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL
);

CREATE TABLE DEPARTMENT (
    DEPARTMENTID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL,
    DEPARTMENTNUMBER varchar(100)
);

CREATE TABLE DEPARTMENTNUMBER (
    DEPARTMENTNUMBERID serial PRIMARY KEY,
    DEPARTMENTNUMBER varchar(100) NOT NULL
);

CREATE TABLE NETWORK (
    NETWORKID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL
);

-- The users assets are associated with.
CREATE TABLE TIUSER (
    USERID serial PRIMARY KEY,
    FULLNAME varchar(255) NOT NULL,
    LOCATION varchar(255),
    DEPARTMENT varchar(255),
    DEPARTMENTNUMBER varchar(100)
);

-- Assets. COMPNAME is the identifier; USERID 0 is no user; WorkStationStateId 0 active, 1 retired;
-- TEXT1-TEXT6 are the user-defined fields; AUDIT_ID names the baseline file <AUDIT_ID>.xml.
CREATE TABLE WORKSTAT (
    WS_NUM serial PRIMARY KEY,
    COMPNAME varchar(255),
    ASSETTYPEID integer,
    DESCRIPTION varchar(1000),
    LOCATION varchar(255),
    USERID integer NOT NULL DEFAULT 0,
    TIUSERID integer,
    WORKSTAT_DEPT varchar(255),
    WORKSTAT_DEPT_NUM varchar(100),
    NETWORK varchar(255),
    MODEMNUMBER varchar(100),
    MODEMEXTENSION varchar(100),
    TEXT1 varchar(255),
    TEXT2 varchar(255),
    TEXT3 varchar(255),
    TEXT4 varchar(255),
    TEXT5 varchar(255),
    TEXT6 varchar(255),
    SCHEDULEDAUDITELIGIBLEFLAG integer NOT NULL DEFAULT 1,
    RCENABLED integer NOT NULL DEFAULT 0,
    WorkStationStateId integer NOT NULL DEFAULT 0,
    WorkStationStateDate timestamp,
    WorkStationStateSetBy varchar(255),
    AssetScanProcessingTypeId integer NOT NULL DEFAULT 0,
    AUDIT_ID integer,
    AUDIT_DATE timestamp,
    COMPANYASSETUNIQUEID varchar(255),
    COMPANYASSETUNIQUEIDSCANDATE timestamp
);

-- Asset locks: the technician who holds each locked asset.
CREATE TABLE ASSETLOCK (
    WS_NUM integer PRIMARY KEY,
    TECHNICIANID integer NOT NULL,
    LOCKEDBY varchar(255) NOT NULL,
    LOCKDATE timestamp NOT NULL
);

-- Hardware component definitions (categories) of the system asset types, and the property
-- definitions of each component.
CREATE TABLE ASSETCOMPONENTDEFINITION (
    ASSETCOMPONENTDEFINITIONID serial PRIMARY KEY,
    NAME varchar(100) NOT NULL,
    LOCALIZEDNAME varchar(255),
    SYSTEMASSETTYPEID integer NOT NULL,
    PARENTCOMPONENTDEFINITIONID integer REFERENCES ASSETCOMPONENTDEFINITION (ASSETCOMPONENTDEFINITIONID),
    DISPLAYORDERSEQUENCE integer NOT NULL DEFAULT 0
);

CREATE TABLE AssetPropertyDefinition (
    AssetPropertyDefinitionId serial PRIMARY KEY,
    ASSETCOMPONENTDEFINITIONID integer NOT NULL REFERENCES ASSETCOMPONENTDEFINITION (ASSETCOMPONENTDEFINITIONID),
    DESCRIPTION varchar(255) NOT NULL,
    DisplayOrderSequence integer NOT NULL DEFAULT 0,
    ISCOMPONENTKEY integer NOT NULL DEFAULT 0
);

-- Audits of assets: AUDITTYPEID 0 and 34 are baselines; AUDIT_LICENSE 1 is a licensed audit.
CREATE TABLE WORKSTATION_AUDIT_HISTORY (
    WorkstationAuditId serial PRIMARY KEY,
    WS_NUM integer NOT NULL,
    AUDIT_DATE timestamp NOT NULL,
    AUDITTYPEID integer NOT NULL DEFAULT 0,
    AUDIT_LICENSE integer NOT NULL DEFAULT 0,
    AUDITDATASTORAGE integer NOT NULL DEFAULT 0
);

-- Property values recorded by audits; StatusCode 4 is a removed value.
CREATE TABLE WORKSTATION_COMPONENTS (
    WorkstationComponentId serial PRIMARY KEY,
    WS_NUM integer NOT NULL,
    WorkstationAuditId integer NOT NULL,
    ComponentId integer NOT NULL,
    GroupId integer,
    ComponentValue varchar(1000),
    ComponentValueTypeID integer NOT NULL DEFAULT 0,
    IsCurrent integer,
    StatusCode integer NOT NULL DEFAULT 0
);

-- Property values kept for their asset whatever later audits find.
CREATE TABLE WORKSTATION_STICKY_COMPONENTS (
    WORKSTATIONCOMPONENTID integer PRIMARY KEY,
    WS_NUM integer NOT NULL
);

-- Items (equipment) of assets; SOURCE 10 is an item the user deleted, which never moves.
CREATE TABLE ITEM (
    ITEM_ID serial PRIMARY KEY,
    WS_NUM integer NOT NULL,
    SOURCE integer NOT NULL DEFAULT 0,
    SERIALNUMBER varchar(255),
    PRODUCT varchar(255),
    PRODUCTTYPE varchar(255),
    MANUFACTURER varchar(255),
    PARTNUMBER varchar(255),
    PURCHASEVENDOR varchar(255),
    MAINTENANCEVENDOR varchar(255),
    PRICE numeric(19, 4) NOT NULL DEFAULT 0
);

-- An invalid asset: any asset but Unassigned (999999) whose type is unknown or whose identifier is empty.
CREATE VIEW vInvalidAsset AS
SELECT w.WS_NUM
FROM WORKSTAT w
LEFT JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID
WHERE w.WS_NUM <> 999999
  AND (t.ASSETTYPEID IS NULL OR w.COMPNAME IS NULL OR btrim(w.COMPNAME) = '');

-- ===== Security and system log =====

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

-- ===== J15-J17: asset types, components, property definitions, data types (issue 4) =====

-- The data types of user-defined fields, found by name.
CREATE TABLE CONFIGURATIONDATATYPE (
    CONFIGURATIONDATATYPEID integer PRIMARY KEY,
    NAME varchar(50) NOT NULL UNIQUE
);
INSERT INTO CONFIGURATIONDATATYPE (CONFIGURATIONDATATYPEID, NAME) VALUES
    (1, 'VarChar'), (2, 'Int'), (3, 'Float'), (4, 'Date'), (5, 'DateTime'), (6, 'Text');

-- The hardware components (categories) of each system asset type. A system type's own component
-- bears its name (ChangeAssetType copies values through it; "Computer" is the computer
-- component); the others are the Category names the hardware transfer knows.
INSERT INTO ASSETCOMPONENTDEFINITION (ASSETCOMPONENTDEFINITIONID, NAME, LOCALIZEDNAME, SYSTEMASSETTYPEID, DISPLAYORDERSEQUENCE) VALUES
    (1, 'Other', 'Other', 1, 1),
    (2, 'Computer', 'Computer', 2, 1),
    (3, 'Printer', 'Printer', 3, 1),
    (4, 'Router', 'Router', 4, 1),
    (5, 'Switch', 'Switch', 5, 1),
    (6, 'Hub', 'Hub', 6, 1),
    (7, 'Phones', 'Phones', 1, 2),
    (8, 'Medical', 'Medical devices', 1, 3),
    (9, 'Computers', 'Computers', 1, 4),
    (10, 'Displays', 'Displays', 2, 3),
    (11, 'Readers', 'Readers', 2, 4),
    (12, 'Printers', 'Printers', 2, 2),
    (13, 'PrimaryAudit', 'Primary audit', 2, 5),
    (14, 'SecondaryAudit', 'Secondary audit', 2, 6);
SELECT setval('assetcomponentdefinition_assetcomponentdefinitionid_seq', 100);

-- Their property definitions: descriptions are the Properties names (and the address names the
-- copy of an asset looks for); ISCOMPONENTKEY marks the property that identifies a component's
-- item, the one the hardware transfer starts from.
INSERT INTO AssetPropertyDefinition (ASSETCOMPONENTDEFINITIONID, DESCRIPTION, DisplayOrderSequence, ISCOMPONENTKEY)
SELECT c.id, p.description, p.sequence, p.iskey
FROM generate_series(1, 6) AS c(id)
CROSS JOIN (VALUES ('Hostname', 1, 1), ('CurrentUser', 2, 0), ('CurrentDepartment', 3, 0), ('CurrentLocation', 4, 0),
    ('TransferLocation', 5, 0), ('Manufacturer', 6, 0), ('ModelName', 7, 0), ('ModelNumber', 8, 0),
    ('SerialNumber', 9, 0), ('AquisitionCost', 10, 0)) AS p(description, sequence, iskey)
UNION ALL
SELECT c.id, c.description, c.sequence, c.iskey
FROM (VALUES (2, 'OperatingSystem', 11, 0),
    (7, 'Operator', 1, 1), (7, 'SerialNo', 2, 0),
    (8, 'Manufacturer1', 1, 1), (8, 'SerialNo1', 2, 0),
    (9, 'Manufacturer1', 1, 1), (9, 'OperatingSystem', 2, 0), (9, 'Manufacturer', 3, 0), (9, 'SerialNumber', 4, 0),
    (10, 'ManufacturerVendor', 1, 1), (10, 'ModelModified', 2, 0), (10, 'SerialNo', 3, 0),
    (11, 'Manufacturer2', 1, 1), (11, 'SerialNo', 2, 0),
    (12, 'Manufacturer1', 1, 1), (12, 'SerialNumber1', 2, 0),
    (13, 'IPAddress', 1, 0), (13, 'MACAddress', 2, 0),
    (14, 'Address', 1, 0)) AS c(id, description, sequence, iskey)
ORDER BY 1, 3;

-- ===== J5-J8: assets (issue 5) =====

-- ===== J18-J19: audits and the audit queue (issue 6) =====

-- ===== J20-J22: items (issue 7) =====

-- ===== J10-J14: batch changes, delete, retire, copy (issue 8) =====

-- ===== J3-J4: asset monitor, audit history purge (issue 9) =====

-- ===== J23-J25: products, product types, search (issue 10) =====

-- ===== J26-J27: audited software and files (issue 11) =====

-- ===== J28-J30: discovered devices, barcodes (issue 12) =====

-- ===== J9, J31-J33: permissions, change log, preview, attachments, images, application services (issue 13) =====

-- ===== Seed rows =====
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
