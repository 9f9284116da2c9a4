/*
 * Sets the provider factory before anything opens a connection, since DbUtils makes every
 * connection from it, then builds the tables from a script and makes the connection the default.
 * Users, menus and rights are then saved one at a time, each in its own command. Every row a later
 * call needs, such as a menu's parent or a right's user and menu, is saved first.
 */
using System;
using System.IO;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.MC.BusinessRules;
using SqlServer;

namespace Example
{
    /// <summary>
    /// Makes a database on the SQL Server stand-in, gives one user rights on a menu and its child,
    /// and prints that user's menu and two log-in checks.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            string file = Path.Combine(Path.GetTempPath(), "business-rules-example.db");
            // File.Delete does nothing when the file is missing, so the first run works; removing
            // an earlier file makes the schema script run on an empty database.
            File.Delete(file);
            string conn = "Data Source=" + file;
            // This must come before the RunCommand below, or the script would be sent through
            // SqlClientFactory, the default.
            DbUtils.ProviderFactory = SqlServerFactory.Instance;
            // The schema script comes from the DataAccess folder beside the running program and
            // runs as one command with no parameters.
            DbUtils.RunCommand(conn, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DataAccess", "Schema.sql")));
            BIConnectionInfo info = new BIConnectionInfo(conn);
            // Any data-layer call handed a null BIConnectionInfo now reaches this same database
            // file.
            DbUtils.DefaultConnectionInfo = info;

            User alice = NewUser(info, "alice", "s3cret");
            NewUser(info, "bob", "hunter2");

            MainMenuMC reports = NewMenu(info, "Reports & Charts", "01", 0, 1);
            // Number 0101 and level 2 put this menu below the reports menu, number 01, level 1;
            // the parent is the reports menu's ID as it stands after its Save.
            MainMenuMC sales = NewMenu(info, "Sales <by region>", "0101", reports.ID, 2);
            Grant(info, alice, reports);
            Grant(info, alice, sales);

            Console.WriteLine(MainMenuMCCollection.GetMenuXml(info, alice.ID.ToString()));
            Console.WriteLine("alice/s3cret: " + User.Check(info, "alice", "s3cret"));
            Console.WriteLine("alice/wrong:  " + User.Check(info, "alice", "wrong"));
            // The database file is removed at the end, so each run leaves nothing in the temp
            // folder.
            File.Delete(file);
        }

        private static User NewUser(BIConnectionInfo info, string name, string password)
        {
            User user = new User();
            user.Name = name;
            user.Password = password;
            user.Save(info);
            return user;
        }

        private static MainMenuMC NewMenu(BIConnectionInfo info, string text, string number, int parentID, int level)
        {
            MainMenuMC menu = new MainMenuMC();
            menu.Text = text;
            menu.Number = number;
            menu.ParentID = parentID;
            menu.Level = level;
            menu.Enable = true;
            menu.IsDetail = true;
            menu.Save(info);
            return menu;
        }

        private static void Grant(BIConnectionInfo info, User user, MainMenuMC menu)
        {
            UserRight right = new UserRight();
            right.UserID = user.ID;
            right.MainMenuMCID = menu.ID;
            right.Save(info);
        }
    }
}
