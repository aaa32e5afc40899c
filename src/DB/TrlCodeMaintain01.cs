using System;
using System.Data;
using ShareTable.Models.DBContext;

namespace DB.TrlCodeMaintain.DAT
{
    /// <summary>The module's reads: plan codes with their budgets, and the checks made before a write.</summary>
    public class TrlCodeMaintain01
    {
        /// <summary>Plan-code columns take the prefix A, budget columns B, as the DTOs name them.</summary>
        private const string PlanCodeBudgetSql = @"SELECT A.codCodeVer AS AcodCodeVer, A.plnTrlPlanCode AS AplnTrlPlanCode, A.plnTrlPlanName AS AplnTrlPlanName,
 A.plnPlanCode AS AplnPlanCode, A.plnTrlKind AS AplnTrlKind, A.plnLevel AS AplnLevel, A.plnLevelEnd AS AplnLevelEnd,
 A.codTrlKindCode AS AcodTrlKindCode, A.codPrjNo AS AcodPrjNo, A.plnAliasNo AS AplnAliasNo, A.plnModifyDate AS AplnModifyDate,
 A.plnModifyPrjNo AS AplnModifyPrjNo, B.bgtYear AS BbgtYear, B.bgtNo AS BbgtNo, B.bgtMarkUnitNo AS BbgtMarkUnitNo,
 B.bgtMarkUserNo AS BbgtMarkUserNo, B.bgtDepCode AS BbgtDepCode, B.bgtOutlayYear AS BbgtOutlayYear, B.bgtTrlPlanCode AS BbgtTrlPlanCode,
 B.bgtSourceCode AS BbgtSourceCode, B.bgtInputKind AS bgtInputKind, B.bgtAccKind AS BbgtAccKind, B.bgtBizCode AS BbgtBizCode,
 B.bgtKind AS BbgtKind, B.bgtIndepFlag AS BbgtIndepFlag, B.bgtMoney AS BbgtMoney, B.PassFlag AS BPassFlag, B.PassDTime AS BPassDTime,
 B.PassUser AS BPassUser, B.CreateDTime AS BCreateDTime, B.CreateUser AS BCreateUser, B.ModifyDTime AS BModifyDTime, B.ModifyUser AS BModifyUser
 FROM codTrlPlanCode A LEFT JOIN bgtTrlBudget B ON B.bgtTrlPlanCode = A.plnTrlPlanCode AND B.bgtYear = A.codCodeVer
 WHERE A.codCodeVer = @p0 ";

        public DataTable getData_codTrlPlanCode(int year)
        {
            return DBFunc.GetDataTable(PlanCodeBudgetSql + "ORDER BY A.plnTrlPlanCode, B.bgtNo", year);
        }

        public DataTable getData_codTrlPlanCodeByKey(int codCodeVer, string plnTrlPlanCode, int bgtYear, int bgtNo)
        {
            return DBFunc.GetDataTable(PlanCodeBudgetSql + "AND A.plnTrlPlanCode = @p1 AND B.bgtYear = @p2 AND B.bgtNo = @p3",
                                       codCodeVer, plnTrlPlanCode, bgtYear, bgtNo);
        }

        /// <summary>How many plan codes of the year have this code.</summary>
        public int chk_have_codTrlPlanCodeData(int year, string plnTrlPlanCode)
        {
            return Convert.ToInt32(DBFunc.GetScalar("SELECT COUNT(*) FROM codTrlPlanCode WHERE codCodeVer = @p0 AND plnTrlPlanCode = @p1", year, plnTrlPlanCode));
        }

        /// <summary>The next budget number of the year: the highest plus one, 1 for the first.</summary>
        public int get_MaxbgtNo(int year)
        {
            return Convert.ToInt32(DBFunc.GetScalar("SELECT COALESCE(MAX(bgtNo), 0) + 1 FROM bgtTrlBudget WHERE bgtYear = @p0", year));
        }

        /// <summary>The departments' biz codes of the year: columns dptCode and dpzBizCode.</summary>
        public DataTable getData_bgtBizCode(int year)
        {
            return DBFunc.GetDataTable("SELECT dptCode, dpzBizCode FROM codDepartBizCode WHERE dpzYear = @p0", year);
        }

        /// <summary>How many approval records use the plan code.</summary>
        public int chk_have_actPlanApprovalData(int codCodeVer, string plnTrlPlanCode)
        {
            return Convert.ToInt32(DBFunc.GetScalar("SELECT COUNT(*) FROM actPlanApproval WHERE appYear = @p0 AND appTrlPlanCode = @p1", codCodeVer, plnTrlPlanCode));
        }

        /// <summary>The message of fn_GetTrlPlanAppOverCheckBudget; "" when the plan code is within its budget.</summary>
        public string Get_fn_GetTrlPlanAppOverCheckBudget(int year, string plnTrlPlanCode, int appMoney, int appNo)
        {
            return Convert.ToString(DBFunc.GetScalar("SELECT fn_GetTrlPlanAppOverCheckBudget(@p0, @p1, @p2, @p3)", year, plnTrlPlanCode, appMoney, appNo));
        }
    }
}
