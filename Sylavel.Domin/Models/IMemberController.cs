/*
 * Declares member reads, registration, updates, deletion, enablement and parent changes, plus
 * survey, category, meridian data and points-table methods. Reads return DataTable,
 * MemberViewModel or other models, and writes return an int.
 */
using System.Collections.Generic;
using static Sylavel.Domin.Models.MemberModel;
using System.Data;

namespace Sylavel.Domin.Models
{
    public interface IMemberController
    {
        MemberViewModel GetMember_ID(string ID);
        SqlResultModel GetMember(GetMember Jobj);
        DataTable GetMember_RecommendID(string ID);
        /// <summary>
        /// Has the same signature as DeleteMember below, so the two differ only by name.
        /// </summary>
        int Delete_Member(string ID, string UserName);
        DataTable GetMember_IDUserID(string ID);
        /// <summary>
        /// Has the same signature and return type as GetMember_ID.
        /// </summary>
        MemberViewModel GetMember_ID2(string ID);
        DataTable GetMemberByReferrerUserID(string ID);
        int App_Register(AppRegister model);

        int UploadTestData(List<UploadTestData> Jobj);

        DataTable GetMemberByNameId(string ID, string name);
        OrgData GetMemberByNameIdWithOnline(string ID, string name);
        /// <summary>
        /// status is required and Role defaults to "USER", the same shape as SetRegister in the
        /// account contract.
        /// </summary>
        int SetCreateMemberList(SetCreateMemberList model, string status, string Role = "USER");
        SqlResultModel GetMemberDetailByNameId(GetMemberDetailByNameId Jobj);
        MemberViewModel GetMemberData(string ID);
        DataTable GetMemberRecommendUser(GetMemberData model);
        int UpdateMemberDetail(MemberViewModel model);
        int DeleteMember(string ID, string UserName);
        int ChangePwd(ChangePwd Jlist);
        int ChangeMemberEnabled(ChangeMemberEnabled model);
        int ChangeMemberLvnParent(SetMemberLvnParent model);
        /// <summary>
        /// ChangeMemberEnabled is both the input of ChangeMemberEnabled and the result of
        /// GetStatus.
        /// </summary>
        ChangeMemberEnabled GetStatus(string ID);
        AuthModel GetAuth(GetMemberData Jlist);
        GetPromoter GetPromoter(string ID);
        DataTable ChkParentUserId(GetMemberData ID);
        DataTable GetPersonalSurvey(GetMemberSurvey model);
        DataTable GetPersonalSurveyTimeGroup(GetMemberSurvey model);
        DataTable GetCategoryTypes(GetCategoryTypes model);
        int CreateMeridianData(MeridianData model);
        int CalcPointsTable(CalcPointsTable model);
    }
}
