/*
 * Opens one SQLite database file under the program's Data folder and keeps its built-in accounts
 * and logins. The HelperSQL property builds its helper on first use, then sets up the User and
 * CommandNLog models and writes the three built-in accounts. Work holds a second, HelperSQLite
 * connection to the same file, which InitUser uses to count existing users. LoginUser finds a user
 * by name and checks the password through CheckPassword, which reruns HashPassword with the stored
 * salt.
 */
using System;
using Brilerel.Base;
using Renrano.Core;
using Renrano.Core.DataModel;
using System.Security.Cryptography;
using Renrano.DuiHelpers;

namespace Renrano.SQLite
{
    public class HelperDB
    {
        static String dppath = Service.ProgramDir + "\\Data\\BrilerelDb.db";
        private static HelperSQL _HelperSQL;
        public static HelperSQL HelperSQL
        {
            get
            {
                if (_HelperSQL == null)
                {
                    // _HelperSQL is assigned before InitModel and InitUser run, since both read
                    // the HelperSQL property again; assigning it afterwards would re-enter this
                    // getter.
                    _HelperSQL = new HelperSQL(dppath);
                    InitModel();
                    InitUser();
                }
                return _HelperSQL;
            }
        }
        public static void InitModel()
        {
            HelperSQL.InitModel(typeof(Core.DataModel.User), "Id");
            HelperSQL.InitModel(typeof(Core.DataModel.CommandNLog), "Id");
        }
        public static void InitUser()
        {
            String[] names = new String[] { "User", "Admin", "Super" };
            String[] passwords = new String[] { "<USER_PASSWORD>", "<ADMIN_PASSWORD>", "<SUPER_PASSWORD>" };
            for (int i = 0; i < 3; i++)
            {
                String name = names[i];
                // With no row of this name, the account is inserted with Id i + 1 and Level i, so
                // User gets 1 and 0 and Super gets 3 and 2.
                int userCount = Work.GetCount("User", " Name =='" + name + "'");
                if (userCount <= 0)
                {
                    User user = new User() { Id = i + 1, Name = name, Level = i };
                    user.Password = HashPassword(passwords[i]);
                    HelperSQL.Insert<User>(user);
                }
                else
                {
                    // Otherwise the password is written again with a fresh salt at each start; the
                    // last argument is the id as text, i + 1.
                    HelperSQL.UpdateField<User>("Password", HashPassword(passwords[i]), String.Format("{0}", i + 1));
                }

            }
        }
        public static BaseResponse LoginUser(String name, String pass)
        {
            BaseResponse response = new BaseResponse();
            try
            {
                // Doubling each quote keeps a name such as O'Neil inside the string literal of the
                // where clause.
                String safeName = name == null ? null : name.Replace("'", "''");
                User user = HelperSQL.GetSingle<User>("Name ='" + safeName + "'");
                if (user != null && CheckPassword(pass, user.Password))
                {
                    response.Result = user;
                    response.ISuccess = true;
                }
                else
                {
                    // An unknown name and a wrong password both end here with the same message.
                    response.Message = name + " Login in fail.";
                }
            }
            catch (Exception ex)
            {
                response.ISuccess = false;
                response.Message = ex.Message;
            }
            return response;
        }
        /// <summary>
        /// Salted PBKDF2 of the password, stored as salt:hash in hex. InitUser writes the built-in
        /// accounts' passwords at each start, so a database from before (MD5 rows) logs in too.
        /// </summary>
        static String HashPassword(String pass, String saltHex = null)
        {
            byte[] salt = new byte[16];
            // Without saltHex a new random 16-byte salt is drawn; with it, the 32 hex characters
            // are parsed back into the 16 bytes, two characters per byte.
            if (saltHex == null)
                using (var random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            else
                for (int i = 0; i < salt.Length; i++) salt[i] = Convert.ToByte(saltHex.Substring(i * 2, 2), 16);
            // The result is 32 hex characters of salt, a colon, and 64 hex characters of the
            // 32-byte key: 97 characters in all.
            using (var pbkdf2 = new Rfc2898DeriveBytes(System.Text.Encoding.Default.GetBytes(pass), salt, 10000))
                return BitConverter.ToString(salt).Replace("-", "") + ":" + BitConverter.ToString(pbkdf2.GetBytes(32)).Replace("-", "");
        }
        static bool CheckPassword(String pass, String stored)
        {
            // Stored text of 32 characters or fewer fails at once; otherwise its first 32
            // characters are the salt, and the whole recomputed string must match.
            return stored != null && stored.Length > 32 && HashPassword(pass, stored.Substring(0, 32)) == stored;
        }
        static object Insertobj = new object();
        static HelperSQLite helper;
        public static HelperSQLite Work
        {
            get
            {
                // The connection is opened on first use, on the same file path as HelperSQL.
                if (helper == null)
                {
                    helper = new HelperSQLite();
                    helper.Connection(dppath);
                }
                return helper;
            }

        }
    }
}
