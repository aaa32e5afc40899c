/*
 * Carries one flat record of plan-code and budget values as plain get/set properties, with no
 * logic, validation or rules between properties. The properties fall into groups by their name
 * prefixes, and the last four amounts stand apart from the rest.
 */
using System;

namespace UI.TrlCodeMaintain.Web.DTOs
{
    /// <summary>
    /// Marks the class for runtime serialization of all its fields, so any property added later
    /// needs a serializable type, or serializing an instance fails.
    /// </summary>
    [Serializable]
    public class PlanCodeBudgetDTO_M
    {
        /// <summary>
        /// A plain short defaults to 0 when never set, so a missing value can't be told apart from
        /// 0, unlike the Nullable properties.
        /// </summary>
        public short AcodCodeVer { get; set; }
        public string AplnTrlPlanCode { get; set; }
        public string AplnTrlPlanName { get; set; }
        public string AplnPlanCode { get; set; }
        public string AplnTrlKind { get; set; }
        public Nullable<int> AplnLevel { get; set; }
        public Nullable<int> AplnLevelEnd { get; set; }
        public string AcodTrlKindCode { get; set; }
        public string AcodPrjNo { get; set; }
        public string AplnAliasNo { get; set; }
        public Nullable<System.DateTime> AplnModifyDate { get; set; }
        public string AplnModifyPrjNo { get; set; }
        /// <summary>
        /// BbgtYear and BbgtNo are also non-nullable and read as 0 when unassigned.
        /// </summary>
        public int BbgtYear { get; set; }
        public int BbgtNo { get; set; }
        public string BbgtMarkUnitNo { get; set; }
        public string BbgtMarkUserNo { get; set; }
        public string BbgtDepCode { get; set; }
        public string BbgtWorkUnitNo { get; set; }
        public Nullable<int> BbgtOutlayYear { get; set; }
        public Nullable<int> BbgtTrlAppCode { get; set; }
        public string BbgtSourceCode { get; set; }
        /// <summary>
        /// Renaming this lowercase-starting property changes the member name that any name-based
        /// serializer or binding sees.
        /// </summary>
        public string bgtInputKind { get; set; }
        public string BbgtBgtSourceCode { get; set; }
        public string BbgtAccKind { get; set; }
        public string BbgtBizCode { get; set; }
        public string BbgtKind { get; set; }
        public string BbgtIndepFlag { get; set; }
        /// <summary>
        /// Null here means no amount, which is distinct from a zero amount.
        /// </summary>
        public Nullable<decimal> BbgtMoney { get; set; }
        public Nullable<decimal> BbgtFreezeMoney { get; set; }
        public Nullable<System.DateTime> BbgtDate { get; set; }
        public string BbgtMemo { get; set; }
        public string BPassFlag { get; set; }
        public Nullable<System.DateTime> BPassDTime { get; set; }
        public string BPassUser { get; set; }
        public Nullable<int> BbgsNo { get; set; }
        public Nullable<System.DateTime> BCreateDTime { get; set; }
        public string BCreateUser { get; set; }
        public Nullable<System.DateTime> BModifyDTime { get; set; }
        public string BModifyUser { get; set; }
        public Nullable<int> BacmYear { get; set; }
        public Nullable<int> BacmNo { get; set; }
        public Nullable<int> BacmNo1 { get; set; }
        public Nullable<int> BacmNo2 { get; set; }
        public Nullable<int> BacvNo { get; set; }
        public Nullable<int> BacvNo1 { get; set; }
        public Nullable<int> BacvNo2 { get; set; }

        /// <summary>
        /// None of these four amounts is computed from other properties; each holds only what the
        /// caller assigns.
        /// </summary>
        public Nullable<decimal> bgtTransferMoney { get; set; }
        public Nullable<decimal> TrlPlanAppBudgetSum { get; set; }
        public Nullable<decimal> ApplyPayMoney { get; set; }
        public Nullable<decimal> BalanceMoney { get; set; }

    }
}
