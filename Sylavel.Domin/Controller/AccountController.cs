/*
 * Manages account data in SQL Server tables through one shared SqlCommonHelper: it looks up
 * accounts, roles and login history, seeds a first administrator setup, registers members and
 * checks logins. Reads are parameterized SELECTs, and status filters are expanded by
 * StatusInClause into one parameter per comma-separated value. Writes are collected as a list of
 * MySqlParam statements and passed to SqlHelper.InsertUpdateQuery in a single call, so the list
 * order is the order of the inserts. Each account gets its own RSA key pair: the password is
 * encrypted with the first key into Token, and Login decrypts Token with the stored PrivateKey and
 * compares the result with the submitted password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using AutoMapper;
using System.Configuration;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RestSharp;
using Sylavel.Domin.Models;

namespace Sylavel.Domin.Controller
{
    public class AccountController : IAccountController
    {
        /// <summary>
        /// One helper instance serves every query and write in this controller; each method builds
        /// its own parameter list before calling it.
        /// </summary>
        SqlCommonHelper SqlHelper = new SqlCommonHelper();
        SerialNumber sNum = new SerialNumber();
        MapperConfiguration configuration = new MapperConfiguration(cfg =>
        {
        });


        /// <summary>
        /// 將狀態清單轉為參數化的 IN 條件
        /// </summary>
        /// <param name="status">支援多重 , 轉換字元</param>
        /// <param name="Param">參數清單</param>
        /// <returns></returns>
        private static string StatusInClause(string status, List<SqlParameter> Param)
        {
            // Turns a status list such as "1,2,D" into "@StatusIn0,@StatusIn1,@StatusIn2" and
            // appends three parameters bound to "1", "2" and "D", so the status values go to SQL
            // Server as parameters rather than as SQL text. Values are not trimmed, so "1, 2"
            // binds " 2". An empty string yields one parameter with an empty value, and a null
            // status throws from Split. Names depend only on position, so each Param list should
            // pass through this method once.
            string[] items = status.Split(',');
            List<string> names = new List<string>();
            for (int idx = 0; idx < items.Length; idx++)
            {
                string name = "@StatusIn" + idx;
                names.Add(name);
                Param.Add(new SqlParameter(name, items[idx]));
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 取得帳號與Token
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="status">支援多重 , 轉換字元</param>
        /// <returns></returns>
        private AccountViewModel.UserSecret GetAccount_private(string Account, string status = "1")
        {
            // Reads the fields Login needs, the Token and both RSA keys, for one account name
            // limited to the given statuses.
            List<SqlParameter> Param = new List<SqlParameter>() {
                new SqlParameter("@Account", Account)
            };
            string SqlCmd = string.Format(@"SELECT AA.Account as Account,
                                                AA.Token as Token,
                                                AA.PrivateKey as PrivateKey,
                                                AA.PublicKey as PublicKey,
                                                AA.UserId as UserId,
                                                AA.[Status] as [Status]
                                         FROM _sys_Account AA
                                         WHERE AA.Account = @Account
                                         AND AA.[Status] IN ({0})", StatusInClause(status, Param));
            // Returns null when no row matches, or the first row if several do.
            return SqlHelper.QueryToList<AccountViewModel.UserSecret>(SqlCmd, Param).FirstOrDefault();
        }

        /// <summary>
        /// 取得所有帳號清單
        /// </summary>
        /// <param name="status">支援多重 , 轉換字元</param>
        /// <returns></returns>
        private DataTable GetAllAccount(string status = "1")
        {
            // validateInit uses only the row count of this UserId list, to tell whether any
            // account in the given statuses exists.
            List<SqlParameter> Param = new List<SqlParameter>();
            string SqlCmd = string.Format(@"SELECT UserId
                                         FROM _sys_Account
                                         WHERE Status IN ({0})", StatusInClause(status, Param));
            return SqlHelper.Query(SqlCmd, Param);
        }
        /// <summary>
        /// 取得所有角色群組清單
        /// </summary>
        /// <param name="status">支援多重 , 轉換字元</param>
        /// <returns></returns>
        private DataTable GetAllRole(string status = "1")
        {
            // Same shape as GetAllAccount but over _sys_Roles; validateInit uses its row count.
            List<SqlParameter> Param = new List<SqlParameter>();
            string SqlCmd = string.Format(@"SELECT ID
                                         FROM _sys_Roles
                                         WHERE Status IN ({0})", StatusInClause(status, Param));
            return SqlHelper.Query(SqlCmd, Param);
        }
        /// <summary>
        /// 取得指定角色群組清單
        /// </summary>
        /// <param name="status">支援多重 , 轉換字元</param>
        /// <returns></returns>
        private string GetRoleId(string Name, string status = "1")
        {
            // Name is matched against NormalizeName, which InitAccount fills with the upper-cased
            // role name, so the seeded role "User" is found by passing "USER".
            List<SqlParameter> Param = new List<SqlParameter>()
            {
                new SqlParameter("@Name", Name),
            };
            string SqlCmd = string.Format(@"SELECT Id
                                         FROM _sys_Roles
                                         WHERE NormalizeName = @Name
                                         AND Status IN ({0})", StatusInClause(status, Param));
            // Returns the first matching Id, or null when no role in the given statuses matches.
            return SqlHelper.QueryToList<_sys_Roles>(SqlCmd, Param).Select(x => x.Id).FirstOrDefault();
        }


        /// <summary>
        /// Appends one login record with Type "Login", the database server's current time from
        /// GetDate() and the caller's IP address, and returns InsertUpdateQuery's result. Login
        /// calls it only after the password check passes, and ignores the result.
        /// </summary>
        private int AddLoginLog(string UserId, string IpAddress)
        {
            MySqlParam sqlInfo = new MySqlParam()
            {
                sql = @"INSERT INTO [_sys_LoginLog] ([UserId],[Type],[Time],[IpAddress])
VALUES
(@UserId,
@Type,
GetDate(),
@IpAddress);",
                SqlParameter = new List<SqlParameter>(){
            new SqlParameter("@UserId", UserId),
            new SqlParameter("@Type", "Login"),
            new SqlParameter("@IpAddress", IpAddress)}
            };
            return SqlHelper.InsertUpdateQuery(sqlInfo);
        }


        /// <summary>
        /// 取得帳戶的訊息
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="status">支援多重 , 轉換字元</param>
        /// <returns></returns>
        public AccountViewModel.UserInfo GetAccount(string Account, string status = "1")
        {
            // Builds the full profile from account columns plus role, basic member and image
            // columns. Because these are LEFT JOINs, a missing role, member or image row leaves
            // those fields null instead of dropping the account.
            List<SqlParameter> Param = new List<SqlParameter>()
            {
                new SqlParameter("@Account", Account)
            };
            string SqlCmd = string.Format(@"SELECT AA.sys_createdate as sys_createdate,
                                                AA.sys_updatedate as sys_updatedate,
                                                AA.[Status] as [Status],
                                                AA.UserId as UserId,
                                                AA.Account as Account,
                                                SR.Name AS [Permissions],
                                                SR.DisplayName AS PermissionsDisplayName,
                                                SR.NormalizeName AS PermissionsName,
                                                BM.Name AS UserName,
                                                BM.EngName AS EngName,
                                                BM.Tel AS Tel,
                                                BM.Phone AS Phone,
                                                BM.Email AS Email,
                                                BM.ZipCode AS ZipCode,
                                                BM.CityId AS CityId,
                                                BM.AreaId AS AreaId,
                                                BM.[Address] AS [Address],
                                                BM.AddressLine AS AddressLine,
                                                BM.Birthday AS Birthday,
                                                BM.IdNo AS IdNo,
                                                BM.Gender AS Gender,
                                                MI.ImageUrl AS ImageUrl
                                         FROM _sys_Account AA
                                         LEFT JOIN _sys_AccountRole AR on AR.UserID = AA.UserId
                                         LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                                         LEFT JOIN _sys_BasicMember BM on BM.UserId = AA.UserId
                                         LEFT JOIN _sys_MemberImage MI on MI.UserId = AA.UserId
                                         WHERE AA.Account = @Account
                                         AND AA.[Status] IN ({0})", StatusInClause(status, Param));
            // An account linked to several roles produces several rows, and FirstOrDefault keeps
            // only the first. Null comes back when the account does not exist in the given
            // statuses.
            return SqlHelper.QueryToList<AccountViewModel.UserInfo>(SqlCmd, Param).FirstOrDefault();
        }

        #region 資料初始
        /// <summary>
        /// 檢視是否有任何會員在系統內
        /// </summary>
        /// <returns></returns>
        public bool validateInit()
        {
            // Both lookups run before either count is checked. The result is true only when no
            // account has status 1, 2, 3 or D and no role has status 1, 2 or D. Rows in other
            // statuses are ignored, so true does not mean the tables are empty.
            DataTable dtAccount = GetAllAccount("1,2,3,D");
            DataTable dtRole = GetAllRole("1,2,D");
            if (dtAccount.Rows.Count > 0)
                return false;
            if (dtRole.Rows.Count > 0)
                return false;
            return true;
        }

        /// <summary>
        /// 新增管理初始資料
        /// </summary>
        /// <returns></returns>
        public int InitAccount()
        {
            // Every seed statement is built first and all are sent together at the end: the host
            // account, three roles, the host's role link, its member row, two menu pages and the
            // links from both pages to the Administrator role. Statements are queued in dependency
            // order, with the account and roles before the rows that refer to them.
            List<MySqlParam> sqlInfoList = new List<MySqlParam>();
            // The host UserId is "UID" plus 15 random characters. The account, role link and
            // member rows below all reuse it.
            string host = "UID" + SerialNumber.GetRandomString(15);
            string RoleID = "";
            string ProjectName = ConfigurationManager.AppSettings["ProjectName"];

            // Item1 encrypts the host password into Token and is stored as PublicKey. Item2 is
            // stored as PrivateKey, which Login later uses to decrypt Token.
            RSA rsa = new RSA();
            Tuple<string, string> TupleRsa = rsa.GenerateRSAKeys();
            string Token = rsa.EncryptString(TupleRsa.Item1, "<default-host-password>");

            // The seeded login name is "host", with status "1" so GetAccount's default filter
            // finds it.
            MySqlParam insert_Account = new MySqlParam()
            {
                sql = @"INSERT INTO [_sys_Account] ([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[Status],[UserId],[Account],[Token],[PrivateKey],[PublicKey])
VALUES
(GetDate() ,
@sys_createuser,
GetDate() ,
@sys_updateuser,
@Status,
@UserId,
@Account,
@Token,
@PrivateKey,
@PublicKey);",
                SqlParameter = new List<SqlParameter>(){
            new SqlParameter("@sys_createuser", "host"),
            new SqlParameter("@sys_updateuser", "host"),
            new SqlParameter("@Status", "1"),
            new SqlParameter("@UserId", host),
            new SqlParameter("@Account", "host"),
            new SqlParameter("@Token", Token),
            new SqlParameter("@PrivateKey", TupleRsa.Item2),
            new SqlParameter("@PublicKey", TupleRsa.Item1)}
            };
            sqlInfoList.Add(insert_Account);
            // Each entry becomes one _sys_Roles row. Name is stored as given and upper-cased into
            // NormalizeName, so "Admin" becomes "ADMIN", the form GetRoleId searches for.
            List<DefaultRule> RoleList = new List<DefaultRule>() {
                new DefaultRule()
                {
                    Name = "Administrator",
                    DisplayName = "開發管理員"
                },
                new DefaultRule()
                {
                    Name = "Admin",
                    DisplayName = "管理員"
                },
                new DefaultRule()
                {
                    Name = "User",
                    DisplayName = "一般會員"
                }
            };
            foreach (DefaultRule row in RoleList)
            {
                MySqlParam insert_Role = new MySqlParam();
                // Each role gets a fresh id of "RID" plus 15 random characters; only the
                // Administrator id is kept after the loop.
                string _RoleId = "RID" + SerialNumber.GetRandomString(15);
                insert_Role.sql = @"INSERT INTO [_sys_Roles] ([Id],[DisplayName],[Name],[NormalizeName],[Status])
VALUES
(@Id,
@DisplayName,
@Name,
@NormalizeName,
@Status);";
                insert_Role.SqlParameter.Add(new SqlParameter("@Id", _RoleId));
                insert_Role.SqlParameter.Add(new SqlParameter("@DisplayName", row.DisplayName));
                insert_Role.SqlParameter.Add(new SqlParameter("@Name", row.Name));
                insert_Role.SqlParameter.Add(new SqlParameter("@NormalizeName", row.Name.ToUpper()));
                insert_Role.SqlParameter.Add(new SqlParameter("@Status", "1"));
                sqlInfoList.Add(insert_Role);
                // RoleID stays empty unless an entry is named exactly "Administrator". The account
                // link and both page links below use it, so renaming that entry leaves them with
                // an empty role id.
                if (row.Name == "Administrator")
                {
                    RoleID = _RoleId;
                }
            }

            // Grants the host account the Administrator role captured in the loop, so this must
            // stay after the loop.
            MySqlParam insert_AccountRole = new MySqlParam();
            insert_AccountRole.sql = @"INSERT INTO [dbo].[_sys_AccountRole] ([RoleID],[UserID])
VALUES
(@RoleID,
@UserID);";
            insert_AccountRole.SqlParameter.Add(new SqlParameter("@RoleID", RoleID));
            insert_AccountRole.SqlParameter.Add(new SqlParameter("@UserID", host));
            sqlInfoList.Add(insert_AccountRole);

            // Gives the host a basic member row named "Host", so GetAccount's join to
            // _sys_BasicMember returns a user name.
            MySqlParam insert_BaseMember = new MySqlParam();
            insert_BaseMember.sql = @"INSERT INTO [_sys_BasicMember] ([UserId],[Name])
VALUES
(@UserId,
@Name);";
            insert_BaseMember.SqlParameter.Add(new SqlParameter("@UserId", host));
            insert_BaseMember.SqlParameter.Add(new SqlParameter("@Name", "Host"));
            sqlInfoList.Add(insert_BaseMember);

            MySqlParam insert_pageLv1 = new MySqlParam();
            // Top-level menu entry with Kind "1", no Url, an empty ParentId and Sort "999".
            string pageLv1Id = "PID" + SerialNumber.GetRandomString(15);
            insert_pageLv1.sql = @"INSERT INTO [dbo].[_sys_Pages] ([Id] , [Name] , [Kind] , [Icon] , [Url] , [ParentId] , [Sort] , [Remark] , [Status])
VALUES (
@Id,
@Name,
@Kind,
@Icon,
@Url,
@ParentId,
@Sort,
@Remark,
@Status);";
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Id", pageLv1Id));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Name", "工程師設定"));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Kind", "1"));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Icon", "fas fa-cogs"));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Url", ""));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@ParentId", ""));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Sort", "999"));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Remark", ""));
            insert_pageLv1.SqlParameter.Add(new SqlParameter("@Status", "1"));
            sqlInfoList.Add(insert_pageLv1);

            MySqlParam insert_pageLv2 = new MySqlParam();
            // Child of the entry above, with Kind "2", ParentId set to pageLv1Id and a Url built
            // from the ProjectName app setting; for example, ProjectName "Demo" gives
            // "/Demo/Host/Setting".
            string pageLv2Id = "PID" + SerialNumber.GetRandomString(15);
            insert_pageLv2.sql = @"INSERT INTO [dbo].[_sys_Pages] ([Id] , [Name] , [Kind] , [Icon] , [Url] , [ParentId] , [Sort] , [Remark] , [Status])
VALUES (
@Id,
@Name,
@Kind,
@Icon,
@Url,
@ParentId,
@Sort,
@Remark,
@Status);";
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Id", pageLv2Id));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Name", "高級設定"));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Kind", "2"));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Icon", ""));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Url", "/" + ProjectName + "/Host/Setting"));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@ParentId", pageLv1Id));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Sort", "1"));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Remark", ""));
            insert_pageLv2.SqlParameter.Add(new SqlParameter("@Status", "1"));
            sqlInfoList.Add(insert_pageLv2);

            MySqlParam insert_RolePage = new MySqlParam();
            // One command carries two inserts that share @RoleID, linking both pages to the
            // Administrator role.
            insert_RolePage.sql = @"INSERT INTO [dbo].[_sys_RolePages] ([PageID],[RoleID])
VALUES
(@PageID,
@RoleID);

INSERT INTO [dbo].[_sys_RolePages] ([PageID],[RoleID])
VALUES
(@PageID2,
@RoleID);";
            insert_RolePage.SqlParameter.Add(new SqlParameter("@PageID", pageLv1Id));
            insert_RolePage.SqlParameter.Add(new SqlParameter("@PageID2", pageLv2Id));
            insert_RolePage.SqlParameter.Add(new SqlParameter("@RoleID", RoleID));
            sqlInfoList.Add(insert_RolePage);

            // All queued statements go to InsertUpdateQuery in one call, and its result is
            // returned unchanged.
            return SqlHelper.InsertUpdateQuery(sqlInfoList);
        }
        #endregion

        #region 設定資料

        public DataTable GetUserInfo(string UserID)
        {
            // Unlike GetAccount, this applies no status filter. The LEFT JOINs give one row per
            // role link, and an account with no role still returns one row with null permission
            // columns.
            string SqlCmd = @"SELECT AA.sys_createdate as sys_createdate,
                                  AA.sys_updatedate as sys_updatedate,
                                  AA.Status as Status,
                                  AA.UserId as UserId,
                                  AA.Account as Account,
                                  SR.Name AS [Permissions],
                                  SR.NormalizeName AS PermissionsName
                           FROM _sys_Account AA
                           LEFT JOIN _sys_AccountRole AR on AR.UserID = AA.UserId
                           LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                           WHERE AA.UserId = @UserId";
            List<SqlParameter> Param = new List<SqlParameter>(){
                new SqlParameter("@UserId", UserID)
            };
            // Returns the raw DataTable rather than a mapped model; an unknown UserID yields an
            // empty table.
            return SqlHelper.Query(SqlCmd, Param);
        }


        /// <summary>
        /// 註冊
        /// </summary>
        /// <param name="model">會員商務ＩＤ、名稱與密碼</param>
        /// <param name="status">狀態</param>
        /// <param name="Role">角色</param>
        /// <returns></returns>
        public int SetRegister(AccountModel.Register model, string status, string Role = "USER")
        {
            // A fresh RSA pair is made for each account. Item1 encrypts model.Password into Token
            // and is stored as PublicKey, and Item2 is stored as PrivateKey for Login to decrypt
            // with. This overload returns InsertUpdateQuery's result; the overload below runs the
            // same steps but returns the new UserId.
            RSA rsa = new RSA();
            Tuple<string, string> TupleRsa = rsa.GenerateRSAKeys();
            string Token = rsa.EncryptString(TupleRsa.Item1, model.Password);
            // Role is matched against NormalizeName among status-1 roles only, so the default
            // "USER" finds the seeded "User" role. An unmatched role leaves RoleId null.
            string RoleId = GetRoleId(Role, "1");
            string UserId = "UID" + SerialNumber.GetRandomString(15);
            // Account, member and role-link rows are queued in that order and sent in one call.
            // The account's creator and updater fields are set to the new UserId itself.
            List<MySqlParam> sqlInfoList = new List<MySqlParam>();

            MySqlParam Insert_Account = new MySqlParam()
            {
                sql = @"INSERT INTO [_sys_Account] ([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[Status],[UserId],[Account],[Token],[PrivateKey],[PublicKey])
VALUES
(GetDate() ,
@sys_createuser,
GetDate() ,
@sys_updateuser,
@Status,
@UserId,
@Account,
@Token,
@PrivateKey,
@PublicKey);",
                SqlParameter = new List<SqlParameter>(){
            new SqlParameter("@sys_createuser", UserId),
            new SqlParameter("@sys_updateuser", UserId),
            new SqlParameter("@Status", status),
            new SqlParameter("@UserId", UserId),
            new SqlParameter("@Account", model.Account),
            new SqlParameter("@Token", Token),
            new SqlParameter("@PrivateKey", TupleRsa.Item2),
            new SqlParameter("@PublicKey", TupleRsa.Item1)}
            };
            sqlInfoList.Add(Insert_Account);

            MySqlParam insert_BaseMember = new MySqlParam();
            insert_BaseMember.sql = @"INSERT INTO [_sys_BasicMember] ([UserId],[Name])
VALUES
(@UserId,
@Name);";
            insert_BaseMember.SqlParameter.Add(new SqlParameter("@UserId", UserId));
            insert_BaseMember.SqlParameter.Add(new SqlParameter("@Name", model.Name));
            sqlInfoList.Add(insert_BaseMember);

            MySqlParam insert_MemberRole = new MySqlParam();
            insert_MemberRole.sql = @"INSERT INTO [_sys_AccountRole] ([RoleID],[UserID])
VALUES
(@RoleID,
@UserID);";
            insert_MemberRole.SqlParameter.Add(new SqlParameter("@RoleID", RoleId));
            insert_MemberRole.SqlParameter.Add(new SqlParameter("@UserID", UserId));
            sqlInfoList.Add(insert_MemberRole);

            return SqlHelper.InsertUpdateQuery(sqlInfoList);

        }

        /// <summary>
        /// 註冊
        /// </summary>
        /// <param name="status">狀態</param>
        /// <param name="model">會員商務ＩＤ、名稱與密碼</param>
        /// <param name="Role">角色</param>
        /// <returns></returns>
        public string SetRegister(string status, AccountModel.Register model, string Role = "USER")
        {
            // Builds the same statements as the int overload and differs only in what it returns.
            RSA rsa = new RSA();
            Tuple<string, string> TupleRsa = rsa.GenerateRSAKeys();
            string Token = rsa.EncryptString(TupleRsa.Item1, model.Password);
            string RoleId = GetRoleId(Role, "1");
            string UserId = "UID" + SerialNumber.GetRandomString(15);
            List<MySqlParam> sqlInfoList = new List<MySqlParam>();

            MySqlParam Insert_Account = new MySqlParam()
            {
                sql = @"INSERT INTO [_sys_Account] ([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[Status],[UserId],[Account],[Token],[PrivateKey],[PublicKey])
VALUES
(GetDate() ,
@sys_createuser,
GetDate() ,
@sys_updateuser,
@Status,
@UserId,
@Account,
@Token,
@PrivateKey,
@PublicKey);",
                SqlParameter = new List<SqlParameter>(){
            new SqlParameter("@sys_createuser", UserId),
            new SqlParameter("@sys_updateuser", UserId),
            new SqlParameter("@Status", status),
            new SqlParameter("@UserId", UserId),
            new SqlParameter("@Account", model.Account),
            new SqlParameter("@Token", Token),
            new SqlParameter("@PrivateKey", TupleRsa.Item2),
            new SqlParameter("@PublicKey", TupleRsa.Item1)}
            };
            sqlInfoList.Add(Insert_Account);

            MySqlParam insert_BaseMember = new MySqlParam();
            insert_BaseMember.sql = @"INSERT INTO [_sys_BasicMember] ([UserId],[Name])
VALUES
(@UserId,
@Name);";
            insert_BaseMember.SqlParameter.Add(new SqlParameter("@UserId", UserId));
            insert_BaseMember.SqlParameter.Add(new SqlParameter("@Name", model.Name));
            sqlInfoList.Add(insert_BaseMember);

            MySqlParam insert_MemberRole = new MySqlParam();
            insert_MemberRole.sql = @"INSERT INTO [_sys_AccountRole] ([RoleID],[UserID])
VALUES
(@RoleID,
@UserID);";
            insert_MemberRole.SqlParameter.Add(new SqlParameter("@RoleID", RoleId));
            insert_MemberRole.SqlParameter.Add(new SqlParameter("@UserID", UserId));
            sqlInfoList.Add(insert_MemberRole);

            // A nonzero result from InsertUpdateQuery returns the new "UID" identifier. Zero
            // returns an empty string, so callers test for "" rather than null.
            if (SqlHelper.InsertUpdateQuery(sqlInfoList) != 0)
            {
                return UserId;
            }
            return "";
        }

        public AccountViewModel.UserInfo Login(AccountModel.Login model, string IPAddress)
        {
            // Statuses 1 and 2 are both fetched so that a status-2 account can be told apart from
            // a missing one. Any other status is treated as not found.
            AccountViewModel.UserSecret Account_db = GetAccount_private(model.Account, "1,2");
            if (Account_db == null)
            {
                // An unknown account, or one in another status, raises L001 with the account name.
                throw new MySystemException(ResultCode.Get("L001"), model.Account);
            }

            // Status "2" is rejected with L002 before the password is checked, so it fails the
            // same way whatever password is given.
            if (Account_db.Status == "2")
            {
                throw new MySystemException(ResultCode.Get("L002"), model.Account);
            }

            RSA rsa = new RSA();
            // Recovers the stored password by decrypting Token with the account's PrivateKey. It
            // is compared with the submitted one by exact, case-sensitive string equality.
            string Password = rsa.DecryptString(Account_db.PrivateKey, Account_db.Token);
            if (model.Password == Password)
            {
                // The login is logged before the profile is read, and the profile is read with
                // status "1" only.
                AddLoginLog(Account_db.UserId, IPAddress);
                return GetAccount(model.Account, "1");
            }
            // A wrong password raises C999.
            throw new MySystemException(ResultCode.Get("C999"), model.Account);
        }

        public AccountViewModel.LoginLog GetLoginLog(string Account)
        {
            // Orders the account's login records newest first. The method returns only the newest
            // one, or null when there are none.
            string SqlCmd = @"SELECT LL.*,
                                  BM.Name AS UserName
                           FROM _sys_LoginLog LL
                           LEFT JOIN _sys_BasicMember BM on BM.UserId = LL.UserId
                           LEFT JOIN _sys_Account AA on AA.UserId = LL.UserId
                           WHERE AA.Account = @Account 
                           ORDER BY [Time] DESC";
            List<SqlParameter> Param = new List<SqlParameter>()
            {
                new SqlParameter("@Account", Account)
            };
            return SqlHelper.QueryToList<AccountViewModel.LoginLog>(SqlCmd, Param).FirstOrDefault();
        }

        public SqlResultModel GetLoginLog(AccountModel.GetLoginLog Jobj)
        {
            // An unparsable PageIndex or PageSize becomes 0 through TryParse. Page index 0 and 1
            // both start at row 0. Otherwise skip is (page − 1) × size; for example, page 3 with
            // size 10 skips 20 rows.
            int pageidx;
            int.TryParse(Jobj.PageIndex, out pageidx);
            int pagesize;
            int.TryParse(Jobj.PageSize, out pagesize);
            int skip = pageidx == 0 ? 0 : (pageidx - 1) * pagesize;
            StringBuilder SqlCount = new StringBuilder();
            StringBuilder Sqlcmd = new StringBuilder();
            List<SqlParameter> Param = new List<SqlParameter>();
            // The count query shares the filter but has no paging, so ResultCount is the total
            // number of the account's log rows across all pages.
            SqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM _sys_LoginLog LL
                              LEFT JOIN _sys_BasicMember BM on BM.UserId = LL.UserId
                              LEFT JOIN _sys_Account AA on AA.UserId = LL.UserId
                              WHERE AA.Account = @Account");
            Sqlcmd.AppendLine(@"SELECT LL.*,
                                     BM.Name AS UserName
                              FROM _sys_LoginLog LL
                              LEFT JOIN _sys_BasicMember BM on BM.UserId = LL.UserId
                              LEFT JOIN _sys_Account AA on AA.UserId = LL.UserId
                              WHERE AA.Account = @Account");
            Param.Add(new SqlParameter("@Account", Jobj.Account));
            // skip and pagesize are ints, so only numbers are concatenated into the OFFSET and
            // FETCH clauses.
            Sqlcmd.AppendLine(@"ORDER BY [Time] DESC
                              OFFSET " + skip + @" ROWS
                              FETCH NEXT " + pagesize + " ROWS ONLY");

            // Both queries are given the same Param list. The count is read from the first row's
            // Count column.
            DataTable CountDataTable = SqlHelper.Query(SqlCount.ToString(), Param);
            DataTable SqlDataTable = SqlHelper.Query(Sqlcmd.ToString(), Param);
            SqlResultModel Result = new SqlResultModel()
            {
                ResultCount = Convert.ToInt32(CountDataTable.Rows[0]["Count"].ToString()),
                Data = SqlDataTable
            };
            return Result;
        }

        public int Update_MemberImage(AccountModel.UpdateUserImage fam)
        {
            List<MySqlParam> sqlInfoList = new List<MySqlParam>();
            // The delete is queued before the insert, so in one InsertUpdateQuery call the new
            // image row replaces any earlier rows for the user.
            MySqlParam Delete_Image = new MySqlParam();
            Delete_Image.SqlParameter = new List<SqlParameter>();
            Delete_Image.sql = @"DELETE FROM [_sys_MemberImage] 
                          WHERE UserID = @UserID;";
            Delete_Image.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            sqlInfoList.Add(Delete_Image);

            MySqlParam add_Image = new MySqlParam();
            add_Image.SqlParameter = new List<SqlParameter>();
            add_Image.sql = @"INSERT INTO [_sys_MemberImage] ([UserID],[ImagePath],[ImageUrl])
VALUES
(@UserID,
@ImagePath,
@ImageUrl
);";
            add_Image.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            add_Image.SqlParameter.Add(new SqlParameter("@ImagePath", fam.ImagePath));
            add_Image.SqlParameter.Add(new SqlParameter("@ImageUrl", fam.ImageUrl));
            sqlInfoList.Add(add_Image);
            // Returns InsertUpdateQuery's result for the delete-and-insert pair.
            return SqlHelper.InsertUpdateQuery(sqlInfoList);
        }


        #endregion 完成


    }
    /// <summary>
    /// A name and display-name pair used only by InitAccount to seed roles; Name also becomes the
    /// upper-cased NormalizeName.
    /// </summary>
    public class DefaultRule
    {
        public string Name { set; get; }
        public string DisplayName { set; get; }
    }
}
