using System.Collections.Generic;

namespace VALRELIO.Services.FileExchange.Model
{
    /// <summary>
    /// 自定义分类列表
    /// </summary>
    public class PackageCategory : List<FilePackageCategoryInfo>
    {
    }
}
