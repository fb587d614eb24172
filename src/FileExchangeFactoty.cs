/*
 * Returns a new SQLite-backed DAO on every call, behind each of the three interfaces. The DAOs
 * keep no fields, so fresh instances behave the same as shared ones.
 */
using VALRELIO.Services.FileExchange.DAO;

namespace VALRELIO.Services.FileExchange
{
    /// <summary>
    /// 创建文件交换的数据访问对象
    /// </summary>
    public static class FileExchangeFactoty
    {
        public static IFilePackage GetFilePackage()
        {
            return new FilePackageDAO();
        }

        public static IFileRecord GetFileRecord()
        {
            return new FileRecordDAO();
        }

        public static IFilePackageCategory GetFilePackageCategory()
        {
            return new FilePackageCategoryDAO();
        }
    }
}
