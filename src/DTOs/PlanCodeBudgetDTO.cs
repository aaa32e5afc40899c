/*
 * Defines a flat, serializable record that carries one plan-code row (the Acod/Apln members)
 * together with one budget row (the Bbgt/B members) and a few money totals. It holds no logic;
 * every member is an auto-property. Value-type keys are plain Int16 or Int32, while optional
 * dates, levels and amounts are Nullable<> and stay null until set.
 */
using System;
using System.Web;


namespace UI.TrlCodeMaintain.Web.DTOs
{
    /// <summary>
    /// [Serializable] allows instances to go through binary serialization, which ViewState and
    /// out-of-process session state need for custom objects.
    /// </summary>
    [Serializable]
    public class PlanCodeBudgetDTO
    {
        /// <summary>
        /// AcodCodeVer, BbgtYear and BbgtNo are not nullable, so an instance that was never filled
        /// reports 0 for them, not null.
        /// </summary>
        public Int16 AcodCodeVer { get; set; }
        public String AplnTrlPlanCode { get; set; }
        public String AplnTrlPlanName { get; set; }
        public String AplnPlanCode { get; set; }
        public String AplnTrlKind { get; set; }
        public Nullable<Int32> AplnLevel { get; set; }
        public Nullable<Int32> AplnLevelEnd { get; set; }
        public String AcodTrlKindCode { get; set; }
        public String AcodPrjNo { get; set; }
        public String AplnAliasNo { get; set; }
        public Nullable<DateTime> AplnModifyDate { get; set; }
        public String AplnModifyPrjNo { get; set; }

        public Int32 BbgtYear { get; set; }
        public Int32 BbgtNo { get; set; }
        public String BbgtMarkUnitNo { get; set; }
        public String BbgtMarkUserNo { get; set; }
        public String BbgtDepCode { get; set; }
        public String BbgtWorkUnitNo { get; set; }
        public Nullable<Int32> BbgtOutlayYear { get; set; }
        public Nullable<Int32> BbgtTrlAppCode { get; set; }
        public String BbgtTrlPlanCode { get; set; }
        public String BbgtSourceCode { get; set; }
        public String bgtInputKind { get; set; }
        public String BbgtAccKind { get; set; }
        public String BbgtBizCode { get; set; }
        public String BbgtKind { get; set; }
        public String BbgtIndepFlag { get; set; }
        /// <summary>
        /// Money members are Nullable&lt;decimal&gt;, so "no amount" (null) stays distinct from an
        /// amount of zero.
        /// </summary>
        public Nullable<decimal> BbgtMoney { get; set; }
        public Nullable<decimal> BbgtFreezeMoney { get; set; }
        public Nullable<DateTime> BbgtDate { get; set; }
        public String BbgtMemo { get; set; }
        public String BPassFlag { get; set; }
        public Nullable<DateTime> BPassDTime { get; set; }
        public String BPassUser { get; set; }
        public Nullable<Int32> BbgsNo { get; set; }
        public Nullable<DateTime> BCreateDTime { get; set; }
        public String BCreateUser { get; set; }
        public Nullable<DateTime> BModifyDTime { get; set; }
        public String BModifyUser { get; set; }
        public Nullable<Int32> BacmYear { get; set; }
        public Nullable<Int32> BacmNo { get; set; }
        public Nullable<Int32> BacmNo1 { get; set; }
        public Nullable<Int32> BacmNo2 { get; set; }
        public Nullable<Int32> BacvNo { get; set; }
        public Nullable<Int32> BacvNo1 { get; set; }
        public Nullable<Int32> BacvNo2 { get; set; }
        public Nullable<decimal> bgtTransferMoneyOld { get; set; }
        public Nullable<decimal> bgtTransferMoney { get; set; }
        public Nullable<decimal> TrlPlanAppBudgetSum { get; set; }
        public Nullable<decimal> ApplyPayMoney { get; set; }
        public Nullable<decimal> BalanceMoney { get; set; }

    }
}
