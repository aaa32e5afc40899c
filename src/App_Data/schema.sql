-- The module's tables. Names are unquoted, so PostgreSQL keeps them in lower case.
DROP TABLE IF EXISTS codTrlKind, codDepartName, codDepartBizCode, codPlanCode, codTrlPlanCode, bgtTrlBudget,
    actPlanApproval, sysGroup, sysUser, sysMenuRight CASCADE;

CREATE TABLE codTrlKind (codTrlKindCode varchar(10) PRIMARY KEY, codTrlKindName varchar(50) NOT NULL);
CREATE TABLE codDepartName (dptCode varchar(10) PRIMARY KEY, dptName varchar(50) NOT NULL);
CREATE TABLE codDepartBizCode (dpzYear smallint, dptCode varchar(10), dpzBizCode varchar(10), PRIMARY KEY (dpzYear, dptCode));

-- The plan-code tree of a code version; plnLevelEnd 99 marks a leaf.
CREATE TABLE codPlanCode (codCodeVer smallint, plnPlanCode varchar(20), plnAliasNo varchar(10), plnPlanName varchar(100),
    plnLevel int, plnLevelEnd int, PRIMARY KEY (codCodeVer, plnPlanCode, plnAliasNo));

CREATE TABLE codTrlPlanCode (codCodeVer smallint, plnTrlPlanCode varchar(20), plnTrlPlanName varchar(100), plnTrlKind varchar(10),
    codPrjNo varchar(20), codTrlKindCode varchar(20), plnLevel int, plnLevelEnd int, plnPlanCode varchar(20), plnAliasNo varchar(10),
    plnModifyDate timestamp, plnModifyPrjNo varchar(20), bgtDepCode varchar(10), PRIMARY KEY (codCodeVer, plnTrlPlanCode));

CREATE TABLE bgtTrlBudget (bgtNo int, bgtYear smallint, bgtTrlPlanCode varchar(20), bgtMoney numeric(12), bgtKind varchar(2),
    bgtSourceCode varchar(4), bgtInputKind varchar(50), bgtOutlayYear smallint, bgtAccKind varchar(2), bgtIndepFlag varchar(2),
    bgtMarkUnitNo varchar(10), bgtMarkUserNo varchar(50), bgtDepCode varchar(10), bgtBizCode varchar(10), PassFlag varchar(2),
    PassDTime timestamp, PassUser varchar(50), CreateDTime timestamp, CreateUser varchar(50), ModifyDTime timestamp,
    ModifyUser varchar(50), PRIMARY KEY (bgtNo, bgtYear));

-- Approval records of travel plans, each using a plan code of its year.
CREATE TABLE actPlanApproval (appNo serial PRIMARY KEY, appYear smallint, appTrlPlanCode varchar(20), appMoney numeric(12));

CREATE TABLE sysGroup (grpNo smallint PRIMARY KEY, grpName varchar(50));
CREATE TABLE sysUser (usrSysNo smallint PRIMARY KEY, usrName varchar(50), grpNo smallint);
CREATE TABLE sysMenuRight (grpNo smallint, menuID varchar(20), mnuMod varchar(20), PRIMARY KEY (grpNo, menuID));

-- A message naming the plan code when its approval records, less record p_appNo and plus p_appMoney,
-- come to more than its budget for the year; '' when they do not.
CREATE OR REPLACE FUNCTION fn_GetTrlPlanAppOverCheckBudget(p_year int, p_planCode text, p_appMoney int, p_appNo int)
RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN COALESCE((SELECT SUM(appMoney) FROM actPlanApproval
                               WHERE appYear = p_year AND appTrlPlanCode = p_planCode AND appNo <> p_appNo), 0) + p_appMoney
                   > COALESCE((SELECT SUM(bgtMoney) FROM bgtTrlBudget WHERE bgtYear = p_year AND bgtTrlPlanCode = p_planCode), 0)
                THEN '計畫代碼 ' || p_planCode || ' 的核定金額已超過預算數！' ELSE '' END
$$;
