CREATE TABLE IF NOT EXISTS FilePackage (PackageID TEXT PRIMARY KEY, PackageName TEXT, AppID TEXT, FromUserID INTEGER, PackageCatgID TEXT);
CREATE TABLE IF NOT EXISTS FilePackageTarget (TargetID TEXT PRIMARY KEY, PackageID TEXT, PlatID TEXT, OrgID INTEGER, OrgType INTEGER, OrgName TEXT, IsTrustPlat BOOLEAN, IsTrustPlatNotified BOOLEAN, DispOrder INTEGER);
CREATE TABLE IF NOT EXISTS FilePackageTargetUser (TargetID TEXT, PackageID TEXT, UserID INTEGER, UserName TEXT, ChangeUserID TEXT);
CREATE TABLE IF NOT EXISTS FilePackageFolder (FolderID TEXT PRIMARY KEY, PackageID TEXT, ParentFolderID TEXT, FolderName TEXT);
CREATE TABLE IF NOT EXISTS FilePackageFile (FileID INTEGER, PackageID TEXT, FolderID TEXT, FileName TEXT, FileSize INTEGER, PRIMARY KEY (PackageID, FileID));
CREATE TABLE IF NOT EXISTS FilePackageCategory (PackageCatgID TEXT PRIMARY KEY, PackageCatgName TEXT, [Desc] TEXT, ParentPackageCatgID TEXT, AppID TEXT, UserID INTEGER,
    AppCustomFlag TEXT, AppCustomFlag2 TEXT, AppCustomFlag3 TEXT, DispOrder INTEGER);
CREATE TABLE IF NOT EXISTS FileRecord (RecordID INTEGER PRIMARY KEY AUTOINCREMENT, OperationTime DATETIME, RecordObjectType INTEGER, OperatorUserID INTEGER, OperatorUserName TEXT,
    OperationType INTEGER, CustomUploadIP TEXT, PackageID TEXT, PackageName TEXT, FolderID TEXT, FolderName TEXT, FileID INTEGER, FileName TEXT);
