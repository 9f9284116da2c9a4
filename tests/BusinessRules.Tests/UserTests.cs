/*
 * Tests user records and their rights: passwords are stored as MD5 and checked by name, users are
 * synchronized from an XML list, and rights are read by user and deleted by menu. Grant and Rows,
 * used from DatabaseTest, seed rights and count table rows.
 */
using System.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using Xunit;

namespace BusinessRules.Tests
{
    public class UserTests : DatabaseTest
    {
        private User NewUser(string name, string password)
        {
            User user = new User();
            user.Name = name;
            user.Password = password;
            user.Description = name + " of finance";
            user.Save(Info);
            return user;
        }

        [Fact]
        public void PasswordIsKeptAsMD5AndChecked()
        {
            User user = NewUser("alice", "abc");
            // Saving again, including a freshly loaded copy that holds the hash, still leaves one
            // row and does not hash the hash, since Check with abc passes afterwards.
            user.Save(Info);
            new User(Info, user.ID).Save(Info);
            Assert.Equal(1, Rows("t_User"));
            // The stored value is the upper-case hex MD5 of abc.
            Assert.Equal("90DAD17FCFF9DC007EECF3757E79146E", new User(Info, user.ID).Password);
            Assert.True(User.Check(Info, "alice", "abc"));
            User carol = new User();
            carol.Name = "carol";
            carol.Password = "xyz";
            // SaveWithTrans stores the password so that Check accepts the plain text, as Save
            // does.
            carol.SaveWithTrans(Info);
            Assert.True(User.Check(Info, "carol", "xyz"));
            Assert.False(User.Check(Info, "alice", "abd"));
            Assert.False(User.Check(Info, "nobody", "abc"));
            Assert.False(User.Check(Info, "", "abc"));

            Assert.Equal(user.ID, User.GetIDByName(Info, "alice"));
            // GetIDByName yields 0 for a missing or empty name.
            Assert.Equal(0, User.GetIDByName(Info, "nobody"));
            Assert.Equal(0, User.GetIDByName(Info, ""));

            new User(Info, user.ID).Delete(Info);
            Assert.False(User.Exist(Info, "FName", "alice"));
        }

        [Fact]
        public void DescriptionIsSaved()
        {
            User user = NewUser("alice", "abc");
            Assert.Equal("alice of finance", new User(Info, user.ID).Description);
        }

        [Fact]
        public void SynchronizeUsersLeavesExactlyTheListedNames()
        {
            User kept = NewUser("alice", "abc");
            User dropped = NewUser("bob", "xyz");
            Grant(dropped.ID, 1);

            // Names are taken from User elements at any depth, including inside Group. Bob, who is
            // not listed, is removed along with his right, alice keeps her ID and password, and
            // carol is added.
            Assert.True(UserCollection.SynchronizeUsers(Info, "<Users><User Name='alice'/><Group><User Name='carol'/></Group></Users>"));
            DataTable users = UserCollection.GetEntryDatas(Info);
            Assert.Equal(new object[] { "alice", "carol" }, new object[] { users.Rows[0]["FName"], users.Rows[1]["FName"] });
            Assert.Equal(2, users.Rows.Count);
            Assert.Equal(kept.ID, User.GetIDByName(Info, "alice"));
            Assert.True(User.Check(Info, "alice", "abc"));
            Assert.Equal(0, Rows("t_UserRight"));

            // Unclosed XML makes the call return false and leaves both users in place.
            Assert.False(UserCollection.SynchronizeUsers(Info, "<Users><User Name='dave'>"));
            Assert.Equal(2, Rows("t_User"));
        }

        [Fact]
        public void RightsAreReadByUserAndDeletedByMenu()
        {
            Grant(1, 10);
            Grant(1, 11);
            UserRight right = new UserRight();
            right.UserID = 2;
            right.MainMenuMCID = 12;
            right.Save(Info);
            // Saving the same right again with menu 10 updates its row. After menu 10 is deleted,
            // user 1's right for 10 and this one are both gone, and only 11 remains.
            right.MainMenuMCID = 10;
            right.Save(Info);

            // The user ID is passed as a string.
            DataTable rights = UserRightCollection.GetUserRightByUserID(Info, "1");
            Assert.Equal(2, rights.Rows.Count);
            Assert.Equal(new object[] { 10, 11 }, new object[] { rights.Rows[0]["FMainMenuMCID"], rights.Rows[1]["FMainMenuMCID"] });

            new UserRight().DeleteByMainMenuMCID(Info, 10);
            Assert.Equal(11, Single(UserRightCollection.GetEntryDatas(Info))["FMainMenuMCID"]);
        }
    }
}
