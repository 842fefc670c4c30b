-- The local database's tables, created when missing at each start (App.OnStartup).
CREATE TABLE IF NOT EXISTS userInfo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    mac_id TEXT,
    platform TEXT,
    loginEmail TEXT,
    userInfo_Ts DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS folderAndAccountInfo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    folderOrAccount TEXT,
    folderOrUserName TEXT,
    folderFullPath TEXT,
    userAccountId TEXT,
    token TEXT,
    isPaused BOOLEAN NOT NULL DEFAULT 0,
    uploadSubFolder BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS uploadStatus (
    filePath TEXT,
    uploaded INTEGER,
    photoOrVideo TEXT,
    photoId TEXT,
    photosetId TEXT,
    uploadedInFolder TEXT,
    userId TEXT
);

CREATE TABLE IF NOT EXISTS subFolderPath (
    fullPathSubFolder TEXT,
    parentFolderAdded TEXT
);
