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

-- ===== Asset types, components, property definitions, data types =====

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

-- ===== Assets =====

-- The asset fields' metadata texts and the default values a new asset takes when it is built
-- with them (NULL: no default). Defaults that name a user, location, department, department
-- number or network apply only when such a row exists; the seeded ones do.
INSERT INTO METADATA (METADATAID, TEXT, DEFAULTVALUE) VALUES
    (1, 'Department', 'General'),
    (2, 'Department number', '100'),
    (3, 'Identifier', 'New asset'),
    (4, 'Location', 'Head office'),
    (6, 'User', 'Front desk'),
    (11, 'Description', 'Added by hand'),
    (55, 'Text 1', 'Unchecked'),
    (84, 'Text 2', NULL),
    (85, 'Text 3', NULL),
    (86, 'Text 4', NULL),
    (87, 'Text 5', NULL),
    (88, 'Text 6', NULL),
    (4767, 'Modem number', NULL),
    (4768, 'Modem extension', NULL),
    (4769, 'Network', 'Office network');

INSERT INTO LOCATION (NAME) VALUES ('Head office');
INSERT INTO DEPARTMENT (NAME, DEPARTMENTNUMBER) VALUES ('General', '100');
INSERT INTO DEPARTMENTNUMBER (DEPARTMENTNUMBER) VALUES ('100');
INSERT INTO NETWORK (NAME) VALUES ('Office network');
INSERT INTO TIUSER (FULLNAME, LOCATION, DEPARTMENT, DEPARTMENTNUMBER) VALUES ('Front desk', 'Head office', 'General', '100');

-- ===== Audits and the audit queue =====

-- The kinds of audit; 0 and 34 are baselines.
CREATE TABLE AUDITTYPE (
    AUDITTYPEID integer PRIMARY KEY,
    NAME varchar(100) NOT NULL
);
INSERT INTO AUDITTYPE (AUDITTYPEID, NAME) VALUES (0, 'Baseline audit'), (1, 'Audit'), (34, 'Full baseline audit');

-- Requests to audit an asset: STATUS 0-4 pending, 5 and over done.
CREATE TABLE AUDIT_QUE (
    AUDIT_QUE_ID serial PRIMARY KEY,
    WS_NUM integer NOT NULL,
    STATUS integer NOT NULL DEFAULT 0,
    QUEUEDATE timestamp NOT NULL DEFAULT now()
);

-- All assets whatever their state; audit_date is the date of the latest licensed audit.
CREATE VIEW z$vAsset$AllAssets AS
SELECT w.WS_NUM, w.COMPNAME, w.WorkStationStateId,
       (SELECT MAX(h.AUDIT_DATE) FROM WORKSTATION_AUDIT_HISTORY h WHERE h.WS_NUM = w.WS_NUM AND h.AUDIT_LICENSE = 1) AS audit_date
FROM WORKSTAT w;

-- ===== Items =====

-- Creates the Unassigned asset (999999), which holds the items of no asset, when it is missing.
-- The schema's texts are in the one system language, so SystemCulture selects no other text.
CREATE PROCEDURE CreateUnassignedEquipment(SystemCulture varchar)
LANGUAGE sql AS $$
    INSERT INTO WORKSTAT (WS_NUM, COMPNAME, ASSETTYPEID) VALUES (999999, 'Unassigned', 1) ON CONFLICT (WS_NUM) DO NOTHING;
$$;

-- ===== Batch changes, delete, retire, copy =====

-- The assets whose system type may no longer change: those with a licensed audit.
CREATE VIEW vAuditedAssetIDs AS
SELECT DISTINCT WS_NUM FROM WORKSTATION_AUDIT_HISTORY WHERE AUDIT_LICENSE = 1;

-- Software title locks (taken while assets are deleted or retired): the technician who holds
-- each locked title.
CREATE TABLE SL_SoftwareTitleLock (
    TitleID integer PRIMARY KEY,
    TECHNICIANID integer NOT NULL,
    LOCKEDBY varchar(255) NOT NULL,
    LOCKDATE timestamp NOT NULL
);

-- ===== Asset monitor, audit history purge =====

-- The change log: one row per change a trigger records (here the deletes of WORKSTAT rows), with
-- the primary key of the changed row; VDBChangeLogPk shows the changed keys.
CREATE TABLE DBChangeLog (
    DBChangeLogId serial PRIMARY KEY,
    PkTableName varchar(128) NOT NULL,
    InsertUpdateDeleteCode char(1) NOT NULL,
    PkValue integer NOT NULL,
    ChangeDate timestamp NOT NULL DEFAULT now()
);

CREATE VIEW VDBChangeLogPk AS
SELECT DBChangeLogId, PkTableName, InsertUpdateDeleteCode, PkValue
FROM DBChangeLog;

CREATE FUNCTION LogWorkstatDelete() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO DBChangeLog (PkTableName, InsertUpdateDeleteCode, PkValue)
    SELECT 'WORKSTAT', 'D', d.WS_NUM FROM deleted_rows d ORDER BY d.WS_NUM;
    RETURN NULL;
END $$;

CREATE TRIGGER WORKSTAT_DELETE_LOG AFTER DELETE ON WORKSTAT
    REFERENCING OLD TABLE AS deleted_rows FOR EACH STATEMENT EXECUTE FUNCTION LogWorkstatDelete();

-- The rows of other kinds that point to assets and that the asset monitor cleans up after deleted
-- assets (only the columns the clean-up needs; other sections add theirs). A task's WOID is its key.
CREATE TABLE TASKS (
    WOID serial PRIMARY KEY,
    WS_NUM integer
);

-- Attachments: AttachmentOwnerTypeId 4 is an asset.
CREATE TABLE ATTACHMENT (
    AttachmentId serial PRIMARY KEY,
    AttachmentOwnerId integer,
    AttachmentOwnerTypeId integer NOT NULL,
    ATTACHMENTNAME varchar(255)
);

CREATE TABLE WORKSTATION_SOFTWARE (
    WSSOFTWARE_ID serial PRIMARY KEY,
    WS_NUM integer NOT NULL
);

CREATE TABLE IN_WorkstationInstalledProgram (
    ID serial PRIMARY KEY,
    WorkstationId integer NOT NULL
);

-- Assets whose audit history the asset monitor purges.
CREATE TABLE AuditHistoryPurgeQueue (
    WS_NUM integer PRIMARY KEY REFERENCES WORKSTAT (WS_NUM) ON DELETE CASCADE
);

-- Deletes the asset's audits except its latest one, with their property values; the caller's
-- transaction commits.
CREATE PROCEDURE PurgeAuditHistory(ws_num integer) LANGUAGE sql AS $$
    DELETE FROM WORKSTATION_COMPONENTS c
    USING WORKSTATION_AUDIT_HISTORY h
    WHERE c.WorkstationAuditId = h.WorkstationAuditId
      AND h.WS_NUM = PurgeAuditHistory.ws_num
      AND h.WorkstationAuditId <> (SELECT l.WorkstationAuditId FROM WORKSTATION_AUDIT_HISTORY l
                                   WHERE l.WS_NUM = PurgeAuditHistory.ws_num
                                   ORDER BY l.AUDIT_DATE DESC, l.WorkstationAuditId DESC LIMIT 1);
    DELETE FROM WORKSTATION_AUDIT_HISTORY h
    WHERE h.WS_NUM = PurgeAuditHistory.ws_num
      AND h.WorkstationAuditId <> (SELECT l.WorkstationAuditId FROM WORKSTATION_AUDIT_HISTORY l
                                   WHERE l.WS_NUM = PurgeAuditHistory.ws_num
                                   ORDER BY l.AUDIT_DATE DESC, l.WorkstationAuditId DESC LIMIT 1);
$$;

INSERT INTO METADATA (METADATAID, TEXT) VALUES
    (9237, 'Audit history purge started'),
    (9238, 'The audit history purge started for the following assets: {0}.'),
    (9239, 'Audit history purge completed'),
    (9240, 'The audit history purge completed for the following assets: {0}.'),
    (9241, 'Audit history purge failed'),
    (9242, 'The audit history purge of asset {0} failed: {1}');

-- ===== Products, product types, search =====

-- Product types, unique by name.
CREATE TABLE PRODUCTTYPE (
    PRODUCTTYPEID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL UNIQUE
);

-- Products (master items), unique by name within a type; items copy their values as text.
CREATE TABLE PRODUCT (
    PRODUCT_ID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL,
    PRODUCTTYPEID integer REFERENCES PRODUCTTYPE (PRODUCTTYPEID),
    MANUFACTURER varchar(255),
    PARTNUMBER varchar(255),
    VENDOR varchar(255),
    MAINTENANCEVENDOR varchar(255),
    PRICE numeric(19, 4) NOT NULL DEFAULT 0,
    UNIQUE NULLS NOT DISTINCT (NAME, PRODUCTTYPEID)
);

-- The inventory search's result rows: assets with their type (AWS_NUM is the asset's number).
CREATE VIEW vWORKSTATWITHUSER AS
SELECT w.WS_NUM, w.WS_NUM AS AWS_NUM, t.SYSTEMASSETTYPEID, t.NAME AS ASSETTYPE, w.WORKSTAT_DEPT, w.WORKSTAT_DEPT_NUM,
       w.LOCATION AS WORKSTAT_LOCATION, w.COMPNAME, w.USERID, w.WorkStationStateId
FROM WORKSTAT w
LEFT JOIN ASSETTYPE t ON t.ASSETTYPEID = w.ASSETTYPEID;

-- ===== Audited software and files =====

-- Software licensing lookups: the type and the status type of a software title.
CREATE TABLE SL_SoftwareType (
    SoftwareTypeId serial PRIMARY KEY,
    NAME varchar(100) NOT NULL
);

CREATE TABLE SL_SoftwareStatusType (
    SoftwareStatusTypeId serial PRIMARY KEY,
    NAME varchar(100) NOT NULL
);

-- The file catalogue (audited files) and the installed-program catalogue.
CREATE TABLE SOFTWARE (
    SoftwareId serial PRIMARY KEY,
    FILENAME varchar(255) NOT NULL,
    VERSION varchar(100),
    FILESIZE bigint NOT NULL DEFAULT 0
);

CREATE TABLE IN_InstalledProgram (
    ID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL,
    VERSION varchar(100),
    PUBLISHER varchar(255)
);

-- An asset's audited files and installed programs; Authorized 'Y' is an authorized (licensed)
-- installation. No foreign key to WORKSTAT: the asset monitor removes the orphans.
ALTER TABLE WORKSTATION_SOFTWARE ADD COLUMN SoftwareId integer REFERENCES SOFTWARE (SoftwareId);
ALTER TABLE WORKSTATION_SOFTWARE ADD COLUMN Authorized char(1) NOT NULL DEFAULT 'N';
ALTER TABLE IN_WorkstationInstalledProgram ADD COLUMN InstalledProgramID integer REFERENCES IN_InstalledProgram (ID);
ALTER TABLE IN_WorkstationInstalledProgram ADD COLUMN Authorized char(1) NOT NULL DEFAULT 'N';

-- Software titles with their usage counters, their licences, the assets a licence is assigned
-- to, and the files and programs that make up a title.
CREATE TABLE SL_SoftwareTitle (
    TitleID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL,
    SoftwareTypeId integer REFERENCES SL_SoftwareType (SoftwareTypeId),
    SoftwareStatusTypeId integer REFERENCES SL_SoftwareStatusType (SoftwareStatusTypeId),
    LICENSEUSED integer NOT NULL DEFAULT 0,
    AUTHORIZEDCOUNT integer NOT NULL DEFAULT 0,
    AUTHORIZEDWITHLICENSE integer NOT NULL DEFAULT 0
);

CREATE TABLE SL_License (
    LicenseId serial PRIMARY KEY,
    TITLEID integer NOT NULL REFERENCES SL_SoftwareTitle (TitleID),
    IsRetired integer NOT NULL DEFAULT 0,
    LicenseCount integer NOT NULL DEFAULT 0,
    LicenseOriginId integer NOT NULL DEFAULT 0
);

CREATE TABLE SL_SoftwareTitle_WorkStat (
    ID serial PRIMARY KEY,
    ws_num integer NOT NULL,
    LicenseId integer NOT NULL REFERENCES SL_License (LicenseId)
);

CREATE TABLE SL_SoftwareTitle_File (
    TitleID integer NOT NULL REFERENCES SL_SoftwareTitle (TitleID),
    SoftwareId integer NOT NULL REFERENCES SOFTWARE (SoftwareId),
    PRIMARY KEY (TitleID, SoftwareId)
);

CREATE TABLE SL_SoftwareTitle_Program (
    TitleID integer NOT NULL REFERENCES SL_SoftwareTitle (TitleID),
    InstalledProgramID integer NOT NULL REFERENCES IN_InstalledProgram (ID),
    PRIMARY KEY (TitleID, InstalledProgramID)
);

-- The active assets on which a title is installed: one of its files or programs was audited there.
CREATE VIEW vAsset$SoftwareTitle AS
SELECT f.TitleID, s.WS_NUM
FROM SL_SoftwareTitle_File f
JOIN WORKSTATION_SOFTWARE s ON s.SoftwareId = f.SoftwareId
JOIN WORKSTAT w ON w.WS_NUM = s.WS_NUM AND w.WorkStationStateId = 0
UNION
SELECT p.TitleID, i.WorkstationID
FROM SL_SoftwareTitle_Program p
JOIN IN_WorkstationInstalledProgram i ON i.InstalledProgramID = p.InstalledProgramID
JOIN WORKSTAT w ON w.WS_NUM = i.WorkstationID AND w.WorkStationStateId = 0;

-- ===== Discovered devices, barcodes =====
-- Devices found by network discovery. DEVICE_STATE: 0 new (in no asset), 1 added (merged as an
-- asset of its own), 2 joined (merged into an asset that was there), 3 ignored. When an asset is
-- deleted or retired, its added devices go with it and its joined devices become new again.
CREATE TABLE SCANNED_DEVICE (
    SCANNED_DEVICE_ID serial PRIMARY KEY,
    DEVICE_NAME varchar(255) NOT NULL,
    ASSET_ID integer,
    DEVICE_STATE integer NOT NULL DEFAULT 0,
    LAST_SCAN_DATE timestamp NOT NULL
);

-- The events the scanned-device event raiser reads: one a merge.
CREATE TABLE ASSET_SCAN_EVENTS (
    EVENTID serial PRIMARY KEY,
    SCANNED_DEVICE_ID integer NOT NULL,
    ASSET_ID integer NOT NULL,
    EVENTDATE timestamp NOT NULL
);

CREATE VIEW vScannedDevice$NewDevice AS
SELECT SCANNED_DEVICE_ID, DEVICE_NAME, LAST_SCAN_DATE FROM SCANNED_DEVICE WHERE DEVICE_STATE = 0;

-- The assets discovery watches (WORKSTAT.AssetScanProcessingTypeId 0; 1 is an ignored asset, as
-- retiring makes it), with the latest scan of their devices (DeviceAssetId NULL: none).
CREATE VIEW vScannedDevice$MissingAsset AS
SELECT w.WS_NUM, d.ASSET_ID AS DeviceAssetId, d.LAST_SCAN_DATE AS DeviceLastScanDate
FROM WORKSTAT w
LEFT JOIN (SELECT ASSET_ID, MAX(LAST_SCAN_DATE) AS LAST_SCAN_DATE FROM SCANNED_DEVICE
           WHERE ASSET_ID IS NOT NULL GROUP BY ASSET_ID) d ON d.ASSET_ID = w.WS_NUM
WHERE w.AssetScanProcessingTypeId = 0 AND w.WS_NUM <> 999999;

-- Merges a scanned device into the asset WS_NUM, or, when WS_NUM is NULL, into a new asset of the
-- type AssetTypeId named after the device; logs the merge as an event of CurrentDateUTC (NULL: now).
CREATE PROCEDURE spMergeScannedDevice(ScannedDeviceID integer, WS_NUM integer, AssetTypeId integer, CurrentDateUTC timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    deviceId integer := $1;
    assetId integer := $2;
    typeId integer := $3;
    deviceName varchar(255);
    newState integer := 2;
BEGIN
    SELECT d.DEVICE_NAME INTO deviceName FROM SCANNED_DEVICE d WHERE d.SCANNED_DEVICE_ID = deviceId;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Scanned device % does not exist', deviceId;
    END IF;
    IF assetId IS NULL THEN
        IF NOT EXISTS (SELECT 1 FROM ASSETTYPE t WHERE t.ASSETTYPEID = typeId) THEN
            RAISE EXCEPTION 'Asset type % does not exist', typeId;
        END IF;
        INSERT INTO WORKSTAT (COMPNAME, ASSETTYPEID) VALUES (deviceName, typeId) RETURNING WORKSTAT.WS_NUM INTO assetId;
        newState := 1;
    ELSIF NOT EXISTS (SELECT 1 FROM WORKSTAT w WHERE w.WS_NUM = assetId) THEN
        RAISE EXCEPTION 'Asset % does not exist', assetId;
    END IF;
    UPDATE SCANNED_DEVICE d SET ASSET_ID = assetId, DEVICE_STATE = newState WHERE d.SCANNED_DEVICE_ID = deviceId;
    INSERT INTO ASSET_SCAN_EVENTS (SCANNED_DEVICE_ID, ASSET_ID, EVENTDATE)
    VALUES (deviceId, assetId, COALESCE($4, now() AT TIME ZONE 'utc'));
END;
$$;

-- Barcode scans uploaded from handheld devices: the device, the asset tag read, the location it
-- was read at and when.
CREATE TABLE BARCODE_SCAN (
    BARCODESCANID serial PRIMARY KEY,
    DEVICEID varchar(100) NOT NULL,
    ASSETTAG varchar(255) NOT NULL,
    LOCATION varchar(255),
    CAPTUREDATE timestamp NOT NULL
);

-- The capture log: the scans spAssetTag$PopulateCaptureLog took over (CREATEDATE: when).
CREATE TABLE ASSETTAG_CAPTURELOG (
    CAPTURELOGID serial PRIMARY KEY,
    DEVICEID varchar(100) NOT NULL,
    ASSETTAG varchar(255) NOT NULL,
    LOCATION varchar(255),
    CAPTUREDATE timestamp NOT NULL,
    CREATEDATE timestamp NOT NULL
);

-- A capture matched to the asset whose tag (WORKSTAT.COMPANYASSETUNIQUEID) it read: who matched it
-- and when, and who applied its values to the asset and when (NULL: not yet).
CREATE TABLE ASSETTAG_LINK (
    ASSETTAGLINKID serial PRIMARY KEY,
    CAPTURELOGID integer NOT NULL UNIQUE REFERENCES ASSETTAG_CAPTURELOG (CAPTURELOGID),
    WS_NUM integer NOT NULL,
    MATCHEDBY integer NOT NULL,
    MATCHDATE timestamp NOT NULL,
    APPLIEDBY integer,
    APPLYDATE timestamp
);

-- Tags read that match no asset, one row a tag and device.
CREATE VIEW vBarCodeDevice$NewDevice AS
SELECT c.DEVICEID AS DeviceID, c.ASSETTAG AS AssetTag, MAX(c.CAPTUREDATE) AS CaptureDate
FROM ASSETTAG_CAPTURELOG c
WHERE NOT EXISTS (SELECT 1 FROM ASSETTAG_LINK l WHERE l.CAPTURELOGID = c.CAPTURELOGID)
GROUP BY c.DEVICEID, c.ASSETTAG;

-- The active assets, with their latest matched capture (BarCodeAssetId NULL: none).
CREATE VIEW vBarCodeDevice$MissingAsset AS
SELECT w.WS_NUM, m.WS_NUM AS BarCodeAssetId, m.CAPTUREDATE AS BarCodeDataCaptureDate
FROM WORKSTAT w
LEFT JOIN (SELECT l.WS_NUM, MAX(c.CAPTUREDATE) AS CAPTUREDATE
           FROM ASSETTAG_LINK l JOIN ASSETTAG_CAPTURELOG c ON c.CAPTURELOGID = l.CAPTURELOGID
           GROUP BY l.WS_NUM) m ON m.WS_NUM = w.WS_NUM
WHERE w.WorkStationStateId = 0 AND w.WS_NUM <> 999999;

-- The handheld devices that sent captures, from their first one on.
CREATE VIEW V_AssetTag$CurrentDevicesUsed AS
SELECT DEVICEID AS DeviceID, MIN(CREATEDATE) AS CreateDate FROM ASSETTAG_CAPTURELOG GROUP BY DEVICEID;

-- Moves the uploaded scans into the capture log.
CREATE PROCEDURE spAssetTag$PopulateCaptureLog()
LANGUAGE sql AS $$
    WITH moved AS (DELETE FROM BARCODE_SCAN RETURNING *)
    INSERT INTO ASSETTAG_CAPTURELOG (DEVICEID, ASSETTAG, LOCATION, CAPTUREDATE, CREATEDATE)
    SELECT DEVICEID, ASSETTAG, LOCATION, CAPTUREDATE, now() AT TIME ZONE 'utc' FROM moved ORDER BY BARCODESCANID;
$$;

-- Links each unmatched capture to the asset with its tag (the lowest id if several have it).
CREATE PROCEDURE spAssetTag$MatchAll(StaffID integer, CurrentDateUTC timestamp)
LANGUAGE sql AS $$
    INSERT INTO ASSETTAG_LINK (CAPTURELOGID, WS_NUM, MATCHEDBY, MATCHDATE)
    SELECT DISTINCT ON (c.CAPTURELOGID) c.CAPTURELOGID, w.WS_NUM, StaffID, COALESCE(CurrentDateUTC, now() AT TIME ZONE 'utc')
    FROM ASSETTAG_CAPTURELOG c
    JOIN WORKSTAT w ON w.COMPANYASSETUNIQUEID = c.ASSETTAG
    WHERE NOT EXISTS (SELECT 1 FROM ASSETTAG_LINK l WHERE l.CAPTURELOGID = c.CAPTURELOGID)
    ORDER BY c.CAPTURELOGID, w.WS_NUM;
$$;

-- Applies the matched captures not yet applied: each asset takes the location and capture date of
-- its latest one, unless the asset was captured later already.
CREATE PROCEDURE spAssetTag$ApplyChangesAll(CURRENTDATEUTC timestamp, STAFFID integer)
LANGUAGE sql AS $$
    WITH applied AS (
        UPDATE ASSETTAG_LINK SET APPLIEDBY = STAFFID, APPLYDATE = COALESCE(CURRENTDATEUTC, now() AT TIME ZONE 'utc')
        WHERE APPLYDATE IS NULL RETURNING WS_NUM, CAPTURELOGID)
    UPDATE WORKSTAT w
    SET LOCATION = COALESCE(NULLIF(x.LOCATION, ''), w.LOCATION), COMPANYASSETUNIQUEIDSCANDATE = x.CAPTUREDATE
    FROM (SELECT DISTINCT ON (a.WS_NUM) a.WS_NUM, c.LOCATION, c.CAPTUREDATE
          FROM applied a JOIN ASSETTAG_CAPTURELOG c ON c.CAPTURELOGID = a.CAPTURELOGID
          ORDER BY a.WS_NUM, c.CAPTUREDATE DESC, c.CAPTURELOGID DESC) x
    WHERE w.WS_NUM = x.WS_NUM
      AND (w.COMPANYASSETUNIQUEIDSCANDATE IS NULL OR w.COMPANYASSETUNIQUEIDSCANDATE <= x.CAPTUREDATE);
$$;


-- ===== Permissions, change log, preview, attachments, images, application services =====

-- The asset change log: one row per WORKSTAT column an update changes. The technician is the
-- connection's brarivan.technician setting (its session's technician), else the database user.
CREATE TABLE ASSET_AUTOLOG (
    ASSETAUTOLOGID serial PRIMARY KEY,
    WS_NUM integer NOT NULL,
    LOGDATE timestamp NOT NULL,
    TECHNICIAN varchar(255) NOT NULL,
    FIELD varchar(100) NOT NULL,
    OLDVALUE text,
    NEWVALUE text
);

CREATE FUNCTION log_asset_changes() RETURNS trigger AS $$
BEGIN
    INSERT INTO ASSET_AUTOLOG (WS_NUM, LOGDATE, TECHNICIAN, FIELD, OLDVALUE, NEWVALUE)
    SELECT NEW.WS_NUM, localtimestamp,
           COALESCE(NULLIF(current_setting('brarivan.technician', true), ''), session_user),
           upper(n.key), o.value #>> '{}', n.value #>> '{}'
    FROM jsonb_each(to_jsonb(NEW)) n
    JOIN jsonb_each(to_jsonb(OLD)) o ON o.key = n.key
    WHERE n.value IS DISTINCT FROM o.value;
    RETURN NEW;
END
$$ LANGUAGE plpgsql;

CREATE TRIGGER WORKSTAT_AUTOLOG AFTER UPDATE ON WORKSTAT
    FOR EACH ROW EXECUTE FUNCTION log_asset_changes();

CREATE TABLE IMAGE (
    IMAGEID serial PRIMARY KEY,
    NAME varchar(255) NOT NULL,
    CONTENT bytea
);

-- Versions of the application's services, and which asset runs which version.
CREATE TABLE APPLICATIONSERVICEVERSION (
    APPLICATIONSERVICEVERSIONID serial PRIMARY KEY,
    NAME varchar(100) NOT NULL,
    VERSION varchar(50) NOT NULL
);

CREATE TABLE APPLICATIONSERVICEINSTALLATION (
    APPLICATIONSERVICEINSTALLATIONID serial PRIMARY KEY,
    WS_NUM integer NOT NULL,
    APPLICATIONSERVICEVERSIONID integer NOT NULL REFERENCES APPLICATIONSERVICEVERSION (APPLICATIONSERVICEVERSIONID),
    INSTALLATIONDATE timestamp
);

-- ===== Seed rows =====
INSERT INTO SECURITYGROUP (SECURITYGROUPID, NAME) VALUES (1, 'Administrators');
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
