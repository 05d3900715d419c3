/*
 * Serves the back-office settings screens by running raw SQL against the page, role, role-page,
 * account-role, account and member-profile tables. Most reads build a parameterised statement and
 * run it through the shared SqlHelper. Each paged search builds a COUNT query and an OFFSET/FETCH
 * query from the same filter clauses and parameter list, so the total and the page use the same
 * conditions. Every write packs SQL text and parameters into MySqlParam objects, passes one object
 * or a list of them to InsertUpdateQuery, and returns the row count it reports. The Set* methods
 * turn request models into table rows and choose insert or update from a Mode value, and deleting
 * an account only sets its Status to 'D', which the account searches then filter out.
 */
using AutoMapper;
using Sylavel.Domin.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Sylavel.Domin.Controller
{
    /// <summary>
    /// 後台設定控制器
    /// </summary>
    public class HostSettingController : IHostSettingController
    {
        #region 依賴注入
        /// <summary>
        /// One helper instance per controller, used for every query and every write in the class;
        /// reads call Query or QueryToList, and writes call InsertUpdateQuery with one MySqlParam
        /// or an ordered list of them.
        /// </summary>
        private SqlCommonHelper SqlHelper = new SqlCommonHelper();
        private SerialNumber sNum = new SerialNumber();
        /// <summary>
        /// The controller creates this directly rather than receiving it; SetUpdateMember is its
        /// only user here, where it looks up the city and area behind a member's address.
        /// </summary>
        private ICityAreaController _cityareacontroller = new Sylavel.Domin.Controller.CityAreaController();

        /// <summary>
        /// 配置Bean對應關係，用來使用AutoMapper以Bean為單位複製資料
        /// </summary>
        MapperConfiguration configuration = new MapperConfiguration(cfg =>
        {
            // Maps request models to table rows in both directions for pages and roles;
            // SetCreatePage and SetCreateRole use the request-to-table direction, and properties
            // with matching names are copied across.
            cfg.CreateMap<HostSettingModel.CreatePage, _sys_Pages>();
            cfg.CreateMap<_sys_Pages, HostSettingModel.CreatePage>();
            cfg.CreateMap<HostSettingModel.CreateRole, _sys_Roles>();
            cfg.CreateMap<_sys_Roles, HostSettingModel.CreateRole>();
        });
        #endregion

        #region [_sys_Pages]功能管理
        /// <summary>查詢功能管理</summary>
        public SqlResultModel GetPages(HostSettingModel.GetPages Jobj)
        {
            //分頁處理
            int.TryParse(Jobj.PageIndex, out int pageIndex);
            int.TryParse(Jobj.PageSize, out int pageSize);
            // Converts a 1-based page number into a row offset: pageIndex 3 with pageSize 10 skips
            // (3-1)*10 = 20 rows. A pageIndex of 0, or text that TryParse rejects (which leaves
            // 0), starts at row 0, and an unparsable pageSize becomes 0.
            int index = pageIndex == 0 ? 0 : (pageIndex - 1) * pageSize;

            StringBuilder sqlCount = new StringBuilder();
            StringBuilder sqlMain = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Only active pages (Status '1') are counted and listed; SetCreatePage writes '1' on
            // every save, so saved pages appear here.
            sqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM _sys_Pages
                              WHERE Status = '1' ");
            sqlMain.AppendLine(@"SELECT *
                              FROM _sys_Pages C
                              WHERE Status = '1' ");
            #region 條件查詢

            // Each filter is appended to both builders and added once to the shared parameter
            // list, so the count and the page always carry the same conditions.
            if (!string.IsNullOrWhiteSpace(Jobj.Id))
            {
                sqlCount.AppendLine(@"AND Id = @Id ");
                sqlMain.AppendLine(@"AND Id = @Id ");
                parameters.Add(new SqlParameter("@Id", Jobj.Id));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                sqlCount.AppendLine(@"AND Name like @Name ");
                sqlMain.AppendLine(@"AND Name like @Name ");
                // Wrapping the value in % turns LIKE into a contains match, so "set" matches any
                // name containing "set".
                parameters.Add(new SqlParameter("@Name", $"%{Jobj.Name}%"));
            }
            // The ParentID filter is applied when the value has visible characters or is exactly
            // the empty string; null or whitespace-only skips it. An empty string matches
            // top-level pages, because SetCreatePage stores "" when no parent is given.
            if (!string.IsNullOrWhiteSpace(Jobj.ParentID)||Jobj.ParentID=="")
            {
                sqlCount.AppendLine(@"AND ParentID = @ParentID ");
                sqlMain.AppendLine(@"AND ParentID = @ParentID ");
                parameters.Add(new SqlParameter("@ParentID", Jobj.ParentID));
            }

            #endregion
            

            // Offset and size are built from int values and concatenated, not passed as
            // parameters. Ordering by Kind then Sort gives the paging a defined row order.
            sqlMain.AppendLine(@"ORDER BY Kind,Sort
                              OFFSET " + index.ToString() + @" ROWS
                              FETCH NEXT " + pageSize.ToString() + @" ROWS ONLY");

            // Both statements run with the same parameter list; the count query has no ORDER BY or
            // OFFSET and returns a single Count row.
            var countDataSet = SqlHelper.Query(sqlCount.ToString(), parameters);
            var dataSet = SqlHelper.Query(sqlMain.ToString(), parameters);

            // ResultCount comes from the Count column of the first row of the count query, while
            // Data holds only the requested page of rows.
            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(countDataSet.Rows[0]["Count"].ToString()),
                Data = dataSet
            };
        }

        /// <summary>主選單</summary>
        public List<HostSettingViewModel.GetPage> GetParentPage(string parentId = "")
        {
            // With the default empty parentId this returns the active top-level pages, matching
            // the "" that SetCreatePage stores for a missing parent. No ORDER BY is given, so the
            // order of the rows is not fixed.
            string sql = $@"SELECT *
                           FROM _sys_Pages
                           WHERE Status = '1'
                           AND ParentId = @ParentId";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@ParentId", parentId));
            var result = SqlHelper.QueryToList<HostSettingViewModel.GetPage>(sql, p);


            return result;
        }

        /// <summary>依ID取得功能管理</summary>
        public List<_sys_Pages> GetPageData_ID(string Id)
        {
            var _DataContext = new SQLEntity<_sys_Pages>();
            // Returns every row whose Id matches as a list, which is empty when the Id is not
            // found.
            var data = _DataContext.Entities<_sys_Pages>("").Where(x => x.Id == Id).ToList();

            return data;
        }

        /// <summary>依PAGE取得角色</summary>
        public DataTable GetRoleByPage(string PageID)
        {
            // Joins each role link for the page to its role row, so every result row carries the
            // columns of both tables; a page with no links returns an empty table.
            string sql = $@"SELECT *
                           FROM _sys_RolePages RP
                           INNER JOIN _sys_Roles RR ON RR.Id = RP.RoleID
                           WHERE RP.PageID = @PageID";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@PageID", PageID));
            var result = SqlHelper.Query(sql, p);

            return result;
        }

        /// <summary>依PAGE及依角色ID取得資料</summary>
        public List<_sys_RolePages> GetPageRole(string PageID, string RoleID)
        {
            // Returns the link rows for one page and role pair; SetCreatePageRole uses this as its
            // duplicate check before inserting.
            string sql = $@"SELECT *
                           FROM _sys_RolePages
                           WHERE PageId = @PageId
                           AND RoleId = @RoleId";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@PageId", PageID));
            p.Add(new SqlParameter("@RoleId", RoleID));
            var result = SqlHelper.QueryToList<_sys_RolePages>(sql, p);

            return result;
        }

        /// <summary>依角色名稱取得角色ID</summary>
        public string GetRoleId(string Name,string status="1")
        {
            // The status argument may list several values separated by commas; a null status is
            // treated as empty text.
            string[] statuses = (status ?? "").Split(',');
            // Builds one placeholder per status value instead of inserting the values into the
            // SQL: "1,2" produces "IN (@Status0,@Status1)", with the loop below binding "1" and
            // "2" to those names.
            string sql = string.Format(@"SELECT Id
                                         FROM _sys_Roles
                                         WHERE NormalizeName = @Name
                                         AND Status IN ({0})", string.Join(",", statuses.Select((s, n) => "@Status" + n)));
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@Name", Name));
            for (int n = 0; n < statuses.Length; n++)
            {
                p.Add(new SqlParameter("@Status" + n, statuses[n]));
            }
            // Keeps only the Id of the first matching role, or null when no role matches.
            var result = SqlHelper.QueryToList<_sys_Roles>(sql, p).Select(x => x.Id).FirstOrDefault();

            return result;
        }

        /// <summary>新增功能管理</summary>
        public int Insert_Page(_sys_Pages fam)
        {
            List<MySqlParam> list = new List<MySqlParam>();

            #region [_sys_Pages]功能管理

            // The first command in the list creates the page row itself; the role links that
            // follow refer to its Id.
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            Param.sql = $@"INSERT INTO [_sys_Pages] ([Id],[Name],[Kind],[Icon],[Url],[ParentId],[Sort],[Remark],[Status])
VALUES
(@Id,
@Name,
@Kind,
@Icon,
@Url,
@ParentId,
@Sort,
@Remark,
@Status);";

            Param.SqlParameter.Add(new SqlParameter("@Id", fam.Id));
            Param.SqlParameter.Add(new SqlParameter("@Name", fam.Name));
            Param.SqlParameter.Add(new SqlParameter("@Kind", fam.Kind));
            Param.SqlParameter.Add(new SqlParameter("@Icon", fam.Icon));
            Param.SqlParameter.Add(new SqlParameter("@Url", fam.Url));
            Param.SqlParameter.Add(new SqlParameter("@ParentId", fam.ParentId));
            Param.SqlParameter.Add(new SqlParameter("@Sort", fam.Sort));
            Param.SqlParameter.Add(new SqlParameter("@Remark", fam.Remark));
            Param.SqlParameter.Add(new SqlParameter("@Status", fam.Status));

            list.Add(Param);

            #endregion

            #region [_sys_RolePages]功能管理

            MySqlParam Param2 = new MySqlParam();
            Param2.SqlParameter = new List<SqlParameter>();
            Param2.sql = $@"INSERT INTO [_sys_RolePages] ([RoleID],[PageID])
VALUES
(@RoleID,
@PageID);";

            // A new page is granted straight away to the active roles whose normalised names are
            // ADMINISTRATOR and ADMIN. Both lookups run while the list is being built, before
            // anything is written.
            Param2.SqlParameter.Add(new SqlParameter("@RoleID", GetRoleId("ADMINISTRATOR", "1")));
            Param2.SqlParameter.Add(new SqlParameter("@PageID", fam.Id));

            list.Add(Param2);

            MySqlParam Param3 = new MySqlParam();
            Param3.SqlParameter = new List<SqlParameter>();
            Param3.sql = $@"INSERT INTO [_sys_RolePages] ([RoleID],[PageID])
VALUES
(@RoleID,
@PageID);";

            Param3.SqlParameter.Add(new SqlParameter("@RoleID", GetRoleId("ADMIN", "1")));
            Param3.SqlParameter.Add(new SqlParameter("@PageID", fam.Id));

            list.Add(Param3);

            #endregion

            // The list runs in order: page row first, then the two role links, all in one
            // InsertUpdateQuery call whose reported count is returned.
            var effectrows = SqlHelper.InsertUpdateQuery(list);

            return effectrows;
        }

        /// <summary>修改功能管理</summary>
        public int Update_Page(_sys_Pages fam)
        {
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Id is used only in the WHERE clause and is never changed; an Id that matches no row
            // updates nothing.
            Param.sql = $@"UPDATE[_sys_Pages]
                          Set [Name] = @Name,
                          [Kind] = @Kind,
                          [Icon] = @Icon,
                          [Url] = @Url,
                          [ParentId] = @ParentId,
                          [Sort] = @Sort,
                          [Remark] = @Remark,
                          [Status] = @Status
                          WHERE [Id] = @Id";

            Param.SqlParameter.Add(new SqlParameter("@Id", fam.Id));
            Param.SqlParameter.Add(new SqlParameter("@Name", fam.Name));
            Param.SqlParameter.Add(new SqlParameter("@Kind", fam.Kind));
            Param.SqlParameter.Add(new SqlParameter("@Icon", fam.Icon));
            Param.SqlParameter.Add(new SqlParameter("@Url", fam.Url));
            Param.SqlParameter.Add(new SqlParameter("@ParentId", fam.ParentId));
            Param.SqlParameter.Add(new SqlParameter("@Sort", fam.Sort));
            Param.SqlParameter.Add(new SqlParameter("@Remark", fam.Remark));
            Param.SqlParameter.Add(new SqlParameter("@Status", fam.Status));


            // Passes a single MySqlParam rather than a list, so only the page row is touched and
            // its role links stay as they are.
            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }

        /// <summary>新增或修改功能管理</summary>
        public int SetCreatePage(HostSettingModel.CreatePage Jlist)
        {
            var mapper = configuration.CreateMapper();
            // A mapper is created from the shared configuration on each call, and the request's
            // matching properties are copied into a new page row.
            _sys_Pages fam = mapper.Map<_sys_Pages>(Jlist);

            // Status is always forced to '1', so saving a page, including an update, leaves it
            // active and visible to GetPages.
            fam.Status = "1";
            // A missing or blank parent is stored as "", the value GetParentPage and the ParentID
            // filter in GetPages treat as top level.
            fam.ParentId = string.IsNullOrWhiteSpace(fam.ParentId) ? "" : fam.ParentId;
            // The comparison is exact and case-sensitive; only the text "Append" inserts, and any
            // other value, null included, runs an update.
            if (Jlist.Mode == "Append")
            {
                // The new Id is "PID" plus 15 random characters from the static
                // SerialNumber.GetRandomString, 18 characters in all.
                fam.Id = "PID" + SerialNumber.GetRandomString(15);
                return Insert_Page(fam);
            }
            else
            {
                // Updates use the Id carried in the request, so the caller must supply an existing
                // page Id.
                return Update_Page(fam);
            }

            
        }
        #endregion

        #region [_sys_RolePages]角色功能管理
        /// <summary>新增角色的功能權限</summary>
        public int SetCreatePageRole(HostSettingModel.CreatePageRole Jlist)
        {
            // Looks up an existing link for the same page and role before inserting, so the same
            // pair is not written twice.
            var page_AliveList = GetPageRole(Jlist.PageId, Jlist.RoleId);

            if (page_AliveList.Any())
            {
                // A duplicate stops the method with a MySystemException built from result code
                // S001, and nothing is written.
                throw new MySystemException(ResultCode.Get("S001"));
            }

            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            Param.sql = $@"INSERT INTO [_sys_RolePages] ([PageId],[RoleId])
VALUES
(@PageId,
@RoleId);";

            Param.SqlParameter.Add(new SqlParameter("@PageId", Jlist.PageId));
            Param.SqlParameter.Add(new SqlParameter("@RoleId", Jlist.RoleId));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }

        /// <summary>刪除角色的功能權限</summary>
        public int SetDeletePageRole(HostSettingModel.DeletePageRole Jlist)
        {
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Removes only the link that matches both ids; when no such link exists the statement
            // affects 0 rows.
            Param.sql = $@"DELETE FROM [_sys_RolePages] 
                          WHERE PageId=@PageId 
                          AND RoleId=@RoleId;";

            Param.SqlParameter.Add(new SqlParameter("@PageId", Jlist.PageId));
            Param.SqlParameter.Add(new SqlParameter("@RoleId", Jlist.RoleId));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }
        #endregion

        #region [_sys_Roles]角色管理
        /// <summary>查詢角色</summary>
        public SqlResultModel GetRoles(HostSettingModel.GetRoles Jobj)
        {
            //分頁處理
            int.TryParse(Jobj.PageIndex, out int pageIndex);
            int.TryParse(Jobj.PageSize, out int pageSize);
            // Same offset arithmetic as GetPages: pageIndex 2 with pageSize 20 skips 20 rows.
            int index = pageIndex == 0 ? 0 : (pageIndex - 1) * pageSize;

            StringBuilder sqlCount = new StringBuilder();
            StringBuilder sqlMain = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Only active roles (Status '1') are counted and listed; SetCreateRole forces '1' on
            // every save.
            sqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM _sys_Roles
                              WHERE Status = '1' ");
            sqlMain.AppendLine(@"SELECT *
                              FROM _sys_Roles R
                              WHERE Status = '1' ");
            #region 條件查詢

            if (!string.IsNullOrWhiteSpace(Jobj.Id))
            {
                sqlCount.AppendLine(@"AND Id = @Id ");
                sqlMain.AppendLine(@"AND Id = @Id ");
                parameters.Add(new SqlParameter("@Id", Jobj.Id));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                sqlCount.AppendLine(@"AND Name like @Name ");
                sqlMain.AppendLine(@"AND Name like @Name ");
                parameters.Add(new SqlParameter("@Name", $"%{Jobj.Name}%"));
            }
            #endregion

            // Roles are paged in Id order.
            sqlMain.AppendLine(@"ORDER BY Id
                              OFFSET " + index.ToString() + @" ROWS
                              FETCH NEXT " + pageSize.ToString() + @" ROWS ONLY");

            var countDataSet = SqlHelper.Query(sqlCount.ToString(), parameters);
            var dataSet = SqlHelper.Query(sqlMain.ToString(), parameters);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(countDataSet.Rows[0]["Count"].ToString()),
                Data = dataSet
            };
        }

        /// <summary>依ID取得角色</summary>
        public DataTable GetRoleData_ID(string Id)
        {
            // Returns the role row for the Id whatever its Status, or an empty table when none
            // matches.
            string sql = $@"SELECT *
                           FROM _sys_Roles
                           WHERE Id = @Id";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@Id", Id));
            var result = SqlHelper.Query(sql, p);

            return result;
        }

        /// <summary>新增角色</summary>
        public int Insert_Role(_sys_Roles fam)
        {
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            Param.sql = $@"INSERT INTO [_sys_Roles] ([Id],[DisplayName],[Name],[NormalizeName],[Status])
VALUES
(@Id,
@DisplayName,
@Name,
@NormalizeName,
@Status);";

            Param.SqlParameter.Add(new SqlParameter("@Id", fam.Id));
            Param.SqlParameter.Add(new SqlParameter("@DisplayName", fam.DisplayName));
            Param.SqlParameter.Add(new SqlParameter("@Name", fam.Name));
            // NormalizeName is derived as the upper-cased Name using the current culture, so a
            // role named "Admin" is stored as "ADMIN" and found by GetRoleId("ADMIN").
            Param.SqlParameter.Add(new SqlParameter("@NormalizeName", fam.Name.ToUpper()));
            Param.SqlParameter.Add(new SqlParameter("@Status", fam.Status));


            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }

        /// <summary>修改角色</summary>
        public int Update_Role(_sys_Roles fam)
        {
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            Param.sql = $@"UPDATE[_sys_Roles]
                          Set [Name] = @Name,
                          [DisplayName] = @DisplayName,
                          [NormalizeName] = @NormalizeName,
                          [Status] = @Status
                          WHERE [Id] = @Id";

            Param.SqlParameter.Add(new SqlParameter("@Id", fam.Id));
            Param.SqlParameter.Add(new SqlParameter("@DisplayName", fam.DisplayName));
            Param.SqlParameter.Add(new SqlParameter("@Name", fam.Name));
            // The normalised name is recomputed from the new Name on every update, so renaming a
            // role changes the key that GetRoleId matches.
            Param.SqlParameter.Add(new SqlParameter("@NormalizeName", fam.Name.ToUpper()));
            Param.SqlParameter.Add(new SqlParameter("@Status", fam.Status));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }

        /// <summary>新增或修改角色</summary>
        public int SetCreateRole(HostSettingModel.CreateRole Jlist)
        {
            var mapper = configuration.CreateMapper();
            // Copies the request's matching properties into a new role row using the shared
            // mapping configuration.
            _sys_Roles fam = mapper.Map<_sys_Roles>(Jlist);

            // Roles are saved as active on both insert and update.
            fam.Status = "1";

            // As with pages, only the exact text "Append" inserts; any other Mode updates the role
            // whose Id is in the request.
            if (Jlist.Mode == "Append")
            {
                // New role ids are "RID" plus 15 random characters.
                fam.Id = "RID" + SerialNumber.GetRandomString(15);
                return Insert_Role(fam);
            }
            else
            {
                return Update_Role(fam);
            }


        }
        #endregion

        #region [_sys_RolePages]角色管理
        

        /// <summary>查詢角色-功能</summary>
        public SqlResultModel GetRolePages(HostSettingModel.GetRolePages Jobj)
        {
            //分頁處理
            int.TryParse(Jobj.PageIndex, out int pageIndex);
            int.TryParse(Jobj.PageSize, out int pageSize);
            int index = pageIndex == 0 ? 0 : (pageIndex - 1) * pageSize;

            StringBuilder sqlCount = new StringBuilder();
            StringBuilder sqlMain = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // The LEFT JOIN lists a page once for each role linked to it, and once with empty role
            // columns when it has no link; the count uses the same join, so ResultCount counts
            // joined rows rather than pages.
            sqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM [_sys_Pages] SP
                              LEFT JOIN _sys_RolePages RP ON RP.PageID = SP.Id
                              WHERE SP.Status = '1'");
            sqlMain.AppendLine(@"SELECT *
                              FROM [_sys_Pages] SP
                              LEFT JOIN _sys_RolePages RP ON RP.PageID = SP.Id
                              WHERE SP.Status = '1'");
            #region 條件查詢

            if (!string.IsNullOrWhiteSpace(Jobj.Id))
            {
                sqlCount.AppendLine(@"AND Id = @Id ");
                sqlMain.AppendLine(@"AND Id = @Id ");
                parameters.Add(new SqlParameter("@Id", Jobj.Id));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                sqlCount.AppendLine(@"AND Name like @Name ");
                sqlMain.AppendLine(@"AND Name like @Name ");
                parameters.Add(new SqlParameter("@Name", $"%{Jobj.Name}%"));
            }
            // Filtering on RoleID in the WHERE clause drops pages with no link, since their joined
            // RoleID is NULL.
            if (!string.IsNullOrWhiteSpace(Jobj.RoleID))
            {
                sqlCount.AppendLine(@"AND RoleID = @RoleID ");
                sqlMain.AppendLine(@"AND RoleID = @RoleID ");
                parameters.Add(new SqlParameter("@RoleID", Jobj.RoleID));
            }
            #endregion

            // The page of joined rows is ordered by Id.
            sqlMain.AppendLine(@"ORDER BY Id
                              OFFSET " + index.ToString() + @" ROWS
                              FETCH NEXT " + pageSize.ToString() + @" ROWS ONLY");

            var countDataSet = SqlHelper.Query(sqlCount.ToString(), parameters);
            var dataSet = SqlHelper.Query(sqlMain.ToString(), parameters);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(countDataSet.Rows[0]["Count"].ToString()),
                Data = dataSet
            };
        }

        /// <summary>複選寫入角色-功能</summary>
        public int Insert_RolePage(List<_sys_RolePages> flst, string RoleID)
        {
            List<MySqlParam> list = new List<MySqlParam>();

            // The DELETE goes first in the list, so every existing link for the role is removed
            // before the new set is inserted; the role ends up linked to exactly the pages in the
            // list.
            MySqlParam deleteParam = new MySqlParam();
            deleteParam.SqlParameter = new List<SqlParameter>();
            deleteParam.sql = $@"DELETE FROM _sys_RolePages
                          WHERE RoleID = @RoleID;";

            deleteParam.SqlParameter.Add(new SqlParameter("@RoleID", RoleID));
            list.Add(deleteParam);


            // An empty list writes only the DELETE, which clears all of the role's page links.
            foreach (var fam in flst)
            {
                MySqlParam Param = new MySqlParam();
                Param.SqlParameter = new List<SqlParameter>();
                Param.sql = $@"INSERT INTO _sys_RolePages ([PageID],[RoleID])
                              VALUES
                              (@PageID,
                              @RoleID);";

                Param.SqlParameter.Add(new SqlParameter("@PageID", fam.PageID));
                // Each inserted row takes the RoleID carried by its own item; the RoleID argument
                // is used only by the DELETE above.
                Param.SqlParameter.Add(new SqlParameter("@RoleID", fam.RoleID));

                list.Add(Param);
            }

            // The DELETE and all INSERTs are handed over in a single call, and the row count it
            // reports is returned.
            var effectrows = SqlHelper.InsertUpdateQuery(list);

            return effectrows;
        }

        /// <summary>刪除角色-功能</summary>
        public int Delete_RolePage(_sys_RolePages fam)
        {
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Removes one page and role link; both ids must match for a row to go.
            Param.sql = $@"DELETE FROM _sys_RolePages
                          WHERE PageID = @PageID
                          AND RoleID = @RoleID";

            Param.SqlParameter.Add(new SqlParameter("@PageID", fam.PageID));
            Param.SqlParameter.Add(new SqlParameter("@RoleID", fam.RoleID));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }

        /// <summary>新增或修改角色功能</summary>
        public int SetCreateRolePage(HostSettingModel.CreateRolePage Jlist)
        {
            var fam = new List<_sys_RolePages>();
            // Copies each page and role pair from the request, then passes the request's RoleID as
            // the key whose old links are replaced.
            foreach (var item in Jlist.RolePageList)
            {
                fam.Add(new _sys_RolePages
                {
                    PageID = item.PageID,
                    RoleID = item.RoleID
                });
            }
            return Insert_RolePage(fam, Jlist.RoleID);
        }

        /// <summary>刪除角色功能</summary>
        public int SetDeleteRolePage(HostSettingModel.DeleteRolePage Jlist)
        {
            // Builds the single link to remove from the request's page and role ids.
            var fam = new _sys_RolePages
            {
                PageID = Jlist.PageID,
                RoleID = Jlist.RoleID
            };

            return Delete_RolePage(fam);
        }
        #endregion

        #region [_sys_AccountRole]角色帳號管理
        /// <summary>查詢角色-帳號</summary>
        public SqlResultModel GetRoleAccount(HostSettingModel.GetRoleAccount Jobj)
        {
            //分頁處理
            int.TryParse(Jobj.PageIndex, out int pageIndex);
            int.TryParse(Jobj.PageSize, out int pageSize);
            int index = pageIndex == 0 ? 0 : (pageIndex - 1) * pageSize;

            StringBuilder sqlCount = new StringBuilder();
            StringBuilder sqlMain = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // LEFT JOINs keep accounts that have no role or no profile row, with those columns
            // empty. An account with two role rows is counted and listed twice, and accounts whose
            // Status is 'D' (set by SetDeleteAccount) are left out.
            sqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM [_sys_Account] SA
                              LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                              LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                              LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                              WHERE SA.Status <> 'D'");
            // Aliases flatten account, role and profile columns into one row shape; the role's
            // Name is returned as Permissions and its NormalizeName as PermissionsName.
            sqlMain.AppendLine(@"SELECT SA.sys_createdate as sys_createdate,
                                     SA.sys_updatedate as sys_updatedate,
                                     SA.[Status] as [Status],
                                     SA.UserId as UserId,
                                     SA.Account as Account,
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
                              FROM _sys_Account SA
                              LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                              LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                              LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                              WHERE SA.Status <> 'D'");
            #region 條件查詢

            // Each filter goes into both statements and the shared parameter list, so the count
            // and the page agree.
            if (!string.IsNullOrWhiteSpace(Jobj.UserId))
            {
                sqlCount.AppendLine(@"AND SA.UserId = @UserId ");
                sqlMain.AppendLine(@"AND SA.UserId = @UserId ");
                parameters.Add(new SqlParameter("@UserId", Jobj.UserId));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                sqlCount.AppendLine(@"AND BM.Name like @Name ");
                sqlMain.AppendLine(@"AND BM.Name like @Name ");
                parameters.Add(new SqlParameter("@Name", $"%{Jobj.Name}%"));
            }
            // A RoleID filter also drops accounts with no role, since their joined RoleID is NULL.
            if (!string.IsNullOrWhiteSpace(Jobj.RoleID))
            {
                sqlCount.AppendLine(@"AND AR.RoleID = @RoleID ");
                sqlMain.AppendLine(@"AND AR.RoleID = @RoleID ");
                parameters.Add(new SqlParameter("@RoleID", Jobj.RoleID));
            }
            #endregion

            // Rows are paged in UserId order.
            sqlMain.AppendLine(@"ORDER BY SA.UserId
                              OFFSET " + index.ToString() + @" ROWS
                              FETCH NEXT " + pageSize.ToString() + @" ROWS ONLY");

            var countDataSet = SqlHelper.Query(sqlCount.ToString(), parameters);
            var dataSet = SqlHelper.Query(sqlMain.ToString(), parameters);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(countDataSet.Rows[0]["Count"].ToString()),
                Data = dataSet
            };
        }

        /// <summary>取得角色底下的所有帳號</summary>
        public DataTable GetAccountForRole(HostSettingModel.GetAccountForRole Jobj)
        {
            StringBuilder sqlString = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Returns every matching non-deleted account at once with no paging; the only filters
            // applied are UserId and Name.
            sqlString.AppendLine(@"SELECT SA.sys_createdate as sys_createdate,
                                    SA.sys_updatedate as sys_updatedate,
                                    SA.[Status] as [Status],
                                    SA.UserId as UserId,
                                    SA.Account as Account,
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
                              FROM _sys_Account SA
                              LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                              LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                              LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                              WHERE SA.Status <> 'D'");

            // With neither UserId nor Name set, every account whose Status is not 'D' is returned.
            if (!string.IsNullOrWhiteSpace(Jobj.UserId))
            {
                sqlString.AppendLine(@"AND SA.UserId = @UserId ");
                parameters.Add(new SqlParameter("@UserId", Jobj.UserId));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                sqlString.AppendLine(@"AND BM.Name like @Name ");
                parameters.Add(new SqlParameter("@Name", $"%{Jobj.Name}%"));
            }


            var dataSet = SqlHelper.Query(sqlString.ToString(), parameters);

            return dataSet;
        }

        /// <summary>新增角色-帳號</summary>
        public int Insert_RoleAccount(_sys_AccountRole fam)
        {
            List<MySqlParam> list = new List<MySqlParam>();
            #region 刪除舊資料再寫入
            // Any existing role rows for the user are deleted before the insert in the same list,
            // so the user ends up with exactly one role, the one passed in.
            MySqlParam deleteParam = new MySqlParam();
            deleteParam.SqlParameter = new List<SqlParameter>();
            deleteParam.sql = $@"DELETE FROM _sys_AccountRole
                          WHERE UserID = @UserID;";

            deleteParam.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            list.Add(deleteParam);

            // The insert runs after the delete because the list is built and passed in that order.
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            Param.sql = $@"INSERT INTO _sys_AccountRole ([UserID],[RoleID])
                           VALUES
                           (@UserID,
                           @RoleID);";

            Param.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            Param.SqlParameter.Add(new SqlParameter("@RoleID", fam.RoleID));

            list.Add(Param);

            #endregion

            var effectrows = SqlHelper.InsertUpdateQuery(list);

            return effectrows;
        }

        /// <summary>刪除角色-帳號</summary>
        public int Delete_RoleAccount(_sys_AccountRole fam)
        {
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Removes the row only when both the user and the role match; a user holding a
            // different role keeps it.
            Param.sql = $@"DELETE FROM _sys_AccountRole
                          WHERE UserID = @UserID
                          AND RoleID = @RoleID";

            Param.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            Param.SqlParameter.Add(new SqlParameter("@RoleID", fam.RoleID));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);

            return effectrows;
        }

        /// <summary>新增或修改角色帳號</summary>
        public int SetCreateRoleAccount(HostSettingModel.CreateRoleAccount Jlist)
        {
            // Copies the request's ids into a row for Insert_RoleAccount, which replaces whatever
            // role the user had.
            var fam = new _sys_AccountRole
            {
                RoleID = Jlist.RoleID,
                UserID = Jlist.UserID
            };

            return Insert_RoleAccount(fam);
        }

        /// <summary>刪除角色帳號</summary>
        public int SetDeleteRoleAccount(HostSettingModel.DeleteRoleAccount Jlist)
        {
            // Builds the user and role pair that Delete_RoleAccount removes.
            var fam = new _sys_AccountRole
            {
                UserID = Jlist.UserID,
                RoleID = Jlist.RoleID                
            };

            return Delete_RoleAccount(fam);
        }
        #endregion

        #region 會員管理
        /// <summary>查詢會員</summary>
        public SqlResultModel GetMember(HostSettingModel.GetMember Jobj)
        {
            //分頁處理
            int.TryParse(Jobj.PageIndex, out int pageIndex);
            int.TryParse(Jobj.PageSize, out int pageSize);
            // Same offset arithmetic as the other searches: pageIndex 1 or 0 starts at row 0.
            int index = pageIndex == 0 ? 0 : (pageIndex - 1) * pageSize;

            StringBuilder sqlCount = new StringBuilder();
            StringBuilder sqlMain = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Builds the same joined statement and filters as GetRoleAccount, so the two return
            // the same row shape and counts.
            sqlCount.AppendLine(@"SELECT Count(*) AS Count
                              FROM [_sys_Account] SA
                              LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                              LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                              LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                              WHERE SA.Status <> 'D'");
            sqlMain.AppendLine(@"SELECT SA.sys_createdate as sys_createdate,
                                     SA.sys_updatedate as sys_updatedate,
                                     SA.[Status] as [Status],
                                     SA.UserId as UserId,
                                     SA.Account as Account,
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
                              FROM _sys_Account SA
                              LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                              LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                              LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                              WHERE SA.Status <> 'D'");
            #region 條件查詢

            if (!string.IsNullOrWhiteSpace(Jobj.UserId))
            {
                sqlCount.AppendLine(@"AND SA.UserId = @UserId ");
                sqlMain.AppendLine(@"AND SA.UserId = @UserId ");
                parameters.Add(new SqlParameter("@UserId", Jobj.UserId));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                sqlCount.AppendLine(@"AND BM.Name like @Name ");
                sqlMain.AppendLine(@"AND BM.Name like @Name ");
                parameters.Add(new SqlParameter("@Name", $"%{Jobj.Name}%"));
            }
            if (!string.IsNullOrWhiteSpace(Jobj.RoleID))
            {
                sqlCount.AppendLine(@"AND AR.RoleID = @RoleID ");
                sqlMain.AppendLine(@"AND AR.RoleID = @RoleID ");
                parameters.Add(new SqlParameter("@RoleID", Jobj.RoleID));
            }
            #endregion

            sqlMain.AppendLine(@"ORDER BY SA.UserId
                              OFFSET " + index.ToString() + @" ROWS
                              FETCH NEXT " + pageSize.ToString() + @" ROWS ONLY");

            var countDataSet = SqlHelper.Query(sqlCount.ToString(), parameters);
            var dataSet = SqlHelper.Query(sqlMain.ToString(), parameters);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(countDataSet.Rows[0]["Count"].ToString()),
                Data = dataSet
            };
        }

        /// <summary>依UID取得會員</summary>
        public DataTable GetMember_Uid(string UserId)
        {
            // Adds the member image to the usual account, role and profile columns. No Status
            // filter is applied, so an account marked 'D' is still returned, and several role or
            // image rows for one user give several result rows.
            string sql = $@"SELECT SA.sys_createdate as sys_createdate,
                                  SA.sys_updatedate as sys_updatedate,
                                  SA.[Status] as [Status],
                                  SA.UserId as UserId,
                                  SA.Account as Account,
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
                                  BM.Gender AS Gender,
                                  MI.ImageUrl AS ImageUrl
                           FROM _sys_Account SA
                           LEFT JOIN _sys_AccountRole AR ON AR.UserID = SA.UserId
                           LEFT JOIN _sys_Roles SR on SR.Id = AR.RoleID
                           LEFT JOIN _sys_BasicMember BM ON BM.UserId = SA.UserId
                           LEFT JOIN _sys_MemberImage MI on MI.UserId = SA.UserId
                           WHERE SA.UserId = @UserId";

            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@UserId", UserId));
            var result = SqlHelper.Query(sql, p);

            return result;
        }

        /// <summary>修改會員</summary>
        public int SetUpdateMember(HostSettingModel.UpdateMember Jlist)
        {
            // City and area are looked up from the submitted ids; the results may be null when an
            // id has no match.
            Sylavel.Domin.Models.City city = _cityareacontroller.GetCity(Jlist.CityId);
            Sylavel.Domin.Models.Area area = _cityareacontroller.GetArea_ID(Jlist.AreaId);

            // The zip code is taken from the area record, not from the request, and is "" when no
            // area is found.
            string zipCode = area == null ? "" : area.ZipCode;
            // The full address joins city name, area name and the street text: city "C", area "A"
            // and address "S" give "CAS". Without an area it is city name plus street, and without
            // a city it is "" even if the area exists.
            string AddressLine = city == null ? "" : area == null ? city.Name + Jlist.Address :  city.Name + area.Name + Jlist.Address;

            #region 修改
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Two statements share the same @UserId: the first rewrites the profile row, and the
            // second stamps the account with the database's current time and the editing user.
            Param.sql = $@"UPDATE _sys_BasicMember
                          SET Name=@Name,
                              EngName=@EngName,
                              Tel=@Tel,
                              Phone=@Phone,
                              Email=@Email,
                              ZipCode=@ZipCode,
                              CityId=@CityId,
                              AreaId=@AreaId,
                              Address=@Address,
                              AddressLine=@AddressLine,
                              Birthday=@Birthday,
                              IdNo=@IdNo,
                              Gender=@Gender
                          WHERE UserId = @UserId;

                          UPDATE _sys_Account
                          SET sys_updatedate=GetDate(),
                              sys_updateuser=@sys_updateuser
                          WHERE UserId = @UserId;";

            Param.SqlParameter.Add(new SqlParameter("@Name", Jlist.Name));
            Param.SqlParameter.Add(new SqlParameter("@EngName", Jlist.EngName));
            Param.SqlParameter.Add(new SqlParameter("@Tel", Jlist.Tel));
            Param.SqlParameter.Add(new SqlParameter("@Phone", Jlist.Phone));
            Param.SqlParameter.Add(new SqlParameter("@Email", Jlist.Email));
            Param.SqlParameter.Add(new SqlParameter("@ZipCode", zipCode));
            Param.SqlParameter.Add(new SqlParameter("@CityId", Jlist.CityId));
            Param.SqlParameter.Add(new SqlParameter("@AreaId", Jlist.AreaId));
            Param.SqlParameter.Add(new SqlParameter("@Address", Jlist.Address));
            Param.SqlParameter.Add(new SqlParameter("@AddressLine", AddressLine));
            Param.SqlParameter.Add(new SqlParameter("@Birthday", Jlist.Birthday));
            Param.SqlParameter.Add(new SqlParameter("@IdNo", Jlist.IdNo));
            Param.SqlParameter.Add(new SqlParameter("@Gender", Jlist.Gender));
            // The request's UserName is recorded as the account's last updater, not as the
            // member's name.
            Param.SqlParameter.Add(new SqlParameter("@sys_updateuser", Jlist.UserName));

            Param.SqlParameter.Add(new SqlParameter("@UserId", Jlist.UserId));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);
            #endregion

            return effectrows;
        }

        /// <summary>刪除會員</summary>
        public int SetDeleteAccount(HostSettingModel.DeleteMember Jlist)
        {
            #region Update _sys_Account
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Deletion is a status change: the account row stays and is only marked 'D', which the
            // account searches exclude.
            Param.sql = $@"UPDATE _sys_Account
                          SET sys_updatedate=GetDate(),
                              sys_updateuser=@sys_updateuser,
                              [Status] = @Status
                          WHERE UserId = @UserId;";

            // The status value is fixed here and is not taken from the request.
            Param.SqlParameter.Add(new SqlParameter("@Status", "D"));
            Param.SqlParameter.Add(new SqlParameter("@sys_updateuser", Jlist.UserName));
            Param.SqlParameter.Add(new SqlParameter("@UserId", Jlist.UserId));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);
            #endregion

            return effectrows;
        }

        /// <summary>修改會員密碼</summary>
        public int ChangePassword(HostSettingModel.ChangePassword Jlist)
        {
            #region Update _sys_Account
            // A new key pair is generated on every password change, so the stored Token,
            // PrivateKey and PublicKey are always replaced together.
            var RSA = new RSA();
            Tuple<string,string> RSAKeys = RSA.GenerateRSAKeys();//產生RSAKey
            // The password is encrypted with Item1, which is also written to PublicKey below, so
            // the Token can only be decrypted with the Item2 private key saved alongside it.
            string encryptString = RSA.EncryptString(RSAKeys.Item1, Jlist.Password);//用公鑰加密字串

            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // The encrypted password goes into Token, and both keys are saved on the same account
            // row.
            Param.sql = $@"UPDATE _sys_Account
                          SET sys_updatedate=GetDate(),
                              sys_updateuser=@sys_updateuser,
                              [Token]=@Token,
                              PrivateKey=@PrivateKey,
                              PublicKey=@PublicKey
                          WHERE UserId = @UserId;";

            Param.SqlParameter.Add(new SqlParameter("@sys_updateuser", Jlist.UserName));
            Param.SqlParameter.Add(new SqlParameter("@UserId", Jlist.UserId));
            Param.SqlParameter.Add(new SqlParameter("@Token", encryptString));
            Param.SqlParameter.Add(new SqlParameter("@PrivateKey", RSAKeys.Item2));
            Param.SqlParameter.Add(new SqlParameter("@PublicKey", RSAKeys.Item1));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);
            #endregion

            return effectrows;
        }

        /// <summary>修改會員啟用狀態</summary>
        public int ChangeMemberEnabled(HostSettingModel.ChangeMemberEnabled Jlist)
        {
            #region Update _sys_Account
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            Param.sql = $@"UPDATE _sys_Account
                          SET sys_updatedate=GetDate(),
                              sys_updateuser=@sys_updateuser,
                              [Status] = @Status
                          WHERE UserId = @UserId;";

            // The status is written exactly as the caller sends it, with no check on its value.
            Param.SqlParameter.Add(new SqlParameter("@Status", Jlist.Status));
            Param.SqlParameter.Add(new SqlParameter("@sys_updateuser", Jlist.UserName));
            Param.SqlParameter.Add(new SqlParameter("@UserId", Jlist.UserId));

            var effectrows = SqlHelper.InsertUpdateQuery(Param);
            #endregion

            return effectrows;
        }

        /// <summary>修改會員角色</summary>
        public int ChangeRole(HostSettingModel.ChangeRole Jlist)
        {
            #region Update _sys_AccountRole、_sys_Account
            MySqlParam Param = new MySqlParam();
            Param.SqlParameter = new List<SqlParameter>();
            // Only existing role rows are updated, so a user with no role row still has none
            // afterwards, while the account row is stamped either way. Insert_RoleAccount is the
            // path that creates a role row.
            Param.sql = $@"UPDATE _sys_AccountRole
                          SET RoleID=@RoleID
                          WHERE UserId = @UserId;

                          UPDATE _sys_Account
                          SET sys_updatedate=GetDate(),
                              sys_updateuser=@sys_updateuser
                          WHERE UserId = @UserId;";

            Param.SqlParameter.Add(new SqlParameter("@RoleID", Jlist.RoleID));
            Param.SqlParameter.Add(new SqlParameter("@sys_updateuser", Jlist.UserName));
            Param.SqlParameter.Add(new SqlParameter("@UserId", Jlist.UserId));                        

            var effectrows = SqlHelper.InsertUpdateQuery(Param);
            #endregion

            return effectrows;
        }                

        /// <summary>取用戶角色ID</summary>
        public string GetRoleByMember(string UserId)
        {
            string sql = $@"SELECT *
                           FROM _sys_AccountRole 
                           WHERE UserId = @UserId";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@UserId", UserId));
            // Returns the RoleID of the first role row, or null when the user has none.
            var result = SqlHelper.QueryToList<_sys_AccountRole>(sql, p).FirstOrDefault()?.RoleID;

            return result;
        }

        /// <summary>取用戶啟停權</summary>
        public string GetStatusByMember(string UserId)
        {
            string sql = $@"SELECT *
                           FROM _sys_Account 
                           WHERE UserId = @UserId";
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@UserId", UserId));
            // Reads the Status of the first account row found for the user.
            var result = SqlHelper.QueryToList<_sys_Account>(sql, p).FirstOrDefault().Status;

            return result;
        }
        #endregion
    }
}
