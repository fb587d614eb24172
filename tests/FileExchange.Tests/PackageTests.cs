/*
 * Drives FilePackageService through packages sent by TestData.SendPackage, then reads inboxes, the
 * outbox and package and folder contents back to check each change. A sender and three recipients
 * are fresh per test, with ann and bob on the first target and cid on the second. Tests cover app
 * filtering, the content flag that adds folders and files, changing targets and their users,
 * deleting a package and the sender's total size. Inbox membership is tested by finding the
 * package ID in the returned text.
 */
using VALRELIO.Services.FileExchange;
using VALRELIO.Services.FileExchange.Model;
using Xunit;

namespace FileExchange.Tests
{
    public class PackageTests
    {
        private readonly FilePackageService service = new FilePackageService();
        private readonly long sender = TestData.NewUserID(), ann = TestData.NewUserID(), bob = TestData.NewUserID(), cid = TestData.NewUserID();
        private readonly string appID = TestData.NewID();

        /// <summary>
        /// Reads the user's inbox for this test's app with the content flag off and looks for the
        /// package ID in the text.
        /// </summary>
        private bool InInbox(FilePackageInfo package, long userID)
        {
            return service.GetInboxPackageList(appID, userID, false).Contains(package.PackageID);
        }

        [Fact]
        public void SentPackageShowsInInboxesAndOutboxOfItsApp()
        {
            FilePackageInfo package = TestData.SendPackage(sender, appID, ann, bob, cid);

            Assert.True(InInbox(package, ann) && InInbox(package, bob) && InInbox(package, cid));
            Assert.False(InInbox(package, sender));
            // A fresh app ID has no packages, so the inbox comes back as an empty string.
            Assert.Equal("", service.GetInboxPackageList(TestData.NewID(), ann, false));
            Assert.Contains(package.PackageID, service.GetOutboxPackageList(sender, appID, false));
            Assert.Equal("", service.GetOutboxPackageList(ann, appID, false));
            // With the flag on, the outbox also lists folders, so the nested folder's name
            // appears.
            Assert.Contains("nested", service.GetOutboxPackageList(sender, appID, true));
        }

        [Fact]
        public void PackageContentListsTargetsFoldersAndFilesOnlyWhenAskedFor()
        {
            FilePackageInfo package = TestData.SendPackage(sender, appID, ann, bob, cid);

            string all = service.GetPackageContent(package.PackageID, true);
            // Cuts the serialized package out of its surrounding result element, from the
            // FilePackageInfo start tag up to the closing result tag, and deserializes it to
            // compare fields.
            FilePackageInfo read = VALRELIO.Runtime.Common.Xml.XmlDeserialize<FilePackageInfo>(all.Substring(all.IndexOf("<FilePackageInfo"), all.IndexOf("</result>") - all.IndexOf("<FilePackageInfo")));
            Assert.Equal(ann + "," + bob, read.Targets[0].UsersID);
            Assert.Equal("Ann,Bob", read.Targets[0].UsersName);
            Assert.Equal("c.txt", read.Files[0].FileName);
            // The first folder is docs; its one subfolder is nested, whose only file is b.txt.
            Assert.Equal("b.txt", read.Folders[0].Folders[0].Files[0].FileName);

            string description = service.GetPackageContent(package.PackageID, false);
            // Without contents only package-level data comes back: the package name appears but
            // the folder name docs does not.
            Assert.Contains("plans", description);
            Assert.DoesNotContain("docs", description);
            Assert.Equal("", service.GetPackageContent(TestData.NewID(), true));
        }

        [Fact]
        public void FolderContentListsNestedFoldersAndFilesOnlyWhenAskedFor()
        {
            // Takes docs, the package's top folder, which holds a.txt and the nested folder with
            // b.txt.
            FolderInfo folder = TestData.SendPackage(sender, appID, ann, bob, cid).Folders[0];

            string all = service.GetFolderContent(folder.FolderID, true);
            Assert.Contains("nested", all);
            Assert.Contains("a.txt", all);
            Assert.Contains("b.txt", all);
            // c.txt sits at package level, not in docs, so it must not appear in the folder's
            // content.
            Assert.DoesNotContain("c.txt", all);
            string description = service.GetFolderContent(folder.FolderID, false);
            Assert.Contains("docs", description);
            Assert.DoesNotContain("a.txt", description);
            Assert.Equal("", service.GetFolderContent(TestData.NewID(), true));
        }

        [Fact]
        public void TargetsAreRemovedAddedAndReset()
        {
            FilePackageInfo package = TestData.SendPackage(sender, appID, ann, bob, cid);
            string newTargetID = TestData.NewID(), resetTargetID = TestData.NewID();

            // Action 0 on the first target's ID takes ann and bob out of their inboxes while cid
            // on the other target keeps the package.
            Assert.Equal(3, service.ResetOrDeleteTargetUsersBySender(0, package.Targets[0].TargetID, null, package.PackageID, "plat", 0, 0, "org", false, false, 1));
            Assert.False(InInbox(package, ann) || InInbox(package, bob));
            Assert.True(InInbox(package, cid));

            // Action 1 adds a target under newTargetID with no users yet; the next call puts ann
            // and bob on it.
            Assert.Equal(1, service.ResetOrDeleteTargetUsersBySender(1, null, newTargetID, package.PackageID, "plat", 5, 1, "org", true, false, 3));
            Assert.Equal(2, service.ModifyTargetUsersBySender(1, newTargetID, package.PackageID, ann + "," + bob, "Ann,Bob", sender.ToString()));
            Assert.True(InInbox(package, ann) && InInbox(package, bob));

            // Action 2 swaps newTargetID for resetTargetID: ann and bob lose the package, and the
            // new target ID shows in the package content.
            Assert.Equal(4, service.ResetOrDeleteTargetUsersBySender(2, newTargetID, resetTargetID, package.PackageID, "plat", 5, 1, "org", true, false, 3));
            Assert.False(InInbox(package, ann) || InInbox(package, bob));
            Assert.Contains(resetTargetID, service.GetPackageContent(package.PackageID, true));
        }

        [Fact]
        public void TargetUsersAreRemovedAndAdded()
        {
            FilePackageInfo package = TestData.SendPackage(sender, appID, ann, bob, cid);
            long dan = TestData.NewUserID();

            // Action 0 on the first target takes out only bob; ann stays on that target.
            Assert.Equal(1, service.ModifyTargetUsersBySender(0, package.Targets[0].TargetID, package.PackageID, bob.ToString(), "Bob", sender.ToString()));
            Assert.False(InInbox(package, bob));
            Assert.True(InInbox(package, ann));
            // Action 1 adds dan to the second target beside cid.
            Assert.Equal(1, service.ModifyTargetUsersBySender(1, package.Targets[1].TargetID, package.PackageID, dan.ToString(), "Dan", sender.ToString()));
            Assert.True(InInbox(package, dan));
        }

        [Fact]
        public void DeletedPackageLeavesEveryList()
        {
            FilePackageInfo package = TestData.SendPackage(sender, appID, ann, bob, cid);

            // Expects the same count of 11 that SendoutPackage returned when the package was sent;
            // a second delete finds nothing and returns 0.
            Assert.Equal(11, service.DeletePackage(package.PackageID));
            Assert.False(InInbox(package, ann));
            Assert.Equal("", service.GetOutboxPackageList(sender, appID, false));
            Assert.Equal(0, service.GetUserAllSentoutFilesTotalSize(sender));
            Assert.Equal(0, service.DeletePackage(package.PackageID));
        }

        [Fact]
        public void SentoutTotalAddsUpTheSendersFiles()
        {
            Assert.Equal(0, service.GetUserAllSentoutFilesTotalSize(sender));
            TestData.SendPackage(sender, appID, ann, bob, cid);
            TestData.SendPackage(sender, TestData.NewID(), ann, bob, cid);

            // Two packages of 600 bytes each, sent under different app IDs, add up to 1200, so the
            // total is not limited to one app.
            Assert.Equal(1200, service.GetUserAllSentoutFilesTotalSize(sender));
            Assert.Equal(0, service.GetUserAllSentoutFilesTotalSize(ann));
        }
    }
}
