/*
 * Request shapes for code definition records: one for creating or editing a record, one each for
 * fetching and deleting by ID, and a filtered, paged list query. Every field is a string, so IDs,
 * paging values and the Mode flag reach consumers unparsed.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Sylavel.Domin.Models
{
    public class CodeDefModel
    {
        /// <summary>
        /// A single shape with a Mode field; which Mode values are accepted is decided by whatever
        /// reads it, not here.
        /// </summary>
        public class CreateCodeDef
        {
            public string sys_id { get; set; }
            public string UserName { get; set; }
            public string CodeID { get; set; }
            public string CodeText { get; set; }
            public string CodeType { get; set; }
            public string Remark { get; set; }
            public string ParentID { get; set; }
            public string Mode { get; set; }
        }

        public class GetCodeDefData
        {
            public string ID { get; set; }
        }

        public class DeleteCodeDef
        {
            public string ID { get; set; }
        }

        public class GetCodeDef
        {
            /// <summary>
            /// Starts ParentID as "" so that an unset parent filter arrives as an empty string
            /// instead of null. All other properties still start as null.
            /// </summary>
            public GetCodeDef()
            {
                ParentID = "";
            }

            public string CodeID { get; set; }
            public string CodeText { get; set; }
            public string CodeType { get; set; }
            public string ParentID { get; set; }
            public string QuickSearch { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }
    }
}
