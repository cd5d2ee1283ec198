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

-- Seed rows.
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
