/*
 * Reads and writes file packages, their targets, target users and nested folder/file trees in
 * SQLite. SendoutPackage writes the whole FilePackageInfo graph in one transaction, recursing
 * through InsertTarget, InsertUsers and InsertContent. GetPackageContent, GetFolders and GetFiles
 * rebuild the same graph, recursing by ParentFolderID. The private static helpers take the
 * caller's open connection, so one read or write stays on one connection. listAllContent decides
 * whether only the FilePackage row is loaded or the full tree, and returned counts are sums of
 * affected rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;
using VALRELIO.Services.FileExchange.Model;

namespace VALRELIO.Services.FileExchange.DAO
{
    /// <summary>
    /// 文件包数据访问
    /// </summary>
    public class FilePackageDAO : IFilePackage
    {
        public int SendoutPackage(FilePackageInfo packageInfo)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            using (SqliteTransaction tran = conn.BeginTransaction())
            {
                // The package row is inserted first; every target, user, folder and file row below
                // carries the same PackageID.
                int ret = SqliteHelper.Execute(conn, "INSERT INTO FilePackage (PackageID, PackageName, AppID, FromUserID) VALUES (?, ?, ?, ?)",
                                               packageInfo.PackageID, packageInfo.PackageName, packageInfo.AppID, packageInfo.FromUserID);
                // A null Targets list is treated as empty.
                foreach (FilePackageTargetInfo target in packageInfo.Targets ?? new List<FilePackageTargetInfo>())
                {
                    // Overwrites the caller's target objects so each points at this package,
                    // whatever PackageID they held before.
                    target.PackageID = packageInfo.PackageID;
                    // The sender's ID, as a string, is stored as ChangeUserID on each user row of
                    // these targets.
                    ret += InsertTarget(conn, target, packageInfo.FromUserID.ToString());
                }
                // A null folderID puts the top-level folders and files at the package root.
                ret += InsertContent(conn, packageInfo.PackageID, null, packageInfo.Folders, packageInfo.Files);
                // Disposing an uncommitted transaction rolls it back, so an exception in any
                // insert leaves none of the package written. Example: one target with two users,
                // one folder holding one file, and one root file gives 1+1+2+1+1+1 = 7.
                tran.Commit();
                return ret;
            }
        }

        public int Delete(string packageID)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                int ret = 0;
                // Child tables are cleared before FilePackage, each by PackageID. FileRecord rows
                // are kept.
                foreach (string table in new[] { "FilePackageTargetUser", "FilePackageTarget", "FilePackageFolder", "FilePackageFile", "FilePackage" })
                {
                    // Only the table name is concatenated, and it comes from the fixed array
                    // above; packageID stays a bound parameter.
                    ret += SqliteHelper.Execute(conn, "DELETE FROM " + table + " WHERE PackageID = ?", packageID);
                }
                return ret;
            }
        }

        /// <summary>
        /// type 0 deletes the target and its users, 1 inserts targetInfo with its users, and 2 does
        /// both in that order. Any other value does nothing and returns 0. Deletion uses targetID,
        /// while insertion uses targetInfo.TargetID.
        /// </summary>
        public int ResetOrDeleteTargetUsersBySender(int type, string targetID, FilePackageTargetInfo targetInfo)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                int ret = 0;
                if (type == 0 || type == 2)
                {
                    ret += SqliteHelper.Execute(conn, "DELETE FROM FilePackageTargetUser WHERE TargetID = ?", targetID)
                         + SqliteHelper.Execute(conn, "DELETE FROM FilePackageTarget WHERE TargetID = ?", targetID);
                }
                if (type == 1 || type == 2)
                {
                    // Users added here get a null ChangeUserID.
                    ret += InsertTarget(conn, targetInfo, null);
                }
                return ret;
            }
        }

        public int ModifyTargetUsersBySender(int type, string targetID, string packageID, string usersID, string usersName, string changeUserID)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                int ret = 0;
                // type 0 removes the listed users from the target, type 1 adds them, and any other
                // type returns 0. packageID, usersName and changeUserID are used only by type 1.
                if (type == 0)
                {
                    // usersID must be a non-null comma list of numbers. long.Parse throws on an
                    // empty entry, as in "12,,13".
                    foreach (string userID in usersID.Split(','))
                    {
                        ret += SqliteHelper.Execute(conn, "DELETE FROM FilePackageTargetUser WHERE TargetID = ? AND UserID = ?", targetID, long.Parse(userID));
                    }
                }
                else if (type == 1)
                {
                    // Unlike the removal path, InsertUsers returns 0 for a null or empty usersID.
                    ret = InsertUsers(conn, targetID, packageID, usersID, usersName, changeUserID);
                }
                return ret;
            }
        }

        public List<FilePackageInfo> GetInboxPackageList(long targetUserID, string appID, bool listAllContent)
        {
            // The IN subquery lists a package once even when the user appears under several of its
            // targets.
            return GetPackageList("SELECT PackageID FROM FilePackage WHERE AppID = ? AND PackageID IN (SELECT PackageID FROM FilePackageTargetUser WHERE UserID = ?) ORDER BY rowid",
                                  listAllContent, appID, targetUserID);
        }

        public List<FilePackageInfo> GetOutboxPackageList(long fromUser, string appID, bool listAllContent)
        {
            return GetPackageList("SELECT PackageID FROM FilePackage WHERE AppID = ? AND FromUserID = ? ORDER BY rowid", listAllContent, appID, fromUser);
        }

        /// <summary>
        /// sql must select a string PackageID as its first column. Every ID it returns is then
        /// expanded on the same connection, and FilePackageCategoryDAO uses this too.
        /// </summary>
        internal List<FilePackageInfo> GetPackageList(string sql, bool listAllContent, params object[] values)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                return SqliteHelper.Query(conn, sql, r => r.GetString(0), values).ConvertAll(packageID => GetPackageContent(conn, packageID, listAllContent));
            }
        }

        public FilePackageInfo GetPackageContent(string packageID, bool listAllContent)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                return GetPackageContent(conn, packageID, listAllContent);
            }
        }

        /// <summary>
        /// Returns null for an unknown ID. Without listAllContent, Targets, Folders and Files stay
        /// null rather than empty.
        /// </summary>
        private static FilePackageInfo GetPackageContent(SqliteConnection conn, string packageID, bool listAllContent)
        {
            FilePackageInfo packageInfo = SqliteHelper.Query(conn, "SELECT PackageName, AppID, FromUserID FROM FilePackage WHERE PackageID = ?",
                r => new FilePackageInfo { PackageID = packageID, PackageName = r[0] as string, AppID = r[1] as string, FromUserID = Convert.ToInt64(r[2]) }, packageID).FirstOrDefault();
            if (packageInfo != null && listAllContent)
            {
                packageInfo.Targets = SqliteHelper.Query(conn, "SELECT * FROM FilePackageTarget WHERE PackageID = ? ORDER BY DispOrder", ReadTarget, packageID);
                foreach (FilePackageTargetInfo target in packageInfo.Targets)
                {
                    // Rebuilds the comma-joined UsersID/UsersName pair in rowid order, so position
                    // i of each refers to the same user, which is the form InsertUsers splits.
                    // Example: rows (5,"A") and (7,"B") give "5,7" and "A,B".
                    List<string[]> users = SqliteHelper.Query(conn, "SELECT UserID, UserName FROM FilePackageTargetUser WHERE TargetID = ? ORDER BY rowid",
                                                              r => new[] { r[0].ToString(), r[1] as string }, target.TargetID);
                    target.UsersID = string.Join(",", users.Select(user => user[0]));
                    target.UsersName = string.Join(",", users.Select(user => user[1]));
                }
                // A null parent folder selects the root level of the package.
                packageInfo.Folders = GetFolders(conn, packageID, null);
                packageInfo.Files = GetFiles(conn, packageID, null);
            }
            return packageInfo;
        }

        public FolderInfo GetFolderContent(string folderID, bool listAllContent)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                string packageID = null;
                // packageID is captured from the folder row inside the read callback, because the
                // child queries filter by package as well as by parent folder.
                FolderInfo folderInfo = SqliteHelper.Query(conn, "SELECT FolderID, FolderName, PackageID FROM FilePackageFolder WHERE FolderID = ?",
                    r => { packageID = r.GetString(2); return ReadFolder(r); }, folderID).FirstOrDefault();
                if (folderInfo != null && listAllContent)
                {
                    folderInfo.Folders = GetFolders(conn, packageID, folderID);
                    folderInfo.Files = GetFiles(conn, packageID, folderID);
                }
                return folderInfo;
            }
        }

        public long GetUserAllSentoutFilesTotalSize(long userID)
        {
            return GetFilesTotalSize("SELECT PackageID FROM FilePackage WHERE FromUserID = ?", userID);
        }

        public long GetUserAllCustomFilesTotalSize(long userID)
        {
            // Counts files in packages placed in any category that userID owns, whoever sent those
            // packages.
            return GetFilesTotalSize("SELECT PackageID FROM FilePackage WHERE PackageCatgID IN (SELECT PackageCatgID FROM FilePackageCategory WHERE UserID = ?)", userID);
        }

        private static long GetFilesTotalSize(string packagesSql, long userID)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                // packagesSql holds the only ? mark, filled by userID. SUM over no rows is NULL,
                // which Convert.ToInt64 would reject, so IFNULL turns it into 0.
                return Convert.ToInt64(SqliteHelper.Scalar(conn, "SELECT IFNULL(SUM(FileSize), 0) FROM FilePackageFile WHERE PackageID IN (" + packagesSql + ")", userID));
            }
        }

        /// <summary>
        /// Returns 1 for the target row plus the number of user rows inserted.
        /// </summary>
        private static int InsertTarget(SqliteConnection conn, FilePackageTargetInfo target, string changeUserID)
        {
            return SqliteHelper.Execute(conn, "INSERT INTO FilePackageTarget (TargetID, PackageID, PlatID, OrgID, OrgType, OrgName, IsTrustPlat, IsTrustPlatNotified, DispOrder) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                                        target.TargetID, target.PackageID, target.PlatID, target.OrgID, target.OrgType, target.OrgName, target.IsTrustPlat, target.IsTrustPlatNotified, target.DispOrder)
                 + InsertUsers(conn, target.TargetID, target.PackageID, target.UsersID, target.UsersName, changeUserID);
        }

        /// <summary>
        /// ids and names are paired by position, so names needs at least as many entries as ids or
        /// names[i] throws; extra names are ignored. Example: "5,7" with "A,B" inserts (5,A) and
        /// (7,B) and returns 2.
        /// </summary>
        private static int InsertUsers(SqliteConnection conn, string targetID, string packageID, string usersID, string usersName, string changeUserID)
        {
            if (string.IsNullOrEmpty(usersID))
            {
                return 0;
            }
            string[] ids = usersID.Split(',');
            string[] names = usersName.Split(',');
            int ret = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                ret += SqliteHelper.Execute(conn, "INSERT INTO FilePackageTargetUser (TargetID, PackageID, UserID, UserName, ChangeUserID) VALUES (?, ?, ?, ?, ?)",
                                            targetID, packageID, long.Parse(ids[i]), names[i], changeUserID);
            }
            return ret;
        }

        /// <summary>
        /// Walks the tree depth-first: each folder row is written before its subtree, with the
        /// enclosing folderID as ParentFolderID (null at the top). Files get the enclosing
        /// folderID.
        /// </summary>
        private static int InsertContent(SqliteConnection conn, string packageID, string folderID, List<FolderInfo> folders, List<FileInfo> files)
        {
            int ret = 0;
            foreach (FolderInfo folder in folders ?? new List<FolderInfo>())
            {
                ret += SqliteHelper.Execute(conn, "INSERT INTO FilePackageFolder (FolderID, PackageID, ParentFolderID, FolderName) VALUES (?, ?, ?, ?)",
                                            folder.FolderID, packageID, folderID, folder.FolderName)
                     + InsertContent(conn, packageID, folder.FolderID, folder.Folders, folder.Files);
            }
            foreach (FileInfo file in files ?? new List<FileInfo>())
            {
                ret += SqliteHelper.Execute(conn, "INSERT INTO FilePackageFile (FileID, PackageID, FolderID, FileName, FileSize) VALUES (?, ?, ?, ?, ?)",
                                            file.FileID, packageID, folderID, file.FileName, file.FileSize);
            }
            return ret;
        }

        private static List<FolderInfo> GetFolders(SqliteConnection conn, string packageID, string parentFolderID)
        {
            // IS lets a null parentFolderID select top-level folders; with =, a null would match
            // none.
            List<FolderInfo> folders = SqliteHelper.Query(conn, "SELECT FolderID, FolderName FROM FilePackageFolder WHERE PackageID = ? AND ParentFolderID IS ? ORDER BY rowid",
                                                          ReadFolder, packageID, parentFolderID);
            foreach (FolderInfo folder in folders)
            {
                folder.Folders = GetFolders(conn, packageID, folder.FolderID);
                folder.Files = GetFiles(conn, packageID, folder.FolderID);
            }
            return folders;
        }

        private static List<FileInfo> GetFiles(SqliteConnection conn, string packageID, string folderID)
        {
            // IS with a null folderID selects the files at the package root.
            return SqliteHelper.Query(conn, "SELECT FileID, FileName, FileSize FROM FilePackageFile WHERE PackageID = ? AND FolderID IS ? ORDER BY rowid",
                r => new FileInfo { FileID = Convert.ToInt64(r[0]), FileName = r[1] as string, FileSize = Convert.ToInt64(r[2]) }, packageID, folderID);
        }

        /// <summary>
        /// Reads by ordinal, so every query that calls this must select FolderID and then
        /// FolderName first.
        /// </summary>
        private static FolderInfo ReadFolder(IDataRecord r)
        {
            return new FolderInfo { FolderID = r.GetString(0), FolderName = r[1] as string };
        }

        private static FilePackageTargetInfo ReadTarget(IDataRecord r)
        {
            // Maps SELECT * columns by name; Convert throws if OrgID, OrgType, IsTrustPlat,
            // IsTrustPlatNotified or DispOrder is NULL.
            return new FilePackageTargetInfo
            {
                TargetID = r["TargetID"] as string,
                PackageID = r["PackageID"] as string,
                PlatID = r["PlatID"] as string,
                OrgID = Convert.ToInt64(r["OrgID"]),
                OrgType = Convert.ToInt32(r["OrgType"]),
                OrgName = r["OrgName"] as string,
                IsTrustPlat = Convert.ToBoolean(r["IsTrustPlat"]),
                IsTrustPlatNotified = Convert.ToBoolean(r["IsTrustPlatNotified"]),
                DispOrder = Convert.ToInt32(r["DispOrder"])
            };
        }
    }
}
