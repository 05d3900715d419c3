/*
 * Exposes member operations as ASMX web methods that script callers can also reach. Each method
 * takes one JSON string and deserializes it with Newtonsoft.Json into a request model. It hands
 * that model to the member controller, and in one case first to the host-setting controller, then
 * wraps the outcome in a ResultModel string. Write-style methods read a nonzero controller return
 * as success and zero as failure, while read-style methods return what the controller yields,
 * sometimes after mapping a DataTable to typed rows. Every method catches any exception and logs
 * it through MyLog. All but GetPromoter then return a system-error result, and GetPromoter instead
 * writes straight to the HTTP response.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using Sylavel.Domin.Models;
using Sylavel.Domin.Controllers;
using Newtonsoft.Json;
using Sylavel.Domin.Controller;
using static Sylavel.Domin.Models.MemberModel;
using static Sylavel.Domin.Models.DtsJoinModel;
using GetMemberData_ID = Sylavel.Domin.Models.HostSettingModel.GetMemberData_ID;
using Sylavel.Domin;

namespace Sylavel.WebService
{
    /// <summary>
    /// MemberService 的摘要描述
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class MemberService : System.Web.Services.WebService
    {
        /// <summary>
        /// Each service instance builds its own controllers in these fields, and every web method
        /// below goes through them rather than creating a controller per call.
        /// </summary>
        IMemberController _memberController = new MemberController();
        /// <summary>
        /// Only GetMember uses this controller, to look up the role ID it forces onto its request.
        /// </summary>
        IHostSettingController _hostsettingcontroller = new HostSettingController();

        //會員註冊
        [WebMethod]
        public string App_Register(string Json)
        {

            // The catch also covers a body of "null", which deserializes to a null model, so
            // reading RegerrerUserID throws and the caller gets a system error rather than an
            // unhandled fault.
            try
            {
                AppRegister _obj = (AppRegister)JsonConvert.DeserializeObject(Json, typeof(AppRegister));
                // The referral code is optional: null or empty skips the lookup, and registration
                // proceeds with whatever the client sent.
                if (!string.IsNullOrEmpty(_obj.RegerrerUserID))
                {
                    // ToList<Member> maps the returned rows to members, and only the first is used
                    // if several share the code.
                    var DataList = _memberController.GetMemberByReferrerUserID(_obj.RegerrerUserID).ToList<Member>().FirstOrDefault();

                    if (DataList == null)
                    {
                        // Returning here stops registration before App_Register runs, so no member
                        // is created with a referral code that matches nobody.
                        return ResultModel.Error("查無此推薦碼", null);
                    }
                    // Swaps the referral code the client sent for the referrer's UserID, so
                    // App_Register receives an ID rather than the code.
                    _obj.RegerrerUserID = DataList.UserID;
                }


                // The controller returns a count. For example, 1 yields an OK result with null
                // data, and 0 yields a system-error result.
                var ret = _memberController.App_Register(_obj);

                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);


            }
            catch (Exception _Exception)
            {
                // Logs the raw request JSON with the exception so the failing registration input
                // can be inspected.
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }


        }


        //UploadTestData

        [WebMethod]
        public string UploadTestData(string Json)
        {

            try
            {
                // The body must be a JSON array; a single object fails deserialization and ends in
                // the catch. An empty array becomes an empty list that is still passed on.
                List<UploadTestData> _obj = (List<UploadTestData>)JsonConvert.DeserializeObject(Json, typeof(List<UploadTestData>));



                // Success is judged only by a nonzero return, so whether an empty list counts as
                // success is up to the controller.
                var ret = _memberController.UploadTestData(_obj);

                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);


            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }


        }






        //取得會員 by 樹狀結構 / 組織結構
        [WebMethod]
        public string GetMember(string Json)
        {
            try
            {
                // The request's RoleID, if sent, is overwritten two lines down, so the client
                // cannot choose the role view.
                GetMember _obj = (GetMember)JsonConvert.DeserializeObject(Json, typeof(GetMember));
                //前台視角 subRole USER 看所有人 ,  KOL 會員只能看到 PROMOTER / USER
                string _RoleID = _hostsettingcontroller.GetRoleId("USER", "1");
                _obj.RoleID = _RoleID;

                // The result carries both a total and the rows, and the three-argument OK passes
                // both, so the caller receives the count alongside the data.
                var ret = _memberController.GetMember(_obj);
                return ResultModel.OK(ret.ResultCount, ret.Data, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員 by 會員註冊資料
        [WebMethod]
        public string GetMemberData_ID(string Json)
        {
            try
            {
                // GetMemberData_ID here resolves to the HostSettingModel type through the using
                // alias at the top, not to this method's own name.
                GetMemberData_ID _obj = (GetMemberData_ID)JsonConvert.DeserializeObject(Json, typeof(GetMemberData_ID));
                // Looks up by the record ID through GetMember_ID2, whereas CheckMemberID looks up
                // by UserID through GetMember_ID.
                MemberViewModel member = _memberController.GetMember_ID2(_obj.ID);
                return ResultModel.OK(member, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員 by 註冊資料
        [WebMethod]
        public string CheckMemberID(string Json)
        {
            try
            {
                CheckMemberID _obj = (CheckMemberID)JsonConvert.DeserializeObject(Json, typeof(CheckMemberID));
                // A null result means no member has that UserID.
                MemberViewModel member = _memberController.GetMember_ID(_obj.UserID);
                // A not-found result uses Error rather than SystemError, so callers can tell a
                // missing member from a failure.
                if (member == null)
                    return ResultModel.Error("查無此人", member);

                return ResultModel.OK(member, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得直推底下列表
        [WebMethod]
        public string GetMemberbyRecommonID(string Json)
        {
            try
            {
                GetMemberbyRecommonID _obj = (GetMemberbyRecommonID)JsonConvert.DeserializeObject(Json, typeof(GetMemberbyRecommonID));
                // The direct-referral rows go back as a raw DataTable, and ResultModel handles
                // their serialization.
                DataTable ret = _memberController.GetMember_RecommendID(_obj.ID);
                return ResultModel.OK(ret, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員 by 姓名
        [WebMethod]
        public string GetMemberByNameIdWithOnline(string Json)
        {
            try
            {
                GetMemberByNameId _obj = (GetMemberByNameId)JsonConvert.DeserializeObject(Json, typeof(GetMemberByNameId));
                // The same request type as GetMemberByNameId, but this variant returns an OrgData
                // object rather than a table.
                OrgData member = _memberController.GetMemberByNameIdWithOnline(_obj.ID, _obj.name);
                return ResultModel.OK(member, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員 by 姓名
        [WebMethod]
        public string GetMemberByNameId(string Json)
        {
            try
            {
                GetMemberByNameId _obj = (GetMemberByNameId)JsonConvert.DeserializeObject(Json, typeof(GetMemberByNameId));
                DataTable member = _memberController.GetMemberByNameId(_obj.ID, _obj.name);
                return ResultModel.OK(member, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }



        //建立會員 - 後台
        [WebMethod]
        public string SetCreateMemberList(string Json)
        {

            try
            {
                // Back-office creation always passes the fixed arguments "1" and "MEMBER" along
                // with the request.
                SetCreateMemberList _obj = (SetCreateMemberList)JsonConvert.DeserializeObject(Json, typeof(SetCreateMemberList));
                var ret = _memberController.SetCreateMemberList(_obj, "1", "MEMBER");

                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);


            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //檢查新增會員上線
        [WebMethod]
        public string ChkParentUserId(string Json)
        {
            try
            {
                GetMemberData _obj = (GetMemberData)JsonConvert.DeserializeObject(Json, typeof(GetMemberData));
                // Success means the parent check found at least one row, and an empty table is
                // reported as failure with no data.
                DataTable ret = _memberController.ChkParentUserId(_obj);

                if (ret.Rows.Count > 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員明細
        [WebMethod]
        public string GetMemberDetailByNameId(string Json)
        {
            try
            {
                GetMemberDetailByNameId _obj = (GetMemberDetailByNameId)JsonConvert.DeserializeObject(Json, typeof(GetMemberDetailByNameId));
                // Returns both a total and the page of rows, the same shape as GetMember.
                var ret = _memberController.GetMemberDetailByNameId(_obj);
                return ResultModel.OK(ret.ResultCount, ret.Data, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員個人資料
        [WebMethod]
        public string GetMemberData(string Json)
        {
            try
            {
                GetMemberData _obj = (GetMemberData)JsonConvert.DeserializeObject(Json, typeof(GetMemberData));
                MemberViewModel member = _memberController.GetMemberData(_obj.ID);
                return ResultModel.OK(member, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //取得會員推薦人
        [WebMethod]
        public string GetMemberRecommendUser(string Json)
        {
            try
            {
                GetMemberData _obj = (GetMemberData)JsonConvert.DeserializeObject(Json, typeof(GetMemberData));
                DataTable dataTable = _memberController.GetMemberRecommendUser(_obj);
                // Rows are mapped to MemberRecommend, and only the first is returned. An empty
                // table gives an OK result with null data.
                var searchItems = dataTable.ToList<MemberRecommend>();
                var _oneModel = searchItems.FirstOrDefault();
                return ResultModel.OK(_oneModel, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //修改會員明細
        [WebMethod]
        public string UpdateMemberDetail(string Json)
        {
            try
            {
                // The whole view model from the body is passed on unchanged, so any fields the
                // client omits arrive at their default values.
                MemberViewModel _obj = (MemberViewModel)JsonConvert.DeserializeObject(Json, typeof(MemberViewModel));
                var ret = _memberController.UpdateMemberDetail(_obj);
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //刪除會員
        [WebMethod]
        public string DeleteMember(string Json)
        {
            try
            {
                DeleteMember _obj = (DeleteMember)JsonConvert.DeserializeObject(Json, typeof(DeleteMember));
                // A zero return means nothing matched. For example, ID 42 yields an Error with
                // code "1001" and a message ending in "42".
                var ret = _memberController.DeleteMember(_obj.ID, _obj.UserName);
                if (ret == 0)
                    return ResultModel.Error("1001", "找不到此資料" + _obj.ID, null);

                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //修改密碼
        [WebMethod]
        public string ChangePwd(string Json)
        {
            try
            {
                ChangePwd _obj = (ChangePwd)JsonConvert.DeserializeObject(Json, typeof(ChangePwd));
                // A nonzero return is success, and zero is reported as a generic system error.
                var ret = _memberController.ChangePwd(_obj);
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //開通/凍結會員
        [WebMethod]
        public string ChangeMemberEnabled(string Json)
        {
            try
            {
                // The same model serves as the request here and as the response shape in
                // GetStatus.
                ChangeMemberEnabled _obj = (ChangeMemberEnabled)JsonConvert.DeserializeObject(Json, typeof(ChangeMemberEnabled));
                var ret = _memberController.ChangeMemberEnabled(_obj);
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //變更 上線
        [WebMethod]
        public string ChangeMemberLvnParent(string Json)
        {
            try
            {
                SetMemberLvnParent _obj = (SetMemberLvnParent)JsonConvert.DeserializeObject(Json, typeof(SetMemberLvnParent));
                // A zero return is reported with a message about the parent UserID, so zero is
                // read as the new parent not existing.
                var ret = _memberController.ChangeMemberLvnParent(_obj);
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("上線UserID不存在", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }


        //取得狀態
        [WebMethod]
        public string GetStatus(string Json)
        {
            try
            {
                // Only ID is read from the request, and the controller fills a fresh model with
                // the member's status.
                ChangeMemberEnabled _obj = (ChangeMemberEnabled)JsonConvert.DeserializeObject(Json, typeof(ChangeMemberEnabled));
                ChangeMemberEnabled model = _memberController.GetStatus(_obj.ID);

                return ResultModel.OK(model, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //GetAuth
        [WebMethod]
        public string GetAuth(string Json)
        {
            try
            {
                GetMemberData _obj = (GetMemberData)JsonConvert.DeserializeObject(Json, typeof(GetMemberData));
                // The whole request model is passed on, and the AuthModel returned is sent back as
                // data.
                AuthModel model = _memberController.GetAuth(_obj);

                return ResultModel.OK(model, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //GetPromoter
        [WebMethod]
        public void GetPromoter(string Json)
        {
            try
            {
                // The body must be a JSON string literal, so a body of "\"X1\"" yields X1.
                string _obj = (string)JsonConvert.DeserializeObject(Json, typeof(string));
                GetPromoter promoter = _memberController.GetPromoter(_obj);
                // Only the promoter's Name is sent. If the controller returns null, this line
                // throws and the catch writes an empty string.
                string _Promoter = promoter.Name;
                // The void method writes the serialized name, a quoted JSON string, straight to
                // the response body without a ResultModel wrapper.
                Context.Response.Write(new JavaScriptSerializer().Serialize(_Promoter));
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                // On any failure the body is the serialized empty string, so callers still receive
                // parseable JSON.
                Context.Response.Write(new JavaScriptSerializer().Serialize(""));
            }
        }


        //GetPersonalSurvey
        [WebMethod]
        public string GetPersonalSurvey(string Json)
        {
            try
            {
                GetMemberSurvey _obj = (GetMemberSurvey)JsonConvert.DeserializeObject(Json, typeof(GetMemberSurvey));
                DataTable dataTable = _memberController.GetPersonalSurvey(_obj);
                // Rows are mapped to PersonalSurvey. GetPersonalSurveyTimeGroup shares the request
                // and row types and differs only in the controller query.
                var searchItems = dataTable.ToList<PersonalSurvey>();
                return ResultModel.OK(searchItems, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //GetPersonalSurveyTimeGroup / 後台戰情報表
        [WebMethod]
        public string GetPersonalSurveyTimeGroup(string Json)
        {
            try
            {
                GetMemberSurvey _obj = (GetMemberSurvey)JsonConvert.DeserializeObject(Json, typeof(GetMemberSurvey));
                DataTable dataTable = _memberController.GetPersonalSurveyTimeGroup(_obj);
                // The grouped report goes through the same PersonalSurvey mapping as
                // GetPersonalSurvey.
                var searchItems = dataTable.ToList<PersonalSurvey>();
                return ResultModel.OK(searchItems, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //GetCategoryTypes
        [WebMethod]
        public string GetCategoryTypes(string Json)
        {
            try
            {
                GetCategoryTypes _obj = (GetCategoryTypes)JsonConvert.DeserializeObject(Json, typeof(GetCategoryTypes));
                DataTable dataTable = _memberController.GetCategoryTypes(_obj);
                // The global:: prefix makes Types resolve to the model class, whatever other Types
                // names the imports bring into scope.
                var searchItems = dataTable.ToList<global::Sylavel.Domin.Models.Types>();
                return ResultModel.OK(searchItems, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //CreateMeridianData
        [WebMethod]
        public string CreateMeridianData(string Json)
        {
            try
            {
                MeridianData _obj = (MeridianData)JsonConvert.DeserializeObject(Json, typeof(MeridianData));
                // A zero return is reported as a business Error rather than a SystemError.
                var ret = _memberController.CreateMeridianData(_obj);
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.Error("新增資料失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }
        }

        //CalcPointsTable
        [WebMethod]
        public string CalcPointsTable(string Json)
        {
            try
            {
                CalcPointsTable _obj = (CalcPointsTable)JsonConvert.DeserializeObject(Json, typeof(CalcPointsTable));
                var ret = _memberController.CalcPointsTable(_obj);
                // A zero return is likewise an Error rather than a SystemError, with a message
                // about the bonus statistics update.
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.Error("獎金統計資料修改失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), "");
                return ResultModel.SystemError(_Exception, null);
            }

        }


    }
}
