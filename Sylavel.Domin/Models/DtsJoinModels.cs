namespace Sylavel.Domin.Models
{
    public class DtsJoinModel
    {
        /// <summary>
        /// Nested, so outside code names it DtsJoinModel.MemberRecommend.
        /// </summary>
        public class MemberRecommend
        {
            public string RecommendCode { get; set; }
            public string Name { get; set; }
        }
    }
}
