/*
 * Plain row classes whose property names match database columns, so DBFunc.ToIList fills them by
 * column name and DBTable builds its INSERT, UPDATE and key lookups from their properties.
 * codTrlPlanCode and bgtTrlBudget are the two tables the module writes; codTrlKind and
 * codDepartName are lookup lists. None overrides Equals, so DBTable tracks their instances by
 * reference.
 */
using System;

namespace DBModel
{
    /// <summary>A travel plan code of a code version (the working year). Key: codCodeVer, plnTrlPlanCode.</summary>
    public class codTrlPlanCode
    {
        /// <summary>
        /// The two key properties match, ignoring case, the key names that codTrlPlanCodeDAO passes
        /// to DBTable.
        /// </summary>
        public short codCodeVer { get; set; }
        public string plnTrlPlanCode { get; set; }
        public string plnTrlPlanName { get; set; }
        public string plnTrlKind { get; set; }
        public string codPrjNo { get; set; }
        public string codTrlKindCode { get; set; }
        public int plnLevel { get; set; }
        public int plnLevelEnd { get; set; }
        public string plnPlanCode { get; set; }
        public string plnAliasNo { get; set; }
        public DateTime? plnModifyDate { get; set; }
        public string plnModifyPrjNo { get; set; }
        public string bgtDepCode { get; set; }
    }

    /// <summary>A budget row of a plan code. Key: bgtNo, bgtYear.</summary>
    public class bgtTrlBudget
    {
        /// <summary>
        /// TrlCodeMaintain01.get_MaxbgtNo gives the next value as the year's highest plus one.
        /// </summary>
        public int bgtNo { get; set; }
        public short bgtYear { get; set; }
        public string bgtTrlPlanCode { get; set; }
        /// <summary>
        /// The nullable types let ToIList leave a DBNull column as null instead of converting it.
        /// </summary>
        public decimal? bgtMoney { get; set; }
        public string bgtKind { get; set; }
        public string bgtSourceCode { get; set; }
        public string bgtInputKind { get; set; }
        public short? bgtOutlayYear { get; set; }
        public string bgtAccKind { get; set; }
        public string bgtIndepFlag { get; set; }
        public string bgtMarkUnitNo { get; set; }
        public string bgtMarkUserNo { get; set; }
        public string bgtDepCode { get; set; }
        public string bgtBizCode { get; set; }
        public string PassFlag { get; set; }
        public DateTime? PassDTime { get; set; }
        public string PassUser { get; set; }
        public DateTime? CreateDTime { get; set; }
        public string CreateUser { get; set; }
        public DateTime? ModifyDTime { get; set; }
        public string ModifyUser { get; set; }
    }

    /// <summary>
    /// Filled by codTrlKindDAO.getList from the two columns of the same names.
    /// </summary>
    public class codTrlKind
    {
        public string codTrlKindCode { get; set; }
        public string codTrlKindName { get; set; }
    }

    public class codDepartName
    {
        public string dptCode { get; set; }
        public string dptName { get; set; }
    }
}
