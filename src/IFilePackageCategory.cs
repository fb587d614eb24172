/*
 * Defines storage for per-user custom package categories and the links from packages to them.
 * FileExchangeFactoty supplies FilePackageCategoryDAO as the implementation.
 */
using System.Collections.Generic;
using VALRELIO.Services.FileExchange.Model;

namespace VALRELIO.Services.FileExchange
{
    /// <summary>
    /// 应用文件包自定义分类
    /// </summary>
    public interface IFilePackageCategory
    {
        int Insert(FilePackageCategoryInfo categoryInfo);
        FilePackageCategoryInfo GetSingleFilePackageCategoryByGuid(string categoryID);
        int Update(FilePackageCategoryInfo categoryInfo);
        int Delete(string categoryID);
        /// <summary>
        /// The three flags are matched with IS, so null finds categories stored without that flag.
        /// </summary>
        PackageCategory GetAppPackageCategoryList(string appID, long userID, string flag1, string flag2, string flag3);
        int ModifyPackageCategory(string packageID, string newCategoryID);
        int DeletePackageFromCategory(string packageID, string categoryID);
        List<FilePackageInfo> GetCategoryPackageList(string categoryID, bool listAllContent);
    }
}
