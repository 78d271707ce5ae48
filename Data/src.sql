-- Template of the per-user local database (Data\src.s3db). The program copies it to Data\user<name>.s3db on a
-- user's first sign-in; later schema changes ship as the version groups of the encrypted project.xml.
-- Build: rm -f Data/src.s3db && sqlite3 Data/src.s3db < Data/src.sql

-- Versions. UserID 0: the system versions "server" (this template) and "client" (what the user database has been
-- upgraded to), "PB-V-<n>". Other rows: the hall-list version ("halls") of a room creator.
CREATE TABLE SystemVersion (
    UserID       INTEGER NOT NULL DEFAULT 0,
    VersionKey   TEXT    NOT NULL,
    VersionValue TEXT,
    PRIMARY KEY (UserID, VersionKey)
);
INSERT INTO SystemVersion (UserID, VersionKey, VersionValue) VALUES (0, 'server', 'PB-V-1');
INSERT INTO SystemVersion (UserID, VersionKey, VersionValue) VALUES (0, 'client', 'PB-V-1');

-- Draw history per lottery; OpenTime as 'yyyy-MM-dd HH:mm:ss'.
CREATE TABLE HistoryStage (
    LotteryCode        TEXT    NOT NULL,
    FullStageNumber    INTEGER NOT NULL,
    StageOpenFullValue TEXT    NOT NULL,
    OpenTime           TEXT    NOT NULL,
    PRIMARY KEY (LotteryCode, FullStageNumber)
);

-- The halls of the room the user is in (the PlanChannelHall entity as JSON).
CREATE TABLE PlanChannelHall (
    PlanChannelHallID INTEGER PRIMARY KEY,
    RoomUserID        INTEGER NOT NULL,
    CreateUserID      INTEGER NOT NULL,
    HallData          TEXT    NOT NULL
);

-- A hall's begin stage for automatic computing, kept under the hall's creator.
CREATE TABLE PlanChannelHallBeginStage (
    CreateUserID         INTEGER NOT NULL,
    PlanChannelHallID    INTEGER NOT NULL,
    LastBeginStageNumber TEXT,
    PRIMARY KEY (CreateUserID, PlanChannelHallID)
);

-- Begin stage of each plan (RefID) of a hall.
CREATE TABLE PlanRefBeginStage (
    PlanChannelHallID INTEGER NOT NULL,
    ProductCode       TEXT    NOT NULL,
    LotteryCode       TEXT    NOT NULL,
    RefID             INTEGER NOT NULL,
    BeginStage        INTEGER NOT NULL,
    PRIMARY KEY (PlanChannelHallID, ProductCode, LotteryCode, RefID)
);

-- Favourite halls.
CREATE TABLE UserHallFavorite (
    ProductCode       TEXT    NOT NULL,
    UserID            INTEGER NOT NULL,
    PlanChannelHallID INTEGER NOT NULL,
    CreateTime        TEXT,
    PRIMARY KEY (ProductCode, UserID, PlanChannelHallID)
);

-- User settings, one value per (user, product, type, name).
CREATE TABLE UserSetting (
    UserID       INTEGER NOT NULL,
    ProductCode  TEXT    NOT NULL,
    SettingType  TEXT    NOT NULL,
    SettingName  TEXT    NOT NULL,
    SettingValue TEXT,
    PRIMARY KEY (UserID, ProductCode, SettingType, SettingName)
);

-- QQ-group push settings (the QQunGroupSetting entity with its group list, as XML).
CREATE TABLE QQunGroupSetting (
    Name        TEXT    NOT NULL,
    ProductCode TEXT    NOT NULL,
    UserID      INTEGER NOT NULL,
    SettingData TEXT    NOT NULL,
    UpdateTime  TEXT,
    PRIMARY KEY (Name, ProductCode, UserID)
);

-- The user's formula warehouse.
CREATE TABLE PlanFormulaWareHouse (
    WareHouseID         INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID              INTEGER NOT NULL,
    ProductCode         TEXT    NOT NULL,
    WareHouseName       TEXT,
    Expression          TEXT,
    PlanPlayType        TEXT,
    PlanComputeType     TEXT,
    PlanComputePosition TEXT
);
