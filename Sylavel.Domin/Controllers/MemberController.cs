/*
 * Reads and writes member records in a SQL Server schema where each member spans an account row, a
 * basic-profile row, an account-role link, a Member row and a points row, all keyed by a generated
 * UserId. Read methods join those tables and mostly leave out accounts whose Status is 'D', which
 * DeleteMember sets. Write methods build SQL text plus parameters as MySqlParam tasks in the order
 * they should run and hand the whole list to the shared SqlHelper's InsertUpdateQuery, returning
 * its int. Member.ParentUserId, set by ChangeMemberLvnParent, links the rows into a placement tree
 * that LvUpVerify counts under and CalcPointsTable climbs to share points. Survey methods store
 * and filter test values per member, category, type and creation time.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using Sylavel.Domin.Models;

namespace Sylavel.Domin.Controllers
{
    /// <summary>
    /// Keeps no per-call state: every public method builds its own SQL and parameter list. The only
    /// shared member used is the SQL helper, so calls on one instance do not affect each other
    /// beyond the database itself.
    /// </summary>
    public class MemberController : IMemberController
    {
        /// <summary>
        /// Every query and write in this class goes through this one helper instance.
        /// </summary>
        SqlCommonHelper SqlHelper = new SqlCommonHelper();
        SerialNumber sNum = new SerialNumber();

        /// <summary>
        /// Looks up a role Id by NormalizeName among roles whose Status is in a comma-separated
        /// list. It returns null when no role matches, and callers pass that on as the role to
        /// store.
        /// </summary>
        private string GetRoleId(string Name, string status = "1")
        {
            // Each status becomes its own named parameter, so a list of any length stays
            // parameterised. For example "1,2" builds IN (@Status0,@Status1) with values "1" and
            // "2". Parts are not trimmed, so "1, 2" sends " 2".
            string[] statusList = status.Split(',');
            string sql = string.Format(@"SELECT Id
                                         FROM _sys_Roles
                                         WHERE NormalizeName = @Name
                                         AND Status IN ({0})", string.Join(",", statusList.Select((s, idx) => "@Status" + idx)));

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@Name", Name));
            for (int idx = 0; idx < statusList.Length; idx++)
            {
                Params.Add(new SqlParameter("@Status" + idx, statusList[idx]));
            }

            // If several roles share the name and status, only the first row returned is used.
            return SqlHelper.QueryToList<_sys_Roles>(sql, Params).Select(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Registers a member from the app by queuing five inserts that share one new UserId:
        /// account, basic member, account-role, Member and points table.
        /// </summary>
        public int App_Register(MemberModel.AppRegister model)
        {
            // A fresh key pair is made for each account. The first key encrypts the password and
            // is stored as PublicKey, and the second is stored as PrivateKey next to it.
            RSA RSA = new RSA();
            var keys = RSA.GenerateRSAKeys();
            string encText = RSA.EncryptString(keys.Item1, model.Password);
            // Role "MEMBER" with status "1"; if no such role exists, Role is null and that value
            // goes into the account-role row.
            var Role = GetRoleId("MEMBER", "1");
            // UserId is "UID" plus 15 random characters (18 in all), and the referral code is
            // "RID" plus 10 (13 in all). Nothing here checks that either value is unused.
            string UID = "UID" + SerialNumber.GetRandomString(15);
            string RID = "RID" + SerialNumber.GetRandomString(10);

            // Tasks are queued in dependency order: the account first, then rows that point at its
            // UserId.
            List<MySqlParam> TaskList = new List<MySqlParam>();

            #region Account
            MySqlParam Account = new MySqlParam();

            Account.sql =
            @"INSERT INTO [_sys_Account] ([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[Status],[UserId],[Account],[Token],[PrivateKey],[PublicKey])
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
@PublicKey);";
            // The new account is recorded as its own creator and updater.
            Account.SqlParameter.Add(new SqlParameter("@sys_createuser", UID));
            Account.SqlParameter.Add(new SqlParameter("@sys_updateuser", UID));
            // Status "1" is the value GetMemberByNameId and GetMemberByNameIdWithOnline treat as
            // active. 'D' marks a deleted account.
            Account.SqlParameter.Add(new SqlParameter("@Status", "1"));
            Account.SqlParameter.Add(new SqlParameter("@UserId", UID));
            Account.SqlParameter.Add(new SqlParameter("@Account", model.Account));
            // Token holds the password encrypted with the public key generated above; ChangePwd
            // replaces all three values together.
            Account.SqlParameter.Add(new SqlParameter("@Token", encText));
            Account.SqlParameter.Add(new SqlParameter("@PrivateKey", keys.Item2));
            Account.SqlParameter.Add(new SqlParameter("@PublicKey", keys.Item1));
            TaskList.Add(Account);
            #endregion

            #region BasicMember
            // Only UserId and Name are set here. SetCreateMemberList writes empty strings into the
            // other profile columns.
            MySqlParam BasicMember = new MySqlParam();

            BasicMember.sql =
            @"INSERT INTO [_sys_BasicMember] ([UserId],[Name])
VALUES
(@UserId,
@Name);";
            BasicMember.SqlParameter.Add(new SqlParameter("@UserId", UID));
            BasicMember.SqlParameter.Add(new SqlParameter("@Name", model.Name));
            TaskList.Add(BasicMember);
            #endregion

            #region AccountRole
            MySqlParam AccountRole = new MySqlParam();

            AccountRole.sql =
            @"INSERT INTO [_sys_AccountRole] ([RoleID],[UserID])
VALUES
(@RoleID,
@UserID);";
            // Links the new UserId to the role Id found above.
            AccountRole.SqlParameter.Add(new SqlParameter("@RoleID", Role));
            AccountRole.SqlParameter.Add(new SqlParameter("@UserID", UID));
            TaskList.Add(AccountRole);
            #endregion

            #region Member
            MySqlParam Member = new MySqlParam();

            Member.sql =
            @"INSERT INTO [Member] ([UserID],[CompanyID],[RecommendCode],[ReferrerUserID],[RankID],[ParentUserId])
VALUES
(@UserID,
@CompanyID,
@RecommendCode,
@ReferrerUserID,
@RankID,
@ParentUserId
);";
            Member.SqlParameter.Add(new SqlParameter("@UserID", UID));
            // No company and no placement parent at first. CalcPointsTable stops climbing at a
            // member whose ParentUserId is empty.
            Member.SqlParameter.Add(new SqlParameter("@CompanyID", ""));
            // This new code is what other members later give as RecommendCode when they register
            // under this one.
            Member.SqlParameter.Add(new SqlParameter("@RecommendCode", RID));
            // The referrer value is stored as given, without the RecommendCode lookup that
            // SetCreateMemberList does.
            Member.SqlParameter.Add(new SqlParameter("@ReferrerUserID", model.RegerrerUserID));
            // Fixed starting rank Id, also used in SetCreateMemberList; the two must stay the
            // same.
            Member.SqlParameter.Add(new SqlParameter("@RankID", "RIDW01gaXv5VYP5mHZ"));
            Member.SqlParameter.Add(new SqlParameter("@ParentUserId", ""));
            TaskList.Add(Member);
            #endregion

            #region MemberPointsTable
            MySqlParam Table = new MySqlParam();

            // Starts every total at zero. CalcPointsTable only adds to existing rows, so a member
            // without this row never gets points.
            Table.sql = @"INSERT INTO MemberPointsTable(UserId, Bonus, PV, ReferBonus) VALUES(@UserId, @Bonus, @PV, @ReferBonus)";

            Table.SqlParameter.Add(new SqlParameter("@UserId", UID));
            Table.SqlParameter.Add(new SqlParameter("@Bonus", System.Convert.ToDecimal(0)));
            Table.SqlParameter.Add(new SqlParameter("@PV", System.Convert.ToDecimal(0)));
            Table.SqlParameter.Add(new SqlParameter("@ReferBonus", System.Convert.ToDecimal(0)));

            TaskList.Add(Table);
            #endregion

            // Returns whatever int InsertUpdateQuery reports for the whole batch.
            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Queues one Member_TestData insert per uploaded item; an empty list queues no tasks.
        /// </summary>
        public int UploadTestData(List<MemberModel.UploadTestData> Jobj)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            foreach (var item in Jobj)
            {
                MySqlParam Params = new MySqlParam();
                // GetDate() is evaluated per statement, so rows in one upload may carry slightly
                // different sys_createdate values. CreateMeridianData instead passes one shared
                // time.
                Params.sql = @"INSERT INTO Member_TestData(UserId, Category, Type, sys_createdate, Value, Status) VALUES(@UserId, @Category, @Type, GetDate(), @Value, @Status)";

                Params.SqlParameter.Add(new SqlParameter("@UserId", item.UserId));
                // The category is fixed for this upload path, whatever the item holds.
                Params.SqlParameter.Add(new SqlParameter("@Category", "BodyFat"));
                Params.SqlParameter.Add(new SqlParameter("@Type", item.Type));
                Params.SqlParameter.Add(new SqlParameter("@Value", item.Value));
                Params.SqlParameter.Add(new SqlParameter("@Status", "1"));

                TaskList.Add(Params);
            }

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Returns one page of members, filtered and counted, with ResultCount taken from a count
        /// query that uses the same filters.
        /// </summary>
        public SqlResultModel GetMember(MemberModel.GetMember Jobj)
        {
            int intPageIndex;
            // A missing or non-numeric PageIndex or PageSize leaves the value at 0 because
            // TryParse fails.
            int.TryParse(Jobj.PageIndex, out intPageIndex);

            int intPageSize;
            int.TryParse(Jobj.PageSize, out intPageSize);

            // Start offset of the page. PageIndex 0 and 1 both start at 0; PageIndex 3 with
            // PageSize 10 gives 20.
            int intSelectIndex = intPageIndex == 0 ? 0 : (intPageIndex - 1) * intPageSize;
            // Last row number on the page; with offset 20 and size 10 this is 30, so rows 21 to 30
            // are returned. PageSize 0 gives an empty range.
            int intEndIndex = intSelectIndex == 0 ? intPageSize : intSelectIndex + intPageSize;

            // The count and page queries are built side by side so every filter reaches both, and
            // one parameter list serves both queries.
            StringBuilder cmdCount = new StringBuilder();
            StringBuilder cmdPageData = new StringBuilder();
            List<SqlParameter> Params = new List<SqlParameter>();

            // LEFT JOINs keep accounts that have no role, profile or Member row; only Status 'D'
            // is left out.
            cmdCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM [_sys_Account] SA
                              LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                              LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                              LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                              LEFT JOIN Member MM ON MM.UserID = SA.UserId
                              WHERE SA.Status <> 'D'");

            // The inner query numbers rows by role name (Seq), and the page is cut on that number
            // after all filters are applied.
            cmdPageData.AppendLine(@"SELECT *
                              FROM
                                (SELECT ROW_NUMBER() OVER (ORDER BY SR.Name) AS Seq,
                                        SA.sys_createdate as sys_createdate,
                                        SA.sys_updatedate as sys_updatedate,
                                        SA.[Status] as [Status],
                                        SA.UserId as UserId,
                                        SA.Account as Account,
                                        SR.Id AS RoleID,
                                        SR.Name AS [Permissions],
                                        SR.NormalizeName AS PermissionsName,
                                        MM.ID AS ID,
                                        MM.Name AS UserName,
                                        MM.IdentityCategory AS IdentityCategory,
                                        MM.NpwpNumber AS NpwpNumber,
                                        MM.CountryID AS CountryID,
                                        MM.Birthday AS Birthday,
                                        MM.Gender AS Gender,
                                        MM.JoinDate AS JoinDate,
                                        MM.ExpiryDate AS ExpiryDate,
                                        MM.AdjustmentID AS AdjustmentID,
                                        MM.RankID AS RankID,
                                        MM.RecommendID AS RecommendID,
                                        MM.Email AS Email,
                                        MM.Phone AS Phone,
                                        MM.Tel1 AS Tel1,
                                        MM.Tel2 AS Tel2,
                                        MM.City AS City,
                                        MM.Area AS Area,
                                        MM.[Address] AS [Address],
                                        MM.AddressLine AS AddressLine,
                                        MM.City2 AS City2,
                                        MM.Area2 AS Area2,
                                        MM.Address2 AS Address2,
                                        MM.AddressLine2 AS AddressLine2,
                                        MM.Remark AS Remark
                                 FROM _sys_Account SA
                                 LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                                 LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                                 LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                                 LEFT JOIN Member MM ON MM.UserID = SA.UserId
                                 WHERE SA.Status <> 'D'");

            // Each optional filter goes on the end of both WHERE clauses. Blank or whitespace-only
            // values add nothing.
            if (!string.IsNullOrWhiteSpace(Jobj.ID))
            {
                cmdCount.AppendLine("AND SA.UserId = @UserId ");
                cmdPageData.AppendLine("AND SA.UserId = @UserId ");
                Params.Add(new SqlParameter("@UserId", Jobj.ID));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                cmdCount.AppendLine("AND BM.Name like @Name ");
                cmdPageData.AppendLine("AND BM.Name like @Name ");
                // Partial match on the profile name; any % or _ the caller types acts as a
                // wildcard.
                Params.Add(new SqlParameter("@Name", "%" + Jobj.Name + "%"));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.RoleID))
            {
                cmdCount.AppendLine("AND SR.Id = @RoleID ");
                cmdPageData.AppendLine("AND SR.Id = @RoleID ");
                Params.Add(new SqlParameter("@RoleID", Jobj.RoleID));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.Gender))
            {
                cmdCount.AppendLine("AND MM.Gender = @Gender ");
                cmdPageData.AppendLine("AND MM.Gender = @Gender ");
                Params.Add(new SqlParameter("@Gender", Jobj.Gender));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.RankID))
            {
                cmdCount.AppendLine("AND MM.RankID = @RankID ");
                cmdPageData.AppendLine("AND MM.RankID = @RankID ");
                Params.Add(new SqlParameter("@RankID", Jobj.RankID));
            }

            // This filter can ask for Status 'D' explicitly, but the base clause still leaves
            // those rows out.
            if (!string.IsNullOrWhiteSpace(Jobj.Status))
            {
                cmdCount.AppendLine("AND SA.[Status] = @Status ");
                cmdPageData.AppendLine("AND SA.[Status] = @Status ");
                Params.Add(new SqlParameter("@Status", Jobj.Status));
            }

            // Closes the derived table and keeps only the page's Seq range. The outer ORDER BY
            // sorts that page by UserId, not by role name. The bounds are integers, so only digits
            // go into the text.
            cmdPageData.AppendLine(@")t
                              WHERE Seq BETWEEN " + (intSelectIndex + 1) + " AND " + intEndIndex +
                              @" ORDER BY UserId");

            DataTable dtCount = SqlHelper.Query(cmdCount.ToString(), Params);
            DataTable dtResult = SqlHelper.Query(cmdPageData.ToString(), Params);

            return new SqlResultModel
            {
                ResultCount = System.Convert.ToInt32(dtCount.Rows[0]["Count"].ToString()),
                Data = dtResult
            };
        }

        /// <summary>
        /// Matches the given value against the RecommendCode column, the code a member hands out,
        /// and returns the full Member row(s).
        /// </summary>
        public DataTable GetMemberByReferrerUserID(string ID)
        {
            string sql = @"SELECT *
                           FROM Member 
                           WHERE RecommendCode = @RecommendCode";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@RecommendCode", ID));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Loads one member's view by account UserId, with the rank text from CodeDef and the
        /// Member.ID and name of the member named by RecommendID.
        /// </summary>
        public MemberViewModel GetMember_ID(string ID)
        {
            string sql = @"SELECT SA.sys_createdate as sys_createdate,
                                  SA.sys_updatedate as sys_updatedate,
                                  SA.[Status] as [Status],
                                  SA.UserId as UserId,
                                  SA.Account as Account,
                                  SR.Id AS RoleID,
                                  SR.Name AS [Permissions],
                                  SR.NormalizeName AS PermissionsName,
                                  MM.ID AS ID,
                                  MM.Name AS Name,
                                  MM.IdentityCategory AS IdentityCategory,
                                  MM.NpwpNumber AS NpwpNumber,
                                  MM.CountryID AS CountryID,
                                  MM.Birthday AS Birthday,
                                  MM.Gender AS Gender,
                                  MM.JoinDate AS JoinDate,
                                  MM.ExpiryDate AS ExpiryDate,
                                  MM.AdjustmentID AS AdjustmentID,
                                  MM.RankID AS RankID,
                                  (SELECT CodeText FROM CodeDef WHERE CodeID = MM.RankID) AS Rank,
                                  (SELECT ID FROM Member WHERE UserID = MM.RecommendID ) as RecommendID,
                                  (SELECT Name FROM Member WHERE UserID = MM.RecommendID ) as RecommendName,
                                  MM.Email AS Email,
                                  MM.Phone AS Phone,
                                  MM.Tel1 AS Tel1,
                                  MM.Tel2 AS Tel2,
                                  MM.City AS City,
                                  MM.Area AS Area,
                                  MM.[Address] AS [Address],
                                  MM.AddressLine AS AddressLine,
                                  MM.City2 AS City2,
                                  MM.Area2 AS Area2,
                                  MM.Address2 AS Address2,
                                  MM.AddressLine2 AS AddressLine2,
                                  MM.Remark AS Remark
                           FROM _sys_Account SA
                           LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                           LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                           LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                           LEFT JOIN Member MM ON MM.UserID = SA.UserId
                           WHERE SA.Status <> 'D'
                           AND SA.UserID = @UserID";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@UserID", ID));

            // Returns null when no account matches or the account has Status 'D'.
            return SqlHelper.QueryToList<MemberViewModel>(sql, Params).FirstOrDefault();
        }

        /// <summary>
        /// Same projection as GetMember_ID, but selects on the Member table's ID column instead of
        /// the account UserId.
        /// </summary>
        public MemberViewModel GetMember_ID2(string ID)
        {
            string sql = @"SELECT SA.sys_createdate as sys_createdate,
                                  SA.sys_updatedate as sys_updatedate,
                                  SA.[Status] as [Status],
                                  SA.UserId as UserId,
                                  SA.Account as Account,
                                  SR.Id AS RoleID,
                                  SR.Name AS [Permissions],
                                  SR.NormalizeName AS PermissionsName,
                                  MM.ID AS ID,
                                  MM.Name AS Name,
                                  MM.IdentityCategory AS IdentityCategory,
                                  MM.NpwpNumber AS NpwpNumber,
                                  MM.CountryID AS CountryID,
                                  MM.Birthday AS Birthday,
                                  MM.Gender AS Gender,
                                  MM.JoinDate AS JoinDate,
                                  MM.ExpiryDate AS ExpiryDate,
                                  MM.AdjustmentID AS AdjustmentID,
                                  MM.RankID AS RankID,
                                  (SELECT CodeText FROM CodeDef WHERE CodeID = MM.RankID) AS Rank,
                                  (SELECT ID FROM Member WHERE UserID = MM.RecommendID ) as RecommendID,
                                  (SELECT Name FROM Member WHERE UserID = MM.RecommendID ) as RecommendName,
                                  MM.Email AS Email,
                                  MM.Phone AS Phone,
                                  MM.Tel1 AS Tel1,
                                  MM.Tel2 AS Tel2,
                                  MM.City AS City,
                                  MM.Area AS Area,
                                  MM.[Address] AS [Address],
                                  MM.AddressLine AS AddressLine,
                                  MM.City2 AS City2,
                                  MM.Area2 AS Area2,
                                  MM.Address2 AS Address2,
                                  MM.AddressLine2 AS AddressLine2,
                                  MM.Remark AS Remark
                           FROM _sys_Account SA
                           LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                           LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                           LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                           LEFT JOIN Member MM ON MM.UserID = SA.UserId
                           WHERE SA.Status <> 'D'
                           AND MM.ID = @ID";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", ID));

            return SqlHelper.QueryToList<MemberViewModel>(sql, Params).FirstOrDefault();
        }

        /// <summary>
        /// Takes a Member.ID, resolves it to a UserID, and returns that member plus every member
        /// whose RecommendID is that UserID, each with its role name.
        /// </summary>
        public DataTable GetMember_RecommendID(string ID)
        {
            string sql = @"
SELECT MM.*,
SR.Name AS RoleName
FROM Member MM
LEFT JOIN _sys_Account AA ON AA.UserId = MM.UserId
LEFT JOIN _sys_AccountRole AR ON AR.UserID = MM.UserId
LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
WHERE MM.RecommendID = (SELECT UserID FROM Member WHERE ID = @RecommendID)
OR MM.UserID = (SELECT UserID FROM Member WHERE ID = @RecommendID)";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@RecommendID", ID));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Accepts either key form and returns the matching UserID(s). A value equal to one
        /// member's UserID and another's ID returns both rows.
        /// </summary>
        public DataTable GetMember_IDUserID(string ID)
        {
            string sql = @"
SELECT UserID 
FROM Member
WHERE UserID = @ID
OR ID = @ID";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", ID));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Inserts a full Member row and then one MemberAddress row per address in the list.
        /// </summary>
        public int Insert_Member(Member fam)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            MySqlParam p1 = new MySqlParam();
            p1.SqlParameter = new List<SqlParameter>();
            p1.sql =
            @"INSERT INTO [Member] ([ID],[UserID],[Name],[IdentityCategory],[NpwpNumber],[CountryID],[Birthday],[Gender],[JoinDate],[ExpiryDate],[AdjustmentID],[RankID],[RecommendID],[Email],[Phone],[Tel1],[Tel2],[City],[Area],[Address],[AddressLine],[City2],[Area2],[Address2],[AddressLine2],[Remark])
VALUES
(@ID,
@UserID,
@Name,
@IdentityCategory,
@NpwpNumber,
@CountryID,
@Birthday,
@Gender,
@JoinDate,
@ExpiryDate,
@AdjustmentID,
@RankID,
@RecommendID,
@Email,
@Phone,
@Tel1,
@Tel2,
@City,
@Area,
@Address,
@AddressLine,
@City2,
@Area2,
@Address2,
@AddressLine2,
@Remark
);";

            p1.SqlParameter.Add(new SqlParameter("@ID", fam.ID));
            p1.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            p1.SqlParameter.Add(new SqlParameter("@Name", fam.Name));
            p1.SqlParameter.Add(new SqlParameter("@IdentityCategory", fam.IdentityCategory));
            p1.SqlParameter.Add(new SqlParameter("@NpwpNumber", fam.NpwpNumber));
            p1.SqlParameter.Add(new SqlParameter("@CountryID", fam.CountryID));
            p1.SqlParameter.Add(new SqlParameter("@Birthday", fam.Birthday));
            p1.SqlParameter.Add(new SqlParameter("@Gender", fam.Gender));
            p1.SqlParameter.Add(new SqlParameter("@JoinDate", fam.JoinDate));
            p1.SqlParameter.Add(new SqlParameter("@ExpiryDate", fam.ExpiryDate));
            p1.SqlParameter.Add(new SqlParameter("@AdjustmentID", fam.AdjustmentID));
            p1.SqlParameter.Add(new SqlParameter("@RankID", fam.RankID));
            p1.SqlParameter.Add(new SqlParameter("@RecommendID", fam.RecommendID));
            p1.SqlParameter.Add(new SqlParameter("@Email", fam.Email));
            p1.SqlParameter.Add(new SqlParameter("@Phone", fam.Phone));
            p1.SqlParameter.Add(new SqlParameter("@Tel1", fam.Tel1));
            p1.SqlParameter.Add(new SqlParameter("@Tel2", fam.Tel2));
            p1.SqlParameter.Add(new SqlParameter("@City", fam.City));
            p1.SqlParameter.Add(new SqlParameter("@Area", fam.Area));
            p1.SqlParameter.Add(new SqlParameter("@Address", fam.Address));
            p1.SqlParameter.Add(new SqlParameter("@AddressLine", fam.AddressLine));
            p1.SqlParameter.Add(new SqlParameter("@City2", fam.City2));
            p1.SqlParameter.Add(new SqlParameter("@Area2", fam.Area2));
            p1.SqlParameter.Add(new SqlParameter("@Address2", fam.Address2));
            p1.SqlParameter.Add(new SqlParameter("@AddressLine2", fam.AddressLine2));
            p1.SqlParameter.Add(new SqlParameter("@Remark", fam.Remark));

            TaskList.Add(p1);

            // MemberAdressList must not be null. An empty list inserts only the Member row. Each
            // address uses its own MemberID, not fam.ID.
            foreach (var item in fam.MemberAdressList)
            {
                MySqlParam p2 = new MySqlParam();
                p2.sql =
                @"INSERT INTO [MemberAddress] ([MemberID],[Person],[Phone],[City],[Area],[Address],[Remark])
VALUES
(@MemberID,
@Person,
@Phone,
@City,
@Area,
@Address,
@Remark
);";

                p2.SqlParameter.Add(new SqlParameter("@MemberID", item.MemberID));
                p2.SqlParameter.Add(new SqlParameter("@Person", item.Person));
                p2.SqlParameter.Add(new SqlParameter("@Phone", item.Phone));
                p2.SqlParameter.Add(new SqlParameter("@City", item.City));
                p2.SqlParameter.Add(new SqlParameter("@Area", item.Area));
                p2.SqlParameter.Add(new SqlParameter("@Address", item.Address));
                p2.SqlParameter.Add(new SqlParameter("@Remark", item.Remark));

                TaskList.Add(p2);
            }

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Overwrites every editable Member column for the row with fam.ID and replaces that
        /// member's address list.
        /// </summary>
        public int Update_Member(Member fam)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            MySqlParam p1 = new MySqlParam();
            p1.SqlParameter = new List<SqlParameter>();
            p1.sql =
            @"UPDATE [Member]
SET [Name] = @Name,
[IdentityCategory] = @IdentityCategory,
[NpwpNumber] = @NpwpNumber,
[CountryID] = @CountryID,
[Birthday] = @Birthday,
[Gender] = @Gender,
[JoinDate] = @JoinDate,
[ExpiryDate] = @ExpiryDate,
[AdjustmentID] = @AdjustmentID,
[RankID] = @RankID,
[RecommendID] = @RecommendID,
[Email] = @Email,
[Phone] = @Phone,
[Tel1] = @Tel1,
[Tel2] = @Tel2,
[City] = @City,
[Area] = @Area,
[Address] = @Address,
[AddressLine] = @AddressLine,
[City2] = @City2,
[Area2] = @Area2,
[Address2] = @Address2,
[AddressLine2] = @AddressLine2,
[Remark] = @Remark
WHERE ID=@ID";

            // ID is used only in the WHERE clause and cannot be changed through this method.
            p1.SqlParameter.Add(new SqlParameter("@ID", fam.ID));
            p1.SqlParameter.Add(new SqlParameter("@Name", fam.Name));
            p1.SqlParameter.Add(new SqlParameter("@IdentityCategory", fam.IdentityCategory));
            p1.SqlParameter.Add(new SqlParameter("@NpwpNumber", fam.NpwpNumber));
            p1.SqlParameter.Add(new SqlParameter("@CountryID", fam.CountryID));
            p1.SqlParameter.Add(new SqlParameter("@Birthday", fam.Birthday));
            p1.SqlParameter.Add(new SqlParameter("@Gender", fam.Gender));
            p1.SqlParameter.Add(new SqlParameter("@JoinDate", fam.JoinDate));
            p1.SqlParameter.Add(new SqlParameter("@ExpiryDate", fam.ExpiryDate));
            p1.SqlParameter.Add(new SqlParameter("@AdjustmentID", fam.AdjustmentID));
            p1.SqlParameter.Add(new SqlParameter("@RankID", fam.RankID));
            p1.SqlParameter.Add(new SqlParameter("@RecommendID", fam.RecommendID));
            p1.SqlParameter.Add(new SqlParameter("@Email", fam.Email));
            p1.SqlParameter.Add(new SqlParameter("@Phone", fam.Phone));
            p1.SqlParameter.Add(new SqlParameter("@Tel1", fam.Tel1));
            p1.SqlParameter.Add(new SqlParameter("@Tel2", fam.Tel2));
            p1.SqlParameter.Add(new SqlParameter("@City", fam.City));
            p1.SqlParameter.Add(new SqlParameter("@Area", fam.Area));
            p1.SqlParameter.Add(new SqlParameter("@Address", fam.Address));
            p1.SqlParameter.Add(new SqlParameter("@AddressLine", fam.AddressLine));
            p1.SqlParameter.Add(new SqlParameter("@City2", fam.City2));
            p1.SqlParameter.Add(new SqlParameter("@Area2", fam.Area2));
            p1.SqlParameter.Add(new SqlParameter("@Address2", fam.Address2));
            p1.SqlParameter.Add(new SqlParameter("@AddressLine2", fam.AddressLine2));
            p1.SqlParameter.Add(new SqlParameter("@Remark", fam.Remark));

            TaskList.Add(p1);

            // The delete is queued before the inserts, so the addresses written below are not
            // removed by it. Reversing the order would leave no addresses.
            MySqlParam p2 = new MySqlParam();
            p2.sql =
            @"DELETE FROM [MemberAddress]
                           WHERE MemberID=@MemberID";
            p2.SqlParameter.Add(new SqlParameter("@MemberID", fam.ID));
            TaskList.Add(p2);

            // Re-inserted rows take MemberID from each item; the delete above used fam.ID.
            foreach (var item in fam.MemberAdressList)
            {
                MySqlParam p3 = new MySqlParam();
                p3.sql =
                @"INSERT INTO [MemberAddress] ([MemberID],[Person],[Phone],[City],[Area],[Address],[Remark])
VALUES
(@MemberID,
@Person,
@Phone,
@City,
@Area,
@Address,
@Remark
);";

                p3.SqlParameter.Add(new SqlParameter("@MemberID", item.MemberID));
                p3.SqlParameter.Add(new SqlParameter("@Person", item.Person));
                p3.SqlParameter.Add(new SqlParameter("@Phone", item.Phone));
                p3.SqlParameter.Add(new SqlParameter("@City", item.City));
                p3.SqlParameter.Add(new SqlParameter("@Area", item.Area));
                p3.SqlParameter.Add(new SqlParameter("@Address", item.Address));
                p3.SqlParameter.Add(new SqlParameter("@Remark", item.Remark));

                TaskList.Add(p3);
            }

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Marks a Member row with sys_Status "0" and records who changed it, using the single-task
        /// overload of InsertUpdateQuery. The account Status is not touched; DeleteMember handles
        /// that.
        /// </summary>
        public int Delete_Member(string ID, string UserName)
        {
            MySqlParam p1 = new MySqlParam();
            p1.SqlParameter = new List<SqlParameter>();
            p1.sql =
            @"UPDATE [Member]
                          SET[sys_updatedate] = GetDate() ,
                          [sys_updateuser] = @sys_updateuser,
                          [sys_Status] = @sys_Status
                          WHERE ID=@ID";
            p1.SqlParameter.Add(new SqlParameter("@sys_updateuser", UserName));
            p1.SqlParameter.Add(new SqlParameter("@sys_Status", "0"));
            p1.SqlParameter.Add(new SqlParameter("@ID", ID));

            return SqlHelper.InsertUpdateQuery(p1);
        }

        /// <summary>
        /// Returns the member whose UserId and name both match, together with every active member
        /// who lists that UserId as ReferrerUserID. Referees are returned whatever the name filter
        /// is.
        /// </summary>
        public DataTable GetMemberByNameId(string ID, string name)
        {
            string sql;
            List<SqlParameter> Params = new List<SqlParameter>();

            // Rank comes from Person_Rank, matched on RoleID against the member's RankID; no match
            // gives NULL.
            sql = @"SELECT MM.UserId ID, BM.Name, (SELECT RankName FROM Person_Rank WHERE RoleID = MM.RankID) Rank FROM Member MM
LEFT JOIN _sys_BasicMember BM ON BM.UserId=MM.UserId
LEFT JOIN _sys_Account SA ON SA.UserId=MM.UserId 
WHERE SA.Status='1' 
AND( (MM.UserId = @ID AND BM.Name LIKE @Name) 
    OR (MM.ReferrerUserID = @ID) 
)";
            Params.Add(new SqlParameter("@ID", ID));
            Params.Add(new SqlParameter("@Name", "%" + name + "%"));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Builds the organisation view for one member: that member, the members they referred, and
        /// their own referrer. pid is set to the referrer's UserId.
        /// </summary>
        public OrgData GetMemberByNameIdWithOnline(string ID, string name)
        {
            List<SqlParameter> Params1 = new List<SqlParameter>();

            // This first query only supplies pid. It finds a row only when the member is active
            // and the name also matches.
            string NameSql = @"SELECT MM.ReferrerUserID FROM Member MM
LEFT JOIN _sys_BasicMember BM ON BM.UserId=MM.UserId
LEFT JOIN _sys_Account SA ON SA.UserId=MM.UserId 
WHERE SA.Status='1' 
AND (MM.UserId = @ID AND BM.Name LIKE @Name) ";
            Params1.Add(new SqlParameter("@ID", ID));
            Params1.Add(new SqlParameter("@Name", "%" + name + "%"));
            DataTable NameDT = SqlHelper.Query(NameSql, Params1);

            string sql;

            // Same as GetMemberByNameId plus a third branch that adds the referrer's own row, so
            // the caller can draw one level up.
            sql = @"SELECT MM.UserId ID, BM.Name, (SELECT RankName FROM Person_Rank WHERE RoleID = MM.RankID) Rank FROM Member MM
LEFT JOIN _sys_BasicMember BM ON BM.UserId=MM.UserId
LEFT JOIN _sys_Account SA ON SA.UserId=MM.UserId 
WHERE SA.Status='1' 
AND( (MM.UserId = @ID AND BM.Name LIKE @Name) 
    OR (MM.ReferrerUserID = @ID)
    OR (MM.UserId = (SELECT cmm.ReferrerUserID FROM Member cmm WHERE cmm.UserId = @ID))
)";
            // Reuses Params1, since both queries use the same @ID and @Name.
            DataTable dtResult = SqlHelper.Query(sql, Params1);

            OrgData OrgData = new OrgData();
            OrgData.dt = dtResult;
            // With no active matching member, pid becomes "" instead of null. A member with a NULL
            // ReferrerUserID also gives "", because DBNull formats as an empty string.
            if (NameDT.Rows.Count > 0)
            {
                OrgData.pid = NameDT.Rows[0]["ReferrerUserID"].ToString();
            }
            else
            {
                OrgData.pid = "";
            }
            return OrgData;
        }

        /// <summary>
        /// Creates an account like App_Register, but with a caller-chosen status and role name,
        /// empty profile fields, an optional company, and a referral code that is checked before
        /// anything is written.
        /// </summary>
        public int SetCreateMemberList(MemberModel.SetCreateMemberList model, string status, string Role = "MEMBER")
        {
            RSA RSA = new RSA();
            var keys = RSA.GenerateRSAKeys();
            string encText = RSA.EncryptString(keys.Item1, model.Password);
            // The role is looked up among status "1" roles only; an unknown role name passes null
            // as the role Id.
            var Role_Id = GetRoleId(Role, "1");
            string UID = "UID" + SerialNumber.GetRandomString(15);

            List<MySqlParam> TaskList = new List<MySqlParam>();

            #region Account
            MySqlParam Account = new MySqlParam();

            Account.sql =
            @"INSERT INTO [_sys_Account] ([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[Status],[UserId],[Account],[Token],[PrivateKey],[PublicKey])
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
@PublicKey);";
            Account.SqlParameter.Add(new SqlParameter("@sys_createuser", UID));
            Account.SqlParameter.Add(new SqlParameter("@sys_updateuser", UID));
            Account.SqlParameter.Add(new SqlParameter("@Status", status));
            Account.SqlParameter.Add(new SqlParameter("@UserId", UID));
            Account.SqlParameter.Add(new SqlParameter("@Account", model.Account));
            Account.SqlParameter.Add(new SqlParameter("@Token", encText));
            Account.SqlParameter.Add(new SqlParameter("@PrivateKey", keys.Item2));
            Account.SqlParameter.Add(new SqlParameter("@PublicKey", keys.Item1));
            TaskList.Add(Account);
            #endregion

            #region BasicMember
            MySqlParam BasicMember = new MySqlParam();

            // Profile columns other than UserId and Name get empty strings; UpdateMemberDetail
            // fills them in later.
            BasicMember.sql =
            @"INSERT INTO [_sys_BasicMember] ([UserId],[Name],[EngName],[Tel],[Phone],[Email],[ZipCode],[CityId],[AreaId],[Address],[AddressLine],[Birthday],[IdNo],[Gender])
VALUES
(@UserId,
@Name,
'',
'',
'',
'',
'',
'',
'',
'',
'',
'',
'',
'');";
            BasicMember.SqlParameter.Add(new SqlParameter("@UserId", UID));
            BasicMember.SqlParameter.Add(new SqlParameter("@Name", model.Name));
            TaskList.Add(BasicMember);
            #endregion

            #region AccountRole
            MySqlParam AccountRole = new MySqlParam();

            AccountRole.sql =
            @"INSERT INTO [_sys_AccountRole] ([RoleID],[UserID])
VALUES
(@RoleID,
@UserID);";
            AccountRole.SqlParameter.Add(new SqlParameter("@RoleID", Role_Id));
            AccountRole.SqlParameter.Add(new SqlParameter("@UserID", UID));
            TaskList.Add(AccountRole);
            #endregion

            #region Member
            string RID = "RID" + SerialNumber.GetRandomString(10);
            // The caller gives a referral code, and it is turned into the referring member's
            // UserId before being stored in ReferrerUserID.
            string referrerUserID = string.IsNullOrEmpty(model.RecommendCode) == true ? "" : model.RecommendCode;
            if (!string.IsNullOrEmpty(referrerUserID))
            {
                string chksql = @"SELECT UserId FROM Member WHERE RecommendCode = @code";
                List<SqlParameter> chkparams = new List<SqlParameter>();
                chkparams.Add(new SqlParameter("@code", model.RecommendCode));

                // This lookup runs at once, while the inserts above are only queued.
                DataTable referrer = SqlHelper.Query(chksql, chkparams);
                // An unknown code returns 0 before InsertUpdateQuery is called, so no account or
                // other row is created.
                if (referrer.Rows.Count == 0)
                    return 0;
                // If several members share the code, the first row returned wins.
                referrerUserID = referrer.Rows[0]["UserId"].ToString();
            }

            MySqlParam Member = new MySqlParam();

            Member.sql =
            @"INSERT INTO [Member] ([UserId],[CompanyID],[RecommendCode],[ReferrerUserID],[RankID],[ParentUserId])
VALUES
(@UserId,
@CompanyID,
@RecommendCode,
@ReferrerUserID,
@RankID,
@ParentUserId);";
            Member.SqlParameter.Add(new SqlParameter("@UserId", UID));
            // A null or empty company becomes "" so the column never gets null from here.
            Member.SqlParameter.Add(new SqlParameter("@CompanyID", string.IsNullOrEmpty(model.BelongCompany) == true ? "" : model.BelongCompany));
            Member.SqlParameter.Add(new SqlParameter("@RecommendCode", RID));
            Member.SqlParameter.Add(new SqlParameter("@ReferrerUserID", referrerUserID));
            Member.SqlParameter.Add(new SqlParameter("@RankID", "RIDW01gaXv5VYP5mHZ"));
            Member.SqlParameter.Add(new SqlParameter("@ParentUserId", ""));
            TaskList.Add(Member);
            #endregion

            #region Table
            MySqlParam Table = new MySqlParam();

            Table.sql = @"INSERT INTO MemberPointsTable(UserId, Bonus, PV, ReferBonus) VALUES(@UserId, @Bonus, @PV, @ReferBonus)";

            Table.SqlParameter.Add(new SqlParameter("@UserId", UID));
            Table.SqlParameter.Add(new SqlParameter("@Bonus", System.Convert.ToDecimal(0)));
            Table.SqlParameter.Add(new SqlParameter("@PV", System.Convert.ToDecimal(0)));
            Table.SqlParameter.Add(new SqlParameter("@ReferBonus", System.Convert.ToDecimal(0)));

            TaskList.Add(Table);
            #endregion

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Pages through accounts by UserId and/or name. The four mutually exclusive branches each
        /// build their own page query and count clause.
        /// </summary>
        public SqlResultModel GetMemberDetailByNameId(MemberModel.GetMemberDetailByNameId Jobj)
        {
            int intPageIndex;
            int.TryParse(Jobj.PageIndex, out intPageIndex);

            int intPageSize;
            int.TryParse(Jobj.PageSize, out intPageSize);

            // Offset as in GetMember: PageIndex 0 or 1 gives 0, PageIndex 2 with PageSize 20 gives
            // 20.
            int intSelectIndex = intPageIndex == 0 ? 0 : (intPageIndex - 1) * intPageSize;

            StringBuilder cmdCount = new StringBuilder();
            // The base count always runs. Each branch below adds the matching filter so the count
            // follows the page query.
            cmdCount.AppendLine(@"SELECT Count(*) AS Count 
            FROM [_sys_Account] SA
            LEFT JOIN [Member] MM ON SA.UserId=MM.UserId
            LEFT JOIN [_sys_BasicMember] SB ON SB.UserId=MM.UserId
            WHERE Status <> 'D' ");

            StringBuilder cmdPageData = new StringBuilder();
            List<SqlParameter> Params = new List<SqlParameter>();
            // Name only: matches any account whose basic profile name contains the text.
            if (string.IsNullOrEmpty(Jobj.ID) && !string.IsNullOrEmpty(Jobj.Name))
            {
                cmdPageData.AppendLine(@"SELECT SA.UserId, sys_createdate, SA.sys_updatedate, Account, Status 
            FROM [_sys_Account] SA
            LEFT JOIN [Member] MM ON SA.UserId=MM.UserId
            WHERE SA.UserId IN (SELECT UserId FROM _sys_BasicMember WHERE Name LIKE @Name)
            AND Status <> 'D'");

                cmdCount.AppendLine("AND SA.UserId IN (SELECT UserId FROM _sys_BasicMember WHERE Name LIKE @Name) ");
                Params.Add(new SqlParameter("@Name", "%" + Jobj.Name + "%"));
            }
            // UserId only: exact account match.
            if (!string.IsNullOrEmpty(Jobj.ID) && string.IsNullOrEmpty(Jobj.Name))
            {
                cmdPageData.AppendLine(@"SELECT SA.UserId, sys_createdate, SA.sys_updatedate, Account, Status
FROM [_sys_Account] SA
LEFT JOIN [Member] MM ON SA.UserId=MM.UserId
WHERE SA.UserId = @ID
AND Status <> 'D'");

                cmdCount.AppendLine("AND SA.UserId = @ID ");
                Params.Add(new SqlParameter("@ID", Jobj.ID));
            }
            // Both: the account must have that UserId and a name containing the text.
            if (!string.IsNullOrEmpty(Jobj.ID) && !string.IsNullOrEmpty(Jobj.Name))
            {
                cmdPageData.AppendLine(@"SELECT sys_createdate, SA.sys_updatedate, SA.UserId, Account, Status
FROM [_sys_Account] SA
LEFT JOIN [Member] MM ON SA.UserId=MM.UserId
WHERE SA.UserId IN (SELECT UserId FROM [_sys_BasicMember] WHERE Name LIKE @Name AND UserId = @ID)
AND Status <> 'D'");

                cmdCount.AppendLine("AND SA.UserId IN (SELECT UserId FROM [_sys_BasicMember] WHERE Name LIKE @Name AND UserId = @ID) ");
                Params.Add(new SqlParameter("@ID", Jobj.ID));
                Params.Add(new SqlParameter("@Name", "%" + Jobj.Name + "%"));
            }
            // Neither: every account not in status 'D', so no count clause is added.
            if (string.IsNullOrEmpty(Jobj.ID) && string.IsNullOrEmpty(Jobj.Name))
            {
                cmdPageData.AppendLine(@"SELECT sys_createdate, SA.sys_updatedate, SA.UserId, Account, Status
FROM [_sys_Account] SA
LEFT JOIN [Member] MM ON SA.UserId = MM.UserId
WHERE Status <> 'D'");
            }

            // Newest updates come first. Example: offset 20 and size 20 skip 20 rows and return
            // the next 20. Both numbers are integers from TryParse.
            cmdPageData.AppendLine(@"ORDER BY SA.sys_updatedate DESC
            OFFSET " + intSelectIndex + @" ROWS
            FETCH NEXT " + intPageSize + " ROWS ONLY");

            DataTable dtCount = SqlHelper.Query(cmdCount.ToString(), Params);
            DataTable dtResult = SqlHelper.Query(cmdPageData.ToString(), Params);

            return new SqlResultModel
            {
                ResultCount = System.Convert.ToInt32(dtCount.Rows[0]["Count"].ToString()),
                Data = dtResult
            };
        }

        /// <summary>
        /// Reads one basic-profile row, aliasing UserId as ID so it fills the view model's ID;
        /// returns null if none exists.
        /// </summary>
        public MemberViewModel GetMemberData(string ID)
        {
            string sql = @"SELECT UserId ID, Name, EngName, Tel, Phone, Email, ZipCode, CityId, AreaId, Address, AddressLine, Birthday, IdNo, Gender
FROM [_sys_BasicMember]
WHERE UserId = @ID";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", ID));

            return SqlHelper.QueryToList<MemberViewModel>(sql, Params).FirstOrDefault();
        }

        /// <summary>
        /// Returns the member's own RecommendCode and the profile name of the member in their
        /// ReferrerUserID. Name is NULL when there is no referrer.
        /// </summary>
        public DataTable GetMemberRecommendUser(MemberModel.GetMemberData model)
        {
            string sql = @"SELECT RecommendCode, (SELECT Name FROM _sys_BasicMember WHERE UserId = (SELECT ReferrerUserID FROM Member WHERE UserId = @ID)) AS Name FROM Member WHERE UserId = @ID";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", model.ID));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Overwrites every basic-profile field for the UserId in model.ID; fields left null in the
        /// model are sent as they are.
        /// </summary>
        public int UpdateMemberDetail(MemberViewModel model)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            MySqlParam Member = new MySqlParam();
            Member.sql =
            @"UPDATE [_sys_BasicMember]
SET [Name]=@Name, [EngName]=@EngName, [Tel]=@Tel, [Phone]=@Phone, [Email]=@Email, [ZipCode]=@ZipCode, [CityId]=@CityId, [AreaId]=@AreaId, [Address]=@Address, [AddressLine]=@AddressLine, [Birthday]=@Birthday, [IdNo]=@IdNo, [Gender]=@Gender
WHERE [UserId]=@ID";

            Member.SqlParameter.Add(new SqlParameter("@ID", model.ID));
            Member.SqlParameter.Add(new SqlParameter("@Name", model.Name));
            Member.SqlParameter.Add(new SqlParameter("@EngName", model.EngName));
            Member.SqlParameter.Add(new SqlParameter("@Tel", model.Tel));
            Member.SqlParameter.Add(new SqlParameter("@Phone", model.Phone));
            Member.SqlParameter.Add(new SqlParameter("@Email", model.Email));
            Member.SqlParameter.Add(new SqlParameter("@ZipCode", model.ZipCode));
            Member.SqlParameter.Add(new SqlParameter("@CityId", model.CityId));
            Member.SqlParameter.Add(new SqlParameter("@AreaId", model.AreaId));
            Member.SqlParameter.Add(new SqlParameter("@Address", model.Address));
            Member.SqlParameter.Add(new SqlParameter("@AddressLine", model.AddressLine));
            Member.SqlParameter.Add(new SqlParameter("@Birthday", model.Birthday));
            Member.SqlParameter.Add(new SqlParameter("@IdNo", model.IdNo));
            Member.SqlParameter.Add(new SqlParameter("@Gender", model.Gender));
            TaskList.Add(Member);

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Soft delete: setting Status 'D' hides the account from the queries here that filter on
        /// Status &lt;&gt; 'D'. No rows are removed.
        /// </summary>
        public int DeleteMember(string ID, string UserName)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            MySqlParam Member = new MySqlParam();
            Member.sql =
@"UPDATE [_sys_Account]
SET [Status] = 'D'
WHERE UserID = @ID";
            Member.SqlParameter.Add(new SqlParameter("@ID", ID));
            TaskList.Add(Member);

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Replaces the password by making a new key pair and re-encrypting model.Pwd, so Token,
        /// PrivateKey and PublicKey are updated together in one statement.
        /// </summary>
        public int ChangePwd(MemberModel.ChangePwd model)
        {
            RSA RSA = new RSA();
            var keys = RSA.GenerateRSAKeys();
            string encText = RSA.EncryptString(keys.Item1, model.Pwd);

            MySqlParam Member = new MySqlParam();
            Member.SqlParameter = new List<SqlParameter>();

            Member.sql =
            @"UPDATE [_sys_Account]
SET [sys_updatedate]=GetDate(), [sys_updateuser]=@sys_updateuser,
                              [Token]=@Token,
                              [PrivateKey]=@PrivateKey,
                              [PublicKey]=@PublicKey
                          WHERE [UserId] = @ID;";
            Member.SqlParameter.Add(new SqlParameter("@sys_updateuser", model.UserName));
            Member.SqlParameter.Add(new SqlParameter("@ID", model.ID));
            Member.SqlParameter.Add(new SqlParameter("@Token", encText));
            Member.SqlParameter.Add(new SqlParameter("@PrivateKey", keys.Item2));
            Member.SqlParameter.Add(new SqlParameter("@PublicKey", keys.Item1));

            return SqlHelper.InsertUpdateQuery(Member);
        }

        /// <summary>
        /// Sets the account status and, in the same batch, the member's RankID and role link to the
        /// role whose DisplayName is model.Rank.
        /// </summary>
        public int ChangeMemberEnabled(MemberModel.ChangeMemberEnabled model)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            //_sys_Account
            MySqlParam Account = new MySqlParam();
            Account.sql =
@"UPDATE [_sys_Account]
SET [Status]=@Status
WHERE [UserId]=@ID";
            Account.SqlParameter.Add(new SqlParameter("@ID", model.ID));
            Account.SqlParameter.Add(new SqlParameter("@Status", model.Status));
            TaskList.Add(Account);

            //Member
            TaskList.Add(ChangeMemberAuth(model));
            // The order follows the list: account status, then Member rank, then account role.
            TaskList.Add(ChangeMemberAccountRole(model));

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Builds, but does not run, an update setting Member.RankID to the Id of the role with the
        /// given DisplayName. If no role has that name, the subquery gives NULL and NULL is
        /// written.
        /// </summary>
        public MySqlParam ChangeMemberAuth(MemberModel.ChangeMemberEnabled model)
        {
            return new MySqlParam
            {
                sql =
@"UPDATE [Member] SET [RankID] = (SELECT Id FROM _sys_Roles WHERE DisplayName = @Rank) WHERE UserId = @ID",
                SqlParameter ={
                    new SqlParameter("@ID", model.ID),
                    new SqlParameter("@Rank",model.Rank)
                }
            };
        }

        /// <summary>
        /// Builds, but does not run, the matching update of the account's role link, using the same
        /// DisplayName lookup and the same NULL result on no match.
        /// </summary>
        public MySqlParam ChangeMemberAccountRole(MemberModel.ChangeMemberEnabled model)
        {
            return new MySqlParam
            {
                sql =
@"UPDATE [_sys_AccountRole] SET [RoleID] = (SELECT Id FROM _sys_Roles WHERE DisplayName = @Rank) WHERE UserId = @ID",
                SqlParameter ={
                    new SqlParameter("@ID", model.ID),
                    new SqlParameter("@Rank",model.Rank)
                }
            };
        }

        /// <summary>
        /// Sets a member's rank and placement parent. ParentUserId and BuyParentUserId always
        /// receive the same value.
        /// </summary>
        public int ChangeMemberLvnParent(SetMemberLvnParent model)
        {
            // An empty parent means a top-level member; it is written with no existence check,
            // which clears the placement.
            if (string.IsNullOrEmpty(model.ParentUserId))
            {
                List<MySqlParam> TaskList = new List<MySqlParam>();

                #region Member
                MySqlParam Update = new MySqlParam();

                Update.sql =
                    @"UPDATE [Member] SET
RankID = @RankID,
ParentUserId = @ParentUserId,
BuyParentUserId = @ParentUserId
WHERE UserId = @ID";

                Update.SqlParameter.Add(new SqlParameter("@ID", model.ID));
                Update.SqlParameter.Add(new SqlParameter("@RankID", model.RankID));
                Update.SqlParameter.Add(new SqlParameter("@ParentUserId", model.ParentUserId));
                TaskList.Add(Update);
                #endregion

                return SqlHelper.InsertUpdateQuery(TaskList);
            }

            // A non-empty parent must already have a Member row. ChkParentUserId is reused, with
            // the parent's id placed in a GetMemberData model.
            MemberModel.GetMemberData GetModel = new MemberModel.GetMemberData();
            GetModel.ID = model.ParentUserId;
            var DT = ChkParentUserId(GetModel);
            if (DT.Rows.Count > 0)
            {
                List<MySqlParam> TaskList = new List<MySqlParam>();

                #region Member
                MySqlParam Update = new MySqlParam();

                Update.sql =
                    @"UPDATE [Member] SET
RankID = @RankID,
ParentUserId = @ParentUserId,
BuyParentUserId = @ParentUserId
WHERE UserId = @ID";

                Update.SqlParameter.Add(new SqlParameter("@ID", model.ID));
                Update.SqlParameter.Add(new SqlParameter("@RankID", model.RankID));
                Update.SqlParameter.Add(new SqlParameter("@ParentUserId", model.ParentUserId));
                TaskList.Add(Update);
                #endregion

                return SqlHelper.InsertUpdateQuery(TaskList);
            }
            // Returns 0 without writing anything when the named parent does not exist.
            return 0;
        }

        /// <summary>
        /// Returns the account status and the display name of the role whose Id equals the member's
        /// RankID, in the shape ChangeMemberEnabled takes; returns null if no account has this
        /// UserId.
        /// </summary>
        public MemberModel.ChangeMemberEnabled GetStatus(string ID)
        {
            string sql = @"SELECT Status, (SELECT DisplayName FROM _sys_Roles WHERE Id = (SELECT RankID FROM Member WHERE UserId = @ID)) Rank
FROM [_sys_Account]
WHERE UserId = @ID ";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", ID));

            return SqlHelper.QueryToList<MemberModel.ChangeMemberEnabled>(sql, Params).FirstOrDefault();
        }

        /// <summary>
        /// Returns the selectable rank names together with the caller's own current rank name.
        /// </summary>
        public AuthModel GetAuth(MemberModel.GetMemberData Jlist)
        {
            // Active roles, minus three fixed display names that are kept out of the list.
            string sql = @"SELECT DisplayName FROM _sys_Roles WHERE Status = '1' AND DisplayName NOT IN ('開發管理員', '管理員', '一般會員') ";

            AuthModel data = new AuthModel
            {
                datatable = SqlHelper.Query(sql, new List<SqlParameter>())
            };

            string selfSql = @"SELECT DisplayName FROM _sys_Roles WHERE Id = (SELECT RankID FROM Member WHERE UserId = @Id) ";
            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@Id", Jlist.ID));
            DataTable DT = SqlHelper.Query(selfSql, Params);
            // Rows[0] throws when the member has no Member row or their RankID matches no role, so
            // callers must pass a member with a valid rank.
            data.self = DT.Rows[0]["DisplayName"].ToString();

            return data;
        }

        /// <summary>
        /// Returns the profile name of the member's placement parent, or null when there is no
        /// parent or no profile.
        /// </summary>
        public MemberModel.GetPromoter GetPromoter(string ID)
        {
            string sql = @"SELECT Name FROM [_sys_BasicMember] WHERE UserId = (SELECT ParentUserId
FROM [Member]
WHERE UserId = @ID)";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", ID));

            return SqlHelper.QueryToList<MemberModel.GetPromoter>(sql, Params).FirstOrDefault();
        }

        /// <summary>
        /// Used as an existence check: any row means a Member with that UserId exists.
        /// </summary>
        public DataTable ChkParentUserId(MemberModel.GetMemberData model)
        {
            string sql = @"SELECT * FROM Member WHERE UserId = @ID";

            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", model.ID));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Promotes a member up the LV1 to LV4 ladder based on their direct children (rows whose
        /// ParentUserId is this member). Rank is reassigned after each promotion so the next check
        /// runs in the same call.
        /// </summary>
        public void LvUpVerify(string ID, string Rank)
        {
            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@ID", ID));

            // LV1 needs at least 50 direct children of any rank. Example: a member at LV1 with 50
            // children, 10 of them at LV2 or higher, goes to LV2 and then to LV3 in one call.
            if (Rank == "LV1")
            {
                StringBuilder cmd = new StringBuilder();
                cmd.AppendLine(@"SELECT * FROM Member WHERE ParentUserId = @ID");
                if (SqlHelper.Query(cmd.ToString(), Params).Rows.Count >= 50)
                {
                    Rank = "LV2";
                    LvUp(ID, Rank);
                }
            }
            // LV2 needs at least 10 direct children ranked LV2, LV3 or LV4.
            if (Rank == "LV2")
            {
                StringBuilder cmd = new StringBuilder();
                cmd.AppendLine(@"SELECT * FROM Member WHERE ParentUserId = @ID AND (RankID = 'LV2' OR RankID = 'LV3' OR RankID = 'LV4')");
                if (SqlHelper.Query(cmd.ToString(), Params).Rows.Count >= 10)
                {
                    Rank = "LV3";
                    LvUp(ID, Rank);
                }
            }
            // LV3 needs at least 10 direct children ranked LV3 or LV4; LV4 is the top and has no
            // check.
            if (Rank == "LV3")
            {
                StringBuilder cmd = new StringBuilder();
                cmd.AppendLine(@"SELECT * FROM Member WHERE ParentUserId = @ID AND (RankID = 'LV3' OR RankID = 'LV4')");
                if (SqlHelper.Query(cmd.ToString(), Params).Rows.Count >= 10)
                {
                    Rank = "LV4";
                    LvUp(ID, Rank);
                }
            }
        }

        /// <summary>
        /// Writes the new rank at once, outside any task batch, through the helper's Query method.
        /// </summary>
        public void LvUp(string ID, string newRank)
        {
            StringBuilder cmd = new StringBuilder();
            List<SqlParameter> Params = new List<SqlParameter>();
            cmd.AppendLine(@"UPDATE Member SET RankID = @newRank WHERE UserId = @ID");
            Params.Add(new SqlParameter("@newRank", newRank));
            Params.Add(new SqlParameter("@ID", ID));
            SqlHelper.Query(cmd.ToString(), Params);
        }

        /// <summary>
        /// Returns Member_TestData rows for one member, narrowed by optional year, quarter or
        /// month/day, category and a list of types.
        /// </summary>
        public DataTable GetPersonalSurvey(GetMemberSurvey model)
        {
            List<SqlParameter> Params = new List<SqlParameter>();
            string sql = @"SELECT Type, Value, sys_createdate FROM Member_TestData 
                           WHERE UserId = @ID ";

            Params.Add(new SqlParameter("@ID", model.ID));

            if (!string.IsNullOrEmpty(model.SurveyYear))
            {
                // Style 112 formats the date as yyyymmdd. In T-SQL, SUBSTRING from position 0 with
                // length 5 yields the first four characters, which is the year.
                sql += @"AND SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),0,5) = @SurveyYear ";
                Params.Add(new SqlParameter("@SurveyYear", model.SurveyYear));
            }

            // A quarter filter takes precedence: month and day are applied only when no quarter is
            // given. Quarter values other than "01" to "04" add no filter.
            if (!string.IsNullOrEmpty(model.SurveyQuarter))
            {
                if (model.SurveyQuarter == "01")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '01' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '02' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '03') ";
                }
                if (model.SurveyQuarter == "02")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '04' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '05' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '06') ";
                }
                if (model.SurveyQuarter == "03")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '07' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '08' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '09') ";
                }
                if (model.SurveyQuarter == "04")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '10' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '11' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '12') ";
                }
            }

            else if (!string.IsNullOrEmpty(model.SurveyMonth))
            {
                sql += @"AND SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = @SurveyMonth ";
                Params.Add(new SqlParameter("@SurveyMonth", model.SurveyMonth));

                if (!string.IsNullOrEmpty(model.SurveyDay))
                {
                    // Characters 7 and 8 of yyyymmdd are the day. The day is used only together
                    // with a month.
                    sql += @"AND SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),7,2) = @SurveyDay ";
                    Params.Add(new SqlParameter("@SurveyDay", model.SurveyDay));
                }
            }

            if (!string.IsNullOrEmpty(model.SurveyType))
            {
                // The survey type filters on Category, not on the Type column.
                sql += @"AND Category = @SurveyType ";
                Params.Add(new SqlParameter("@SurveyType", model.SurveyType));
            }

            // A null or empty TypeList adds no filter. Each entry gets its own parameter.
            if (model.TypeList != null && model.TypeList.Length > 0)
            {
                // The always-false 1<>1 seeds the group so every type can be added with the same "
                // OR". Two types give AND (1<>1 OR Type = @Type0 OR Type = @Type1).
                sql += "AND (1<>1";
                for (int i = 0; i < model.TypeList.Length; i++)
                {
                    string type = model.TypeList[i];
                    sql += " OR Type = @Type" + i;
                    Params.Add(new SqlParameter("@Type" + i, type));
                }
                sql += ") ";
            }

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Returns the distinct creation times of one member's records in a category. Rows saved
        /// together by CreateMeridianData share one time and so show up as one entry.
        /// </summary>
        public DataTable GetPersonalSurveyTimeGroup(GetMemberSurvey model)
        {
            string sql = @"SELECT DISTINCT sys_createdate FROM Member_TestData WHERE UserId = @UID AND Category = @Category ";
            List<SqlParameter> Params = new List<SqlParameter>();
            Params.Add(new SqlParameter("@UID", model.ID));
            // The category is always filtered on, unlike GetPersonalSurvey where it is optional.
            Params.Add(new SqlParameter("@Category", model.SurveyType));

            if (!string.IsNullOrEmpty(model.SurveyYear))
            {
                sql += @"AND SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),0,5) = @SurveyYear ";
                Params.Add(new SqlParameter("@SurveyYear", model.SurveyYear));
            }

            // The same date rules as GetPersonalSurvey: quarter over month, and day only together
            // with month.
            if (!string.IsNullOrEmpty(model.SurveyQuarter))
            {
                if (model.SurveyQuarter == "01")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '01' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '02' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '03') ";
                }
                if (model.SurveyQuarter == "02")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '04' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '05' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '06') ";
                }
                if (model.SurveyQuarter == "03")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '07' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '08' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '09') ";
                }
                if (model.SurveyQuarter == "04")
                {
                    sql += @"AND (SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '10' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '11' 
                            OR SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = '12') ";
                }
            }

            else if (!string.IsNullOrEmpty(model.SurveyMonth))
            {
                sql += @"AND SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),5,2) = @SurveyMonth ";
                Params.Add(new SqlParameter("@SurveyMonth", model.SurveyMonth));

                if (!string.IsNullOrEmpty(model.SurveyDay))
                {
                    sql += @"AND SUBSTRING(CONVERT(nvarchar, sys_createdate, 112),7,2) = @SurveyDay ";
                    Params.Add(new SqlParameter("@SurveyDay", (model.SurveyDay)));
                }
            }

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Lists the Type values mapped to one category in Category_TypeMapping.
        /// </summary>
        public DataTable GetCategoryTypes(GetCategoryTypes model)
        {
            List<SqlParameter> Params = new List<SqlParameter>();
            string sql = @"SELECT Type FROM Category_TypeMapping WHERE Category = @Category";
            Params.Add(new SqlParameter("@Category", model.Category));

            return SqlHelper.Query(sql, Params);
        }

        /// <summary>
        /// Stores one test record per key/value pair in DataList, all under one member, one
        /// category and one shared timestamp.
        /// </summary>
        public int CreateMeridianData(MeridianData model)
        {
            // The "u" format gives yyyy-MM-dd HH:mm:ssZ from local time without converting it; the
            // trims remove the trailing Z, so the database gets a plain date-time string.
            string time = System.DateTime.Now.ToString("u").Trim('z').Trim('Z');

            List<MySqlParam> TaskList = new List<MySqlParam>();

            // Key becomes Type and Value becomes Value for each entry; an empty DataList queues no
            // tasks.
            foreach (var item in model.DataList)
            {
                MySqlParam Params = new MySqlParam();
                Params.sql = @"INSERT INTO Member_TestData(UserId, Category, Type, sys_createdate, Value, Status) VALUES(@UserId, @Category, @Type, @time, @Value, @Status)";

                Params.SqlParameter.Add(new SqlParameter("@UserId", model.UserId));
                Params.SqlParameter.Add(new SqlParameter("@Category", model.Category));
                Params.SqlParameter.Add(new SqlParameter("@Type", item.Key));
                Params.SqlParameter.Add(new SqlParameter("@time", time));
                Params.SqlParameter.Add(new SqlParameter("@Value", item.Value));
                Params.SqlParameter.Add(new SqlParameter("@Status", "1"));

                TaskList.Add(Params);
            }

            return SqlHelper.InsertUpdateQuery(TaskList);
        }

        /// <summary>
        /// Adds points for a purchase: the buyer gets 10% of Price as both Bonus and PV, then up to
        /// six placement ancestors get 10%, 9%, 8%, 7%, 6% and 5%.
        /// </summary>
        public int CalcPointsTable(CalcPointsTable model)
        {
            List<MySqlParam> TaskList = new List<MySqlParam>();

            MySqlParam MemberPointsTable = new MySqlParam();
            // += only changes an existing MemberPointsTable row; a member without one is skipped
            // with no error.
            MemberPointsTable.sql = @"UPDATE MemberPointsTable SET Bonus += @Bonus, PV += @PV WHERE UserId = @ID ";
            MemberPointsTable.SqlParameter.Add(new SqlParameter("@ID", model.ID));
            MemberPointsTable.SqlParameter.Add(new SqlParameter("@Bonus", (model.Price) * System.Convert.ToDecimal((0.1))));
            MemberPointsTable.SqlParameter.Add(new SqlParameter("@PV", (model.Price) * System.Convert.ToDecimal((0.1))));
            TaskList.Add(MemberPointsTable);

            string curID = model.ID;
            // i is both the level counter and the percentage, running 10 down to 5. Example: Price
            // 1000 gives the buyer 100, the parent 100, the grandparent 90, and so on down to 50
            // at the sixth level.
            for (int i = 10; i > 4; i--)
            {
                string findParentIDsql = @"SELECT ParentUserId FROM Member WHERE UserId = @CurID ";
                List<SqlParameter> findParentID = new List<SqlParameter>();
                findParentID.Add(new SqlParameter("@CurID", curID));
                // The parent lookups run immediately, while the point updates are only queued
                // until the end.
                DataTable DT = SqlHelper.Query(findParentIDsql, findParentID);
                // Rows[0] throws if the current id has no Member row. An empty or NULL
                // ParentUserId (DBNull formats as "") ends the climb early.
                if (string.IsNullOrEmpty(DT.Rows[0]["ParentUserId"].ToString()))
                {
                    break;
                }
                else
                {
                    curID = DT.Rows[0]["ParentUserId"].ToString();
                }

                MySqlParam MemberPointsTable2 = new MySqlParam();
                MemberPointsTable2.sql = @"UPDATE MemberPointsTable SET Bonus += @Bonus, PV += @PV WHERE UserId = @ID ";
                MemberPointsTable2.SqlParameter.Add(new SqlParameter("@ID", curID));
                // Price times i over 100, so i = 7 on Price 1000 adds 70.
                MemberPointsTable2.SqlParameter.Add(new SqlParameter("@Bonus", (model.Price) * i / 100));
                MemberPointsTable2.SqlParameter.Add(new SqlParameter("@PV", (model.Price) * i / 100));
                TaskList.Add(MemberPointsTable2);
            }

            return SqlHelper.InsertUpdateQuery(TaskList);
        }
    }
}
