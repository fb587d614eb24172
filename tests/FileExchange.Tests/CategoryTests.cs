/*
 * Exercises FilePackageCategoryService end to end through its returned strings and counts, with
 * FilePackageService used to check what filing does to a user's custom total. Each test makes
 * categories for one user under a fresh app ID, sends packages through TestData, files them into
 * categories and then reads the category and package lists back. The tests check display order,
 * the flag and owner filter, renaming, deleting, moving a package between categories, and the size
 * total of filed packages.
 */
using VALRELIO.Services.FileExchange;
using Xunit;

namespace FileExchange.Tests
{
    public class CategoryTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own service,
        /// users and app ID.
        /// </summary>
        private readonly FilePackageCategoryService service = new FilePackageCategoryService();
        /// <summary>
        /// userID owns every category; ann owns none and only receives packages, which lets the
        /// tests check that lists and totals are per user.
        /// </summary>
        private readonly long userID = TestData.NewUserID(), ann = TestData.NewUserID();
        private readonly string appID = TestData.NewID();

        /// <summary>
        /// Every category gets userID and the flags "f2" and "f3"; only flag1 varies. The returned
        /// ID lets a test parent a category on it or file packages into it.
        /// </summary>
        private string Add(string name, string flag1, string parentCategoryID, int dispOrder)
        {
            string categoryID = TestData.NewID();
            Assert.Equal(1, service.AddAppPackageCategory(appID, userID, flag1, "f2", "f3", categoryID, name, "desc", parentCategoryID, dispOrder));
            return categoryID;
        }

        private string List()
        {
            // Queries with "f1", so only categories added with flag1 "f1" are expected back.
            return service.GetAppPackageCategory(appID, userID, "f1", "f2", "f3");
        }

        [Fact]
        public void CategoriesOfTheGivenFlagsComeBackInDisplayOrder()
        {
            string work = Add("Work", "f1", null, 2);
            Add("Home", "f1", null, 1);
            Add("Reports", "f1", work, 3);
            // Has the lowest display order (0) but flag1 "other", so its absence from the list
            // shows the flag filter applies before ordering.
            Add("Other", "other", null, 0);

            string list = List();
            // Orders 1, 2 and 3 must appear as Home, Work, Reports, compared by position in the
            // returned text.
            Assert.True(list.IndexOf("Home") < list.IndexOf("Work") && list.IndexOf("Work") < list.IndexOf("Reports"));
            Assert.Contains("<ParentPackageCatgID>" + work + "</ParentPackageCatgID>", list);
            Assert.DoesNotContain("Other", list);
            // Same app and flags, but ann owns no categories, so nothing comes back.
            Assert.DoesNotContain("Home", service.GetAppPackageCategory(appID, ann, "f1", "f2", "f3"));
        }

        [Fact]
        public void ChangedCategoryShowsAndUnknownOneIsNotChanged()
        {
            string categoryID = Add("Work", "f1", null, 1);

            Assert.Equal(1, service.ModifyPackageCategoryInfo(appID, userID, "f1", "f2", "f3", categoryID, "Office", "desc", null, 1));
            Assert.Contains("Office", List());
            Assert.DoesNotContain("Work", List());
            // A random unknown category ID changes nothing and returns 0 rather than failing.
            Assert.Equal(0, service.ModifyPackageCategoryInfo(appID, userID, "f1", "f2", "f3", TestData.NewID(), "Office", "desc", null, 1));
        }

        [Fact]
        public void DeletedCategoryIsGoneWithItsFiling()
        {
            string categoryID = Add("Work", "f1", null, 1);
            string packageID = TestData.SendPackage(userID, appID, ann, ann, ann).PackageID;
            service.ModifyPackageCategory(packageID, categoryID);

            Assert.Equal(1, service.DeleteAppPackageCategory(categoryID));
            Assert.DoesNotContain("Work", List());
            // The filed package would count 600 bytes toward userID's custom total, so 0 here
            // shows deleting the category also removed the filing.
            Assert.Equal(0, new FilePackageService().GetUserAllCustomFilesTotalSize(userID));
            Assert.Equal(0, service.DeleteAppPackageCategory(""));
        }

        [Fact]
        public void PackagesAreFiledMovedAndTakenOut()
        {
            string work = Add("Work", "f1", null, 1), home = Add("Home", "f1", null, 2);
            string first = TestData.SendPackage(userID, appID, ann, ann, ann).PackageID;
            string second = TestData.SendPackage(userID, appID, ann, ann, ann).PackageID;

            Assert.Equal(1, service.ModifyPackageCategory(first, work));
            Assert.Equal(1, service.ModifyPackageCategory(second, work));
            // Passing true adds package contents, which is why the nested folder name appears;
            // false leaves it out.
            string list = service.GetCategoryPackageList(work, true);
            Assert.Contains(first, list);
            Assert.Contains(second, list);
            Assert.Contains("nested", list);
            Assert.DoesNotContain("nested", service.GetCategoryPackageList(work, false));

            // Refiling replaces the old category: first leaves Work and shows up in Home.
            service.ModifyPackageCategory(first, home);
            Assert.DoesNotContain(first, service.GetCategoryPackageList(work, false));
            Assert.Contains(first, service.GetCategoryPackageList(home, false));

            // Taking a package out of a category it is not in returns 0 and leaves it filed in
            // Work.
            Assert.Equal(0, service.DeletePackageFromCategory(second, home));
            Assert.Equal(1, service.DeletePackageFromCategory(second, work));
            Assert.Equal("", service.GetCategoryPackageList(work, false));
        }

        [Fact]
        public void CustomTotalAddsUpThePackagesInTheUsersCategories()
        {
            string work = Add("Work", "f1", null, 1);
            string filed = TestData.SendPackage(userID, appID, ann, ann, ann).PackageID;
            // This second package stays unfiled, so it never counts toward the custom total.
            TestData.SendPackage(userID, appID, ann, ann, ann);
            FilePackageService packages = new FilePackageService();

            Assert.Equal(0, packages.GetUserAllCustomFilesTotalSize(userID));
            service.ModifyPackageCategory(filed, work);
            // 600 is the 100 + 200 + 300 bytes of the one filed package; the unfiled one adds
            // nothing.
            Assert.Equal(600, packages.GetUserAllCustomFilesTotalSize(userID));
            // ann only receives the packages and owns no categories, so her total stays 0.
            Assert.Equal(0, packages.GetUserAllCustomFilesTotalSize(ann));
        }
    }
}
