-- The tables of the Synobex libraries (Synobex/), in the console's own database (MariaDB).
-- scripts/db.sh applies this file once CreateDB has made the database; every statement can run again.

-- Synobex.BO.BaseNS: states an address can name, and the addresses of businesses and locations.
CREATE TABLE IF NOT EXISTS tState (
    vcStateCode VARCHAR(10) NOT NULL PRIMARY KEY,
    vcName VARCHAR(64) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT IGNORE INTO tState (vcStateCode, vcName) VALUES
    ('AL', 'Alabama'), ('AK', 'Alaska'), ('AZ', 'Arizona'), ('AR', 'Arkansas'), ('CA', 'California'),
    ('CO', 'Colorado'), ('CT', 'Connecticut'), ('DE', 'Delaware'), ('DC', 'District of Columbia'), ('FL', 'Florida'),
    ('GA', 'Georgia'), ('HI', 'Hawaii'), ('ID', 'Idaho'), ('IL', 'Illinois'), ('IN', 'Indiana'),
    ('IA', 'Iowa'), ('KS', 'Kansas'), ('KY', 'Kentucky'), ('LA', 'Louisiana'), ('ME', 'Maine'),
    ('MD', 'Maryland'), ('MA', 'Massachusetts'), ('MI', 'Michigan'), ('MN', 'Minnesota'), ('MS', 'Mississippi'),
    ('MO', 'Missouri'), ('MT', 'Montana'), ('NE', 'Nebraska'), ('NV', 'Nevada'), ('NH', 'New Hampshire'),
    ('NJ', 'New Jersey'), ('NM', 'New Mexico'), ('NY', 'New York'), ('NC', 'North Carolina'), ('ND', 'North Dakota'),
    ('OH', 'Ohio'), ('OK', 'Oklahoma'), ('OR', 'Oregon'), ('PA', 'Pennsylvania'), ('RI', 'Rhode Island'),
    ('SC', 'South Carolina'), ('SD', 'South Dakota'), ('TN', 'Tennessee'), ('TX', 'Texas'), ('UT', 'Utah'),
    ('VT', 'Vermont'), ('VA', 'Virginia'), ('WA', 'Washington'), ('WV', 'West Virginia'), ('WI', 'Wisconsin'),
    ('WY', 'Wyoming');

CREATE TABLE IF NOT EXISTS tAddress (
    lAddressId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    vcLine1 VARCHAR(100) NULL,
    vcLine2 VARCHAR(100) NULL,
    vcCity VARCHAR(64) NULL,
    vcState VARCHAR(10) NULL,
    vcPostalCode VARCHAR(20) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Synobex.BO.BusinessNS: businesses of a site (iType: Business.TypeEnum flags), their users
-- (tbl_user ids) and locations.
CREATE TABLE IF NOT EXISTS tBus (
    lBusId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SiteId INT NOT NULL,
    vcName VARCHAR(100) NOT NULL,
    vcDesc VARCHAR(255) NULL,
    iType INT NOT NULL DEFAULT 0,
    vcContactName VARCHAR(100) NULL,
    vcContactEmail VARCHAR(100) NULL,
    lAddressId BIGINT NULL,
    vcPhone1 VARCHAR(30) NULL,
    vcPhone2 VARCHAR(30) NULL,
    vcFax VARCHAR(30) NULL,
    bActive TINYINT NOT NULL DEFAULT 1,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    KEY IX_tBus_SiteId (SiteId),
    CONSTRAINT FK__tBus__lAddressId FOREIGN KEY (lAddressId) REFERENCES tAddress (lAddressId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tBusUser (
    lBusId BIGINT NOT NULL,
    user_id INT NOT NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    PRIMARY KEY (lBusId, user_id),
    CONSTRAINT FK__tBusUser__lBusId FOREIGN KEY (lBusId) REFERENCES tBus (lBusId) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tStore (
    lStoreId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    lBusId BIGINT NOT NULL,
    vcDesc VARCHAR(255) NULL,
    vcContactName VARCHAR(100) NULL,
    vcContactEmail VARCHAR(100) NULL,
    lAddressId BIGINT NULL,
    vcPhone1 VARCHAR(30) NULL,
    vcPhone2 VARCHAR(30) NULL,
    vcFax VARCHAR(30) NULL,
    vcStoreCode VARCHAR(30) NULL,
    lCurrencyId BIGINT NOT NULL DEFAULT 1,
    vcLangCode VARCHAR(10) NULL,
    iTimeZoneId INT NOT NULL DEFAULT 0,
    bClosed TINYINT NOT NULL DEFAULT 0,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    CONSTRAINT FK__tStore__lBusId FOREIGN KEY (lBusId) REFERENCES tBus (lBusId),
    CONSTRAINT FK__tStore__lAddressId FOREIGN KEY (lAddressId) REFERENCES tAddress (lAddressId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Synobex.BusinessMgmt.LocationDeviceManager: the kiosks (tbl_kiosk) at each location, one location a kiosk.
CREATE TABLE IF NOT EXISTS tStoreDevice (
    kiosk_id INT NOT NULL PRIMARY KEY,
    lStoreId BIGINT NOT NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    CONSTRAINT FK__tStoreDevice__lStoreId FOREIGN KEY (lStoreId) REFERENCES tStore (lStoreId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Products of a business, and the orders placed for them (Synobex.Commerce.BusinessObjects.Order3).
CREATE TABLE IF NOT EXISTS tProd (
    lProdId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    lBusId BIGINT NOT NULL,
    vcName VARCHAR(100) NOT NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    CONSTRAINT FK__tProd__lBusId FOREIGN KEY (lBusId) REFERENCES tBus (lBusId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tOrder (
    lOrderId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    BarCode VARCHAR(64) NULL,
    dtOrderDT DATETIME NOT NULL,
    KEY IX_tOrder_BarCode (BarCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tOrderItem (
    lOrderItemId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    lOrderId BIGINT NOT NULL,
    lProdId BIGINT NOT NULL,
    iQty INT NOT NULL DEFAULT 1,
    mPrice DECIMAL(12, 2) NOT NULL DEFAULT 0,
    CONSTRAINT FK__tOrderItem__lOrderId FOREIGN KEY (lOrderId) REFERENCES tOrder (lOrderId),
    CONSTRAINT FK__tOrderItem__lProdId FOREIGN KEY (lProdId) REFERENCES tProd (lProdId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Synobex.BO.CatalogNS: catalogs of a site, their types, and the console groups (tbl_group) each
-- is distributed to.
CREATE TABLE IF NOT EXISTS tCatType (
    lCatTypeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    vcName VARCHAR(64) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tCat (
    lCatId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    lParentCatId BIGINT NULL,
    SiteId INT NOT NULL,
    lCatTypeId INT NOT NULL,
    vcDisplayName VARCHAR(100) NOT NULL,
    vcDesc VARCHAR(255) NULL,
    vcLangCode VARCHAR(10) NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    CONSTRAINT FK__tCat__lCatTypeId FOREIGN KEY (lCatTypeId) REFERENCES tCatType (lCatTypeId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tCatGroup (
    lCatId BIGINT NOT NULL,
    group_id INT NOT NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    PRIMARY KEY (lCatId, group_id),
    CONSTRAINT FK__tCatGroup__lCatId FOREIGN KEY (lCatId) REFERENCES tCat (lCatId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Synobex.PlaylistMgmt: playlists are catalogs under the site's catalog of media playlists, which
-- their own type marks (ids fixed: PlaylistManager and the playlist page name them). A catalog's
-- products are in tCatProd in their display order; it is written in one language.
INSERT IGNORE INTO tCatType (lCatTypeId, vcName) VALUES (1, 'Media Playlists'), (2, 'Ad Playlist');

-- Synobex.BO.CopyNS: the media files of a site (copies), stored by their path under the site's URL
-- base path, their kind, the server they are served from and the business they belong to.
CREATE TABLE IF NOT EXISTS tResourceType (
    lResourceTypeId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    vcDesc VARCHAR(64) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT IGNORE INTO tResourceType (lResourceTypeId, vcDesc) VALUES (1, 'Image'), (2, 'Mpeg'), (3, 'Video');

CREATE TABLE IF NOT EXISTS tResourceServer (
    lResourceServerId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    vcProtocol VARCHAR(16) NOT NULL,
    vcUrl VARCHAR(255) NOT NULL,
    vcLogin VARCHAR(64) NULL,
    vcPassword VARCHAR(64) NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tCopy (
    lCopyId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    vcFilePath VARCHAR(255) NOT NULL,
    lResourceTypeId BIGINT NOT NULL,
    lResourceServerId BIGINT NULL,
    lBusId BIGINT NOT NULL,
    lWidth BIGINT NOT NULL DEFAULT 0,
    lHeight BIGINT NOT NULL DEFAULT 0,
    lDuration BIGINT NOT NULL DEFAULT 0,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    KEY IX_tCopy_vcFilePath (vcFilePath),
    CONSTRAINT FK__tCopy__lResourceTypeId FOREIGN KEY (lResourceTypeId) REFERENCES tResourceType (lResourceTypeId),
    CONSTRAINT FK__tCopy__lResourceServerId FOREIGN KEY (lResourceServerId) REFERENCES tResourceServer (lResourceServerId),
    CONSTRAINT FK__tCopy__lBusId FOREIGN KEY (lBusId) REFERENCES tBus (lBusId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Synobex.PlaylistMgmt.Ad: an ad is a product (tProd) of its owner with the copy it shows and how.
CREATE TABLE IF NOT EXISTS tAd (
    lProdId BIGINT NOT NULL PRIMARY KEY,
    lCopyId BIGINT NOT NULL,
    vcDesc VARCHAR(255) NULL,
    lDuration BIGINT NOT NULL DEFAULT 0,
    bLogEnabled TINYINT NOT NULL DEFAULT 0,
    vcLogText VARCHAR(255) NULL,
    vcActionURL VARCHAR(255) NULL,
    bFullScreenOverride TINYINT NOT NULL DEFAULT 0,
    CONSTRAINT FK__tAd__lProdId FOREIGN KEY (lProdId) REFERENCES tProd (lProdId),
    CONSTRAINT FK__tAd__lCopyId FOREIGN KEY (lCopyId) REFERENCES tCopy (lCopyId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS tCatProd (
    lCatId BIGINT NOT NULL,
    lProdId BIGINT NOT NULL,
    iDisplayOrder INT NULL,
    lUpdUserId BIGINT NOT NULL DEFAULT 0,
    dtUpdDT DATETIME NULL,
    PRIMARY KEY (lCatId, lProdId),
    CONSTRAINT FK__tCatProd__lCatId FOREIGN KEY (lCatId) REFERENCES tCat (lCatId),
    CONSTRAINT FK__tCatProd__lProdId FOREIGN KEY (lProdId) REFERENCES tProd (lProdId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Proof of play (lwpop): the plays of each ad by each device (tblDevice; a kiosk's device_id), as
-- the kiosks log them, counted by the hour they fall in.
CREATE TABLE IF NOT EXISTS tAdPlayLogMsg (
    lAdPlayLogMsgId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    lDeviceId INT NOT NULL,
    lProdId BIGINT NOT NULL,
    dtEntryDT DATETIME NOT NULL,
    lOccurCount INT NOT NULL DEFAULT 1,
    KEY IX_tAdPlayLogMsg_lDeviceId_dtEntryDT (lDeviceId, dtEntryDT),
    CONSTRAINT FK__tAdPlayLogMsg__lProdId FOREIGN KEY (lProdId) REFERENCES tProd (lProdId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE OR REPLACE VIEW vwAdPlayLogMsg_Detail AS
    SELECT m.lAdPlayLogMsgId, m.lDeviceId, m.lProdId, m.dtEntryDT, m.lOccurCount,
        p.vcName AS AdDisplayName, p.lBusId AS AdOwnerId, b.vcName AS AdOwner
    FROM tAdPlayLogMsg m INNER JOIN tProd p ON p.lProdId = m.lProdId INNER JOIN tBus b ON b.lBusId = p.lBusId;

-- The businesses as the proof-of-play reports list them.
CREATE OR REPLACE VIEW vwBus_Detail AS
    SELECT b.lBusId, b.vcName AS BusinessName, b.SiteId AS BusinessSiteId FROM tBus b;
