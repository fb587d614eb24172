/*
 * Has the shape of a FilePackageCategory row. PackageCatgID is the key for lookup, update and
 * delete. AppID, UserID and the three AppCustomFlag values together select a user's category list.
 */
namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 应用文件包自定义分类
    /// </summary>
    public class FilePackageCategoryInfo
    {
        public string PackageCatgID { get; set; }
        public string PackageCatgName { get; set; }
        public string Desc { get; set; }
        public string ParentPackageCatgID { get; set; }
        public string AppID { get; set; }
        public long UserID { get; set; }
        public string AppCustomFlag { get; set; }
        public string AppCustomFlag2 { get; set; }
        public string AppCustomFlag3 { get; set; }
        public int DispOrder { get; set; }
    }
}
