-- The tables that GProcurement reads directly, with only the columns it reads.
CREATE SCHEMA Procurement;
CREATE SCHEMA Masterfile;

CREATE TABLE Procurement.ReceivingReportDetailPO (
    DocNumber varchar(50) NOT NULL,
    ItemCode varchar(50) NOT NULL,
    ColorCode varchar(50),
    ClassCode varchar(50),
    SizeCode varchar(50),
    POQty decimal(18, 4) NOT NULL DEFAULT 0,
    ReceivedQty decimal(18, 4) NOT NULL DEFAULT 0
);

CREATE TABLE Procurement.ReceivingReportNonInvDetailPO (
    DocNumber varchar(50) NOT NULL,
    POQty decimal(18, 4) NOT NULL DEFAULT 0,
    ReceivedQty decimal(18, 4) NOT NULL DEFAULT 0
);

CREATE TABLE Masterfile.Item (
    ItemCode varchar(50) PRIMARY KEY,
    ItemCategoryCode varchar(50) NOT NULL
);

CREATE TABLE Masterfile.ItemCategory (
    ItemCategoryCode varchar(50) PRIMARY KEY,
    Threshold decimal(18, 4) NOT NULL DEFAULT 0
);
