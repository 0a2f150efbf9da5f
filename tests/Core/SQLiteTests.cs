/*
 * Checks the SQLite helper on a fresh database per test and the login over the program's own user
 * database. NewDb makes a temporary file with a CommandNLog table keyed on Id, so inserts there
 * get Ids 1, 2 and so on. The login tests use the shared Data/BrilerelDb.db under the program
 * folder and its seeded users.
 */
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.SQLite;
using System;
using System.IO;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these do not overlap with other
    /// tests in "Core".
    /// </summary>
    [Collection("Core")]
    public class SQLiteTests
    {
        private static HelperSQL NewDb()
        {
            // GetRandomFileName gives each test its own folder and database file.
            var sql = new HelperSQL(Path.Combine(Path.GetTempPath(), "core-db-" + Path.GetRandomFileName(), "test.db"));
            // Builds the table from the model's properties, with Id as the key.
            sql.InitModel(typeof(CommandNLog), "Id");
            return sql;
        }

        [Fact]
        public void HelperSqlCrudPageAndCount()
        {
            var sql = NewDb();
            var time = new DateTime(2024, 5, 6, 7, 8, 9, 123);
            for (int i = 0; i < 5; i++)
                Assert.Equal(1, sql.Insert<CommandNLog>(new CommandNLog { IsUp = false, IPaddress = "127.0.0.1", Data = "0" + i, Msg = "m" + i, InTime = time }));

            Assert.Equal(5, sql.GetCount<CommandNLog>());
            Assert.Equal(5, sql.GetMaxID<CommandNLog>());
            var third = sql.GetSingleByID<CommandNLog>(3);
            // Id 3 is the third insert, made with i = 2, hence "02".
            Assert.Equal("02", third.Data);
            // The milliseconds (123) must survive the round trip.
            Assert.Equal(time, third.InTime);

            third.Msg = "changed";
            Assert.Equal(1, sql.Update<CommandNLog>(third));
            Assert.Equal("changed", sql.GetSingle<CommandNLog>("Id=3").Msg);

            var page = sql.GetPageData<CommandNLog>(2, 2, null);
            // With both arguments 2, the second page of two rows holds Ids 3 and 4.
            Assert.Equal(new[] { 3, 4 }, page.ConvertAll(c => c.Id));

            Assert.Equal(1, sql.DeleteByID<CommandNLog>(1));
            // After deleting Id 1, four rows are left.
            Assert.Equal(4, sql.GetAll<CommandNLog>().Count);
        }

        [Fact]
        public void QuoteInAValueIsKeptByParameters()
        {
            var sql = NewDb();
            sql.Insert<CommandNLog>(new CommandNLog { Msg = "plain", InTime = DateTime.Now });
            // The value goes in as a parameter of the given DbType, so its apostrophe is stored as
            // is.
            Assert.Equal(1, sql.UpdateField<CommandNLog>("Msg", "it's", 1, System.Data.DbType.String));
            Assert.Equal("it's", sql.GetSingleByID<CommandNLog>(1).Msg);
        }

        [Fact]
        public void QuoteInAModelTextIsKeptByInsertAndUpdate()
        {
            var sql = NewDb();
            Assert.Equal(1, sql.Insert<CommandNLog>(new CommandNLog { Msg = "it's", InTime = DateTime.Now }));
            var row = sql.GetSingleByID<CommandNLog>(1);
            Assert.Equal("it's", row.Msg);
            row.Msg = "can't";
            Assert.Equal(1, sql.Update<CommandNLog>(row));
            Assert.Equal("can't", sql.GetSingleByID<CommandNLog>(1).Msg);
        }

        [Fact]
        public void ExistingColumnIsFoundByName()
        {
            var sql = NewDb();
            // Returns 1 when the table has the column and 0 when it does not.
            Assert.Equal(1, sql.SelectExistFiledColumn("CommandNLog", "Msg"));
            Assert.Equal(0, sql.SelectExistFiledColumn("CommandNLog", "NoSuchColumn"));
        }

        [Fact]
        public void LoginAcceptsSeededUsersAndRefusesOthers()
        {
            var ok = HelperDB.LoginUser("Admin", "<ADMIN_PASSWORD>");
            Assert.True(ok.ISuccess);
            // The seeded Admin user has Level 1.
            Assert.Equal(1, ((User)ok.Result).Level);
            Assert.True(File.Exists(Path.Combine(Service.ProgramDir, "Data", "BrilerelDb.db")));

            var wrong = HelperDB.LoginUser("Admin", "wrong");
            Assert.False(wrong.ISuccess);
            // A failed login echoes the name given, followed by " Login in fail.".
            Assert.Equal("Admin Login in fail.", wrong.Message);

            // A name with quotes in it is refused and echoed unchanged.
            var quoted = HelperDB.LoginUser("Admin' or '1'='1", "<ADMIN_PASSWORD>");
            Assert.False(quoted.ISuccess);
            Assert.Equal("Admin' or '1'='1 Login in fail.", quoted.Message);
        }

        /// <summary>The seeded password is kept salted, not as its plain MD5 that a table of hashes reverses.</summary>
        [Fact]
        public void SeededPasswordIsNotStoredAsItsPlainMd5()
        {
            Assert.True(HelperDB.LoginUser("Admin", "<ADMIN_PASSWORD>").ISuccess);
            // BitConverter gives uppercase hex with hyphens. Removing them gives the plain
            // 32-digit MD5 of the password.
            string md5 = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.Default.GetBytes("<ADMIN_PASSWORD>"))).Replace("-", "");
            // Compares against the Password stored in the user row with Id 2.
            Assert.NotEqual(md5, HelperDB.HelperSQL.GetSingleByID<User>(2).Password);
        }
    }
}
