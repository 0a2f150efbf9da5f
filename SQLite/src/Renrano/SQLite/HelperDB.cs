/*
 * Gives lazy access to one SQLite database file through two objects: HelperSQL for model-based
 * reads and writes, and Work, a HelperSQLite connection used for counts. On first use, HelperSQL
 * registers the User and CommandNLog models and makes sure the three fixed accounts exist with
 * their set passwords. LoginUser compares an MD5 hex of the given password with the stored value.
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
        /// <summary>
        /// Both HelperSQL and Work connect to this same file under the program directory.
        /// </summary>
        static String dppath = Service.ProgramDir + "\\Data\\BrilerelDb.db";
        private static HelperSQL _HelperSQL;
        public static HelperSQL HelperSQL
        {
            get
            {
                if (_HelperSQL == null)
                {
                    // The field is set before InitModel and InitUser run, because both read the
                    // HelperSQL property; they get this instance instead of entering this branch
                    // again.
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
            // Names and passwords pair up by index. The index also gives the Id (i + 1) and the
            // Level (i), so Admin gets Id 2 and Level 1.
            String[] names = new String[] { "User", "Admin", "Super" };
            String[] passwords = new String[] { "<USER_PASSWORD>", "<ADMIN_PASSWORD>", "<SUPER_PASSWORD>" };
            MD5 md5Hash = MD5.Create();
            for (int i = 0; i < 3; i++)
            {
                String name = names[i];
                int userCount = Work.GetCount("User", " Name =='" + name + "'");
                if (userCount <= 0)
                {
                    User user = new User() { Id = i + 1, Name = name, Level = i };
                    // The hash is uppercase hex with the dashes removed, the same form LoginUser
                    // builds.
                    user.Password = BitConverter.ToString(md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(passwords[i]))).Replace("-", "");
                    HelperSQL.Insert<User>(user);
                }
                else
                {
                    // An existing account has its password reset to the fixed value on every first
                    // access. The row is chosen by "i + 1" as text, the Id the insert branch
                    // gives.
                    HelperSQL.UpdateField<User>("Password", BitConverter.ToString(md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(passwords[i]))).Replace("-", ""), String.Format("{0}", i + 1));
                }

            }
        }
        public static BaseResponse LoginUser(String name, String pass)
        {
            BaseResponse response = new BaseResponse();
            try
            {
                MD5 md5Hash = MD5.Create();
                // A null pass makes GetBytes throw, which the catch below turns into a failed
                // response.
                String passMD5 = BitConverter.ToString(md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(pass))).Replace("-", "");
                // Doubling single quotes keeps the name inside its SQL string literal. The hash
                // needs no escaping because it is only hex digits.
                String safeName = name == null ? null : name.Replace("'", "''");
                User user = HelperSQL.GetSingle<User>("Name ='" + safeName + "' And Password = '" + passMD5 + "'");
                if (user != null)
                {
                    response.Result = user;
                    response.ISuccess = true;
                }
                else
                {
                    // ISuccess is left unset on a failed match; only a found user sets it to true.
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
        static object Insertobj = new object();
        static HelperSQLite helper;
        public static HelperSQLite Work
        {
            get
            {
                if (helper == null)
                {
                    helper = new HelperSQLite();
                    // Opened once on first use and reused for all later calls.
                    helper.Connection(dppath);
                }
                return helper;
            }

        }
    }
}
