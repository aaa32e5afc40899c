/*
 * Data access for the plan-code form's lookup lists and its two written tables. The lookup DAOs
 * read whole tables through DBFunc and map them by column name; their Dispose does nothing.
 * codTrlPlanCodeDAO and bgtTrlBudgetDAO inherit DBTable, where getData loads and tracks one row by
 * its key, and Add, Del and Save from the base write changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;
using ShareTable.Models.DBContext;

namespace ShareTable.DAO
{
    public class sysMenuBaseDAO : IDisposable
    {
        /// <summary>The rights of the user's group on the menu; "" when it has none.</summary>
        public string checkMenu(string menuID, short userSysNo)
        {
            // When no row matches, ExecuteScalar returns null and Convert.ToString turns it into
            // "", which basePage.Mod treats as no rights. A null menuID is sent as "".
            return Convert.ToString(DBFunc.GetScalar(
                "SELECT R.mnuMod FROM sysUser U JOIN sysMenuRight R ON R.grpNo = U.grpNo WHERE U.usrSysNo = @p0 AND R.menuID = @p1",
                userSysNo, menuID ?? ""));
        }

        public void Dispose() { }
    }

    public class codTrlKindDAO : IDisposable
    {
        public List<codTrlKind> getList()
        {
            return DBFunc.ToIList<codTrlKind>(DBFunc.GetDataTable("SELECT codTrlKindCode, codTrlKindName FROM codTrlKind ORDER BY codTrlKindCode")).ToList();
        }

        public void Dispose() { }
    }

    public class codDepartNameDAO : IDisposable
    {
        public List<codDepartName> getList()
        {
            return DBFunc.ToIList<codDepartName>(DBFunc.GetDataTable("SELECT dptCode, dptName FROM codDepartName ORDER BY dptCode")).ToList();
        }

        public void Dispose() { }
    }

    public class codPlanCodeDAO : IDisposable
    {
        /// <summary>A node of the plan-code tree; plnLevelEnd 99 marks a leaf.</summary>
        public class codPlanCodeView
        {
            public string plnPlanCode { get; set; }
            public string plnAliasNo { get; set; }
            public string plnPlanName { get; set; }
            public int plnLevel { get; set; }
            public int plnLevelEnd { get; set; }
        }

        /// <summary>The code version's plan-code tree, each node after its parent.</summary>
        public List<codPlanCodeView> getList(short codCodeVer)
        {
            return DBFunc.ToIList<codPlanCodeView>(DBFunc.GetDataTable(
                "SELECT plnPlanCode, plnAliasNo, plnPlanName, plnLevel, plnLevelEnd FROM codPlanCode WHERE codCodeVer = @p0 ORDER BY plnPlanCode, plnAliasNo",
                codCodeVer)).ToList();
        }

        public void Dispose() { }
    }

    public class codTrlPlanCodeDAO : DBTable<codTrlPlanCode>
    {
        public codTrlPlanCodeDAO() : base("codTrlPlanCode", "codCodeVer", "plnTrlPlanCode") { }

        public codTrlPlanCode getData(short codCodeVer, string plnTrlPlanCode)
        {
            // null when no row matches; only a found row is tracked for Save's UPDATE.
            return Find(codCodeVer, plnTrlPlanCode);
        }
    }

    public class bgtTrlBudgetDAO : DBTable<bgtTrlBudget>
    {
        /// <summary>
        /// The key order is bgtNo then bgtYear, so getData and Find take the number first, unlike
        /// TrlCodeMaintain01's year-first methods.
        /// </summary>
        public bgtTrlBudgetDAO() : base("bgtTrlBudget", "bgtNo", "bgtYear") { }

        public bgtTrlBudget getData(int bgtNo, short bgtYear)
        {
            return Find(bgtNo, bgtYear);
        }
    }
}
