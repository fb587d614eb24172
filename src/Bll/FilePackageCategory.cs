/*
 * Builds a FilePackageCategoryInfo from separate arguments and inserts it through the category
 * data-access object that FileExchangeFactoty creates. No ID is generated here: the caller's
 * categoryID becomes the row key.
 */
using VALRELIO.Services.FileExchange.Model;

namespace VALRELIO.Services.FileExchange.Bll
{
    /// <summary>
    /// 应用文件包自定义分类
    /// </summary>
    public static class FilePackageCategory
    {
        /// <summary>
        /// flag1 to flag3 are stored as AppCustomFlag to AppCustomFlag3, and
        /// GetAppPackageCategoryList later matches them with IS. A null flag is therefore stored as
        /// NULL and found again by passing null.
        /// </summary>
        public static int AddAppPackageCategory(string appID,
                                    long userID,
                                    string flag1,
                                    string flag2,
                                    string flag3,
                                    string categoryID,
                                    string categoryName,
                                    string cateporyDesc,
                                    string parentCategoryID,
                                    int dispOrder)
        {
            FilePackageCategoryInfo categoryInfo = new FilePackageCategoryInfo();
            categoryInfo.PackageCatgID = categoryID;
            categoryInfo.AppCustomFlag = flag1;
            categoryInfo.AppCustomFlag2 = flag2;
            categoryInfo.AppCustomFlag3 = flag3;
            categoryInfo.AppID = appID;
            categoryInfo.Desc = cateporyDesc;
            categoryInfo.PackageCatgName = categoryName;
            categoryInfo.ParentPackageCatgID = parentCategoryID;
            categoryInfo.UserID = userID;
            categoryInfo.DispOrder = dispOrder;
            // Returns the row count that ExecuteNonQuery reports for the INSERT, so 1 when the
            // category is written.
            return FileExchangeFactoty.GetFilePackageCategory().Insert(categoryInfo);
        }
    }
}
