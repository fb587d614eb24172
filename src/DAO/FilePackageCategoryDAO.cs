/*
 * Reads and writes custom package categories in SQLite. Every public method runs one or two
 * parameterized statements through Execute or Query, and each of those opens its own connection
 * via SqliteHelper and disposes it before returning. Insert and Update share the Values array, and
 * ReadCategory maps rows back to objects. A package belongs to a category only through
 * FilePackage.PackageCatgID, which Delete, ModifyPackageCategory and DeletePackageFromCategory set
 * or clear.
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
    /// 应用文件包自定义分类数据访问
    /// </summary>
    public class FilePackageCategoryDAO : IFilePackageCategory
    {
        public int Insert(FilePackageCategoryInfo categoryInfo)
        {
            // The ? marks are bound by position, so this column list must follow the order of
            // Values, with PackageCatgID last.
            return Execute("INSERT INTO FilePackageCategory (PackageCatgName, [Desc], ParentPackageCatgID, AppID, UserID, AppCustomFlag, AppCustomFlag2, AppCustomFlag3, DispOrder, PackageCatgID) " +
                           "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", Values(categoryInfo));
        }

        public int Update(FilePackageCategoryInfo categoryInfo)
        {
            // Values ends with PackageCatgID, so the same array fills the nine SET parameters and
            // then the WHERE. Returns 0 when no row has that ID.
            return Execute("UPDATE FilePackageCategory SET PackageCatgName = ?, [Desc] = ?, ParentPackageCatgID = ?, AppID = ?, UserID = ?, AppCustomFlag = ?, AppCustomFlag2 = ?, AppCustomFlag3 = ?, DispOrder = ? " +
                           "WHERE PackageCatgID = ?", Values(categoryInfo));
        }

        public FilePackageCategoryInfo GetSingleFilePackageCategoryByGuid(string categoryID)
        {
            // Gives null when no category has the ID.
            return Query("SELECT * FROM FilePackageCategory WHERE PackageCatgID = ?", categoryID).FirstOrDefault();
        }

        public int Delete(string categoryID)
        {
            // Clears the category from its packages first, so no FilePackage row keeps the ID of
            // the deleted category. Only the DELETE's row count is returned.
            Execute("UPDATE FilePackage SET PackageCatgID = NULL WHERE PackageCatgID = ?", categoryID);
            return Execute("DELETE FROM FilePackageCategory WHERE PackageCatgID = ?", categoryID);
        }

        public PackageCategory GetAppPackageCategoryList(string appID, long userID, string flag1, string flag2, string flag3)
        {
            PackageCategory packageCategory = new PackageCategory();
            // IS is used instead of =, so a null flag matches NULL columns; with =, a null
            // argument would match no row at all.
            packageCategory.AddRange(Query("SELECT * FROM FilePackageCategory WHERE AppID = ? AND UserID = ? AND AppCustomFlag IS ? AND AppCustomFlag2 IS ? AND AppCustomFlag3 IS ? ORDER BY DispOrder",
                                           appID, userID, flag1, flag2, flag3));
            return packageCategory;
        }

        public int ModifyPackageCategory(string packageID, string newCategoryID)
        {
            // Overwrites whatever category the package had; returns 0 if no package has packageID.
            return Execute("UPDATE FilePackage SET PackageCatgID = ? WHERE PackageID = ?", newCategoryID, packageID);
        }

        public int DeletePackageFromCategory(string packageID, string categoryID)
        {
            // Clears the link only when the package is currently in categoryID; otherwise nothing
            // changes and 0 is returned.
            return Execute("UPDATE FilePackage SET PackageCatgID = NULL WHERE PackageID = ? AND PackageCatgID = ?", packageID, categoryID);
        }

        public List<FilePackageInfo> GetCategoryPackageList(string categoryID, bool listAllContent)
        {
            // FilePackageDAO.GetPackageList loads each package found here on a single connection,
            // in rowid order.
            return new FilePackageDAO().GetPackageList("SELECT PackageID FROM FilePackage WHERE PackageCatgID = ? ORDER BY rowid", listAllContent, categoryID);
        }

        /// <summary>
        /// Keep this order in step with the column lists in Insert and Update.
        /// </summary>
        private static object[] Values(FilePackageCategoryInfo c)
        {
            return new object[] { c.PackageCatgName, c.Desc, c.ParentPackageCatgID, c.AppID, c.UserID, c.AppCustomFlag, c.AppCustomFlag2, c.AppCustomFlag3, c.DispOrder, c.PackageCatgID };
        }

        private static int Execute(string sql, params object[] values)
        {
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                return SqliteHelper.Execute(conn, sql, values);
            }
        }

        private static List<FilePackageCategoryInfo> Query(string sql, params object[] values)
        {
            // Query returns a fully read list, so the results stay usable after the connection is
            // disposed.
            using (SqliteConnection conn = SqliteHelper.Open())
            {
                return SqliteHelper.Query(conn, sql, ReadCategory, values);
            }
        }

        /// <summary>
        /// String columns become null through as. UserID and DispOrder pass through Convert, which
        /// throws on a NULL (DBNull) value.
        /// </summary>
        private static FilePackageCategoryInfo ReadCategory(IDataRecord r)
        {
            return new FilePackageCategoryInfo
            {
                PackageCatgID = r["PackageCatgID"] as string,
                PackageCatgName = r["PackageCatgName"] as string,
                Desc = r["Desc"] as string,
                ParentPackageCatgID = r["ParentPackageCatgID"] as string,
                AppID = r["AppID"] as string,
                UserID = Convert.ToInt64(r["UserID"]),
                AppCustomFlag = r["AppCustomFlag"] as string,
                AppCustomFlag2 = r["AppCustomFlag2"] as string,
                AppCustomFlag3 = r["AppCustomFlag3"] as string,
                DispOrder = Convert.ToInt32(r["DispOrder"])
            };
        }
    }
}
