/*
 * Serves account lookups, role-based menu pages, page permission checks and maintenance of the
 * CodeDef code table, all through SqlCommonHelper with parameterized SQL. Optional filters are
 * appended to a StringBuilder query only when their argument is non-blank, and each one adds its
 * matching SqlParameter, so query text and parameter list stay in step. GetCodeDef with a
 * GetCodeDef argument builds a count query and a paged data query from the same filters and one
 * shared parameter list. SetCreateCodeDef maps incoming CreateCodeDef data to CodeDef with the
 * AutoMapper configuration, fills audit fields, then hands off to Insert_CodeDef or Update_CodeDef
 * depending on sys_id.
 */
using AutoMapper;
using Sylavel.Domin.Models;
using static Sylavel.Domin.Models.CodeDefModel;
using static Sylavel.Domin.Models.CommonModel;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace Sylavel.Domin.Controller
{
    public class CommonController : ICommonController
    {
        private SqlCommonHelper SqlHelper = new SqlCommonHelper();
        private SerialNumber sNum = new SerialNumber();
        /// <summary>
        /// Shared mapping setup; SetCreateCodeDef builds a mapper from it on each call to turn
        /// CreateCodeDef into CodeDef.
        /// </summary>
        private MapperConfiguration configuration = new MapperConfiguration(cfg => {
            cfg.CreateMap<CreateCodeDef, CodeDef>();
            cfg.CreateMap<CodeDef, CreateCodeDef>();
        });
        public UserInfo GetUserInfo(string Account, string status = "1")
        {
            var statusValues = status.Split(',');
            var statusNames = statusValues.Select((value, index) => "@Status" + index).ToArray();
            var nSql = string.Format (@"SELECT AA.sys_createdate as sys_createdate,
                                                AA.sys_updatedate as sys_updatedate,
                                                AA.[Status] as [Status],
                                                AA.UserId as UserId,
                                                AA.Account as Account,
                                                SR.Id AS RoleID,
                                                SR.Name AS [Permissions],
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
                                                BM.Gender AS Gender
                                         FROM _sys_Account AA
                                         LEFT JOIN _sys_AccountRole AR on AR.UserID = AA.UserId
                                         LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                                         LEFT JOIN _sys_BasicMember BM on BM.UserId = AA.UserId
                                         WHERE AA.Account = @Account
                                         AND AA.[Status] IN ({0})", string.Join(",", statusNames));
            var sqlParam = new List<SqlParameter>();
            sqlParam.Add(new SqlParameter("@Account", Account));
            // Names and values share the same index, so statusNames[index] always pairs with
            // statusValues[index].
            for (int index = 0; index < statusValues.Length; index++)
            {
                sqlParam.Add(new SqlParameter(statusNames[index], statusValues[index]));
            }
            return SqlHelper.QueryToList<UserInfo>(nSql, sqlParam).FirstOrDefault();
        }

        /// <summary>
        /// A blank RoleID leaves out the role filter and returns every active page. Because of the
        /// LEFT JOIN to _sys_RolePages, a page linked to several roles then appears once per link.
        /// </summary>
        public List<_sys_Pages> GetMenu(string RoleID)
        {
            var nSql = new StringBuilder();
            var sqlParam = new List<SqlParameter>();
            nSql.AppendLine(@"SELECT *
                             FROM _sys_Pages PP
                             LEFT JOIN _sys_RolePages RP ON RP.PageID = PP.Id
                             WHERE PP.Status = '1'");
            if (!String.IsNullOrWhiteSpace(RoleID))
            {
                nSql.AppendLine("AND RP.RoleID = @RoleID ");
                sqlParam.Add(new SqlParameter("@RoleID", RoleID));
            }

            // ORDER BY is appended after the optional filter so it stays at the end of the
            // statement whether or not the role condition was added.
            nSql.AppendLine("ORDER BY Kind,Sort");

            return SqlHelper.QueryToList<_sys_Pages>(nSql.ToString(), sqlParam);
        }

        /// <summary>
        /// Uses the same query as GetMenu, narrowed by Url when given. A null result means no
        /// active page matches that role and URL. With both arguments blank, both filters drop and
        /// the first active page by Kind, Sort is returned.
        /// </summary>
        public _sys_Pages CheckPagePermission(string Url, string RoleID)
        {
            var nSql = new StringBuilder();
            var sqlParam = new List<SqlParameter>();
            nSql.AppendLine(@"SELECT *
                             FROM _sys_Pages PP
                             LEFT JOIN _sys_RolePages RP ON RP.PageID = PP.Id
                             WHERE PP.Status = '1'");
            if (!String.IsNullOrWhiteSpace(RoleID))
            {
                nSql.AppendLine("AND RP.RoleID = @RoleID ");
                sqlParam.Add(new SqlParameter("@RoleID", RoleID));
            }
            if (!String.IsNullOrWhiteSpace(Url))
            {
                nSql.AppendLine("AND PP.Url = @Url ");
                sqlParam.Add(new SqlParameter("@Url", Url));
            }
            nSql.AppendLine("ORDER BY Kind,Sort");

            return SqlHelper.QueryToList<_sys_Pages>(nSql.ToString(), sqlParam).FirstOrDefault();
        }


        /// <summary>
        /// Returns one page of active CodeDef rows plus the total count of rows matching the same
        /// filters, so the caller can show paging controls.
        /// </summary>
        public SqlResultModel GetCodeDef(GetCodeDef Jobj)
        {
            int PageIndex;
            // A missing or non-numeric PageIndex or PageSize parses to 0.
            int.TryParse(Jobj.PageIndex, out PageIndex);
            int PageSize;
            int.TryParse(Jobj.PageSize, out PageSize);
            
            // Turns the 1-based page number into a row offset: PageIndex 3 with PageSize 20 gives
            // (3-1)*20 = 40, skipping 40 rows. PageIndex 0 is treated like page 1 and gives offset
            // 0.
            int page = (PageIndex == 0) ? 0 : (PageIndex - 1) * PageSize;



            var nSqlCount = new StringBuilder();
            var nSqlData = new StringBuilder();
            // Both queries receive the same parameters. Every filter below must therefore append
            // an identical condition to both builders and add its parameter once.
            var sqlParam = new List<SqlParameter>();

            nSqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM CodeDef
                              WHERE sys_Status = '1' ");
            // ParentText looks up the CodeText of the active row whose sys_id equals this row's
            // ParentID. It is NULL when the parent is missing or inactive, for example ParentID 0.
            nSqlData.AppendLine(@"SELECT *
                                  ,(SELECT CodeText FROM CodeDef WHERE sys_id = C.ParentID AND sys_Status = '1') AS ParentText
                              FROM CodeDef C
                              WHERE sys_Status = '1' ");
            if (!string.IsNullOrWhiteSpace(Jobj.CodeType))
            {
                nSqlCount.AppendLine("AND CodeType = @CodeType ");
                nSqlData.AppendLine("AND CodeType = @CodeType ");
                sqlParam.Add(new SqlParameter("@CodeType", Jobj.CodeType));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.CodeID))
            {
                nSqlCount.AppendLine("AND CodeID like @CodeID ");
                nSqlData.AppendLine("AND CodeID like @CodeID ");
                // The value is wrapped as %value% for a contains match. Any % or _ typed by the
                // user is not escaped, so it acts as a LIKE wildcard.
                sqlParam.Add(new SqlParameter("@CodeID", "%" + Jobj.CodeID + "%"));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.CodeText))
            {
                nSqlCount.AppendLine("AND CodeText like @CodeText ");
                nSqlData.AppendLine("AND CodeText like @CodeText ");
                sqlParam.Add(new SqlParameter("@CodeText", "%" + Jobj.CodeText + "%"));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.ParentID))
            {
                nSqlCount.AppendLine("AND ParentID = @ParentID ");
                nSqlData.AppendLine("AND ParentID = @ParentID ");
                sqlParam.Add(new SqlParameter("@ParentID", Jobj.ParentID));
            }
            if (!String.IsNullOrWhiteSpace(Jobj.QuickSearch))
            {
                // One @QuickSearch parameter is referenced twice, matching either CodeID or
                // CodeText.
                nSqlCount.AppendLine("AND (CodeID like @QuickSearch OR CodeText like @QuickSearch)  ");
                nSqlData.AppendLine("AND (CodeID like @QuickSearch OR CodeText like @QuickSearch)  ");
                sqlParam.Add(new SqlParameter("@QuickSearch", "%" + Jobj.QuickSearch + "%"));
            }
            // OFFSET/FETCH requires an ORDER BY, which is why sys_id ordering is appended here and
            // only to the data query. The offset and size are concatenated as parsed integers, so
            // no request text reaches the SQL string this way.
            nSqlData.AppendLine(@"ORDER BY sys_id
                              OFFSET " + page.ToString() + " ROWS" + @"
                              FETCH NEXT " + PageSize.ToString() + " ROWS ONLY");


            DataTable Count = new DataTable();
            DataTable Data = new DataTable();

            Count = SqlHelper.Query(nSqlCount.ToString(), sqlParam);
            Data = SqlHelper.Query(nSqlData.ToString(), sqlParam);


            // COUNT(*) always returns exactly one row, so reading Rows[0] is safe even when no
            // codes match.
            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(Count.Rows[0]["Count"].ToString()),
                Data = Data
            };
        }

        /// <summary>
        /// Lookup by primary key for active rows only, returned as a raw DataTable. The table is
        /// empty when the id is unknown or the row's sys_Status is not '1'.
        /// </summary>
        public DataTable GetCodeDef(string sysid)
        {
            const string nSql = @"SELECT *
                           FROM CodeDef
                           WHERE sys_Status = '1'
                           AND sys_id = @sys_id";

            var sqlParam = new List<SqlParameter>();
            sqlParam.Add(new SqlParameter("@sys_id", sysid));


            return SqlHelper.Query(nSql, sqlParam);
        }


        /// <summary>
        /// Finds an active code by its CodeID within a CodeType. Inactive rows are skipped, and if
        /// several match only the first is kept.
        /// </summary>
        public CodeDef GetCodeDef(string CodeID, string CodeType)
        {
            const string nSql = @"SELECT *
                           FROM CodeDef
                           WHERE sys_Status = '1'
                           AND CodeID = @CodeID
                           AND CodeType=@CodeType";

            var sqlParam = new List<SqlParameter>();
            sqlParam.Add(new SqlParameter("@CodeID", CodeID));
            sqlParam.Add(new SqlParameter("@CodeType", CodeType));

            return SqlHelper.QueryToList<CodeDef>(nSql, sqlParam).FirstOrDefault();
        }

        /// <summary>
        /// Both create and update dates come from the database server's GetDate(), not from the
        /// passed object. The result is whatever InsertUpdateQuery returns for the statement.
        /// </summary>
        public int Insert_CodeDef(CodeDef fam)
        {
            MySqlParam sqlm = new MySqlParam();
            sqlm.SqlParameter = new List<SqlParameter>();
            sqlm.sql = @"INSERT INTO [CodeDef]([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[sys_Status],[ParentID],[CodeType],[CodeID],[CodeText],[Remark])
VALUES
(GetDate() ,
@sys_createuser,
GetDate() ,
@sys_updateuser,
@sys_Status,
@ParentID,
@CodeType,
@CodeID,
@CodeText,
@Remark);";
            sqlm.SqlParameter.Add(new SqlParameter("@sys_createuser", fam.sys_createuser));
            sqlm.SqlParameter.Add(new SqlParameter("@sys_updateuser", fam.sys_updateuser));
            sqlm.SqlParameter.Add(new SqlParameter("@sys_Status", fam.sys_Status));
            sqlm.SqlParameter.Add(new SqlParameter("@ParentID", fam.ParentID));
            sqlm.SqlParameter.Add(new SqlParameter("@CodeType", fam.CodeType));
            sqlm.SqlParameter.Add(new SqlParameter("@CodeID", fam.CodeID));
            sqlm.SqlParameter.Add(new SqlParameter("@CodeText", fam.CodeText));
            sqlm.SqlParameter.Add(new SqlParameter("@Remark", fam.Remark));

            return SqlHelper.InsertUpdateQuery(sqlm);
        }


        /// <summary>
        /// Rewrites every editable column of the row with the given sys_id and refreshes
        /// sys_updatedate. The creation date and creator columns are left as they were. An unknown
        /// sys_id matches no row.
        /// </summary>
        public int Update_CodeDef(CodeDef fam)
        {
            MySqlParam sqlm = new MySqlParam();
            sqlm.SqlParameter = new List<SqlParameter>();
            sqlm.sql = @"UPDATE [CodeDef]
                          Set [sys_updatedate] = GetDate() ,
                          [sys_updateuser] = @sys_updateuser,
                          [sys_Status] = @sys_Status,
                          [ParentID] = @ParentID,
                          [CodeType] = @CodeType,
                          [CodeID] = @CodeID,
                          [CodeText] = @CodeText,
                          [Remark] = @Remark
                          WHERE sys_id=@sys_id";
            sqlm.SqlParameter.Add(new SqlParameter("@sys_id", fam.sys_id));
            sqlm.SqlParameter.Add(new SqlParameter("@sys_createuser", fam.sys_createuser));
            sqlm.SqlParameter.Add(new SqlParameter("@sys_updateuser", fam.sys_updateuser));
            sqlm.SqlParameter.Add(new SqlParameter("@sys_Status", fam.sys_Status));
            sqlm.SqlParameter.Add(new SqlParameter("@ParentID", fam.ParentID));
            sqlm.SqlParameter.Add(new SqlParameter("@CodeType", fam.CodeType));
            sqlm.SqlParameter.Add(new SqlParameter("@CodeID", fam.CodeID));
            sqlm.SqlParameter.Add(new SqlParameter("@CodeText", fam.CodeText));
            sqlm.SqlParameter.Add(new SqlParameter("@Remark", fam.Remark));
            return SqlHelper.InsertUpdateQuery(sqlm);
        }


        /// <summary>
        /// Before saving, it stamps the user name as both creator and updater and forces sys_Status
        /// to 1. A blank ParentID becomes 0, which marks a top-level code. A non-numeric ParentID
        /// or sys_id makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        public int SetCreateCodeDef(CreateCodeDef Jlist)
        {
            var item = configuration.CreateMapper().Map<CodeDef>(Jlist);
            item.sys_createuser = Jlist.UserName;
            item.sys_updateuser = Jlist.UserName;
            item.sys_Status = 1;
            item.ParentID = (!string.IsNullOrWhiteSpace(Jlist.ParentID)) ? Convert.ToInt32(Jlist.ParentID) : 0;
            item.sys_id = (string.IsNullOrEmpty(Jlist.sys_id)) ? 0 : Convert.ToInt32(Jlist.sys_id);


            // A blank or "0" sys_id means a new code and goes to Insert_CodeDef. Any other value,
            // such as "12", becomes item.sys_id = 12 and updates that row.
            if (string.IsNullOrWhiteSpace(Jlist.sys_id) || Jlist.sys_id == "0")
            {
                return Insert_CodeDef(item);
            }
            else
            {
                return Update_CodeDef(item);
            }
        }
    }
}
