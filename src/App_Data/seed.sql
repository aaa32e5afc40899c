-- A small data set for the working year 115: two pages of plan codes at PageSize 10.
INSERT INTO codTrlKind VALUES ('1', '考察'), ('2', '開會'), ('3', '研習訓練');
-- Department 050 has no biz code for the year.
INSERT INTO codDepartName VALUES ('10', '秘書室'), ('20', '人事室'), ('30', '會計室'), ('40', '資訊室'), ('050', '政風室'), ('A1', '法制室');
INSERT INTO codDepartBizCode VALUES (115, '10', 'B10'), (115, '20', 'B20'), (115, '30', 'B30'), (115, '40', 'B40'), (115, 'A1', 'BA1');
INSERT INTO codPlanCode VALUES
    (115, 'A', '0', '行政管理', 1, 1), (115, 'A01', '1', '一般行政', 2, 99), (115, 'A02', '1', '人員培訓', 2, 99),
    (115, 'B', '0', '科技發展', 1, 1), (115, 'B01', '1', '研究計畫', 2, 2), (115, 'B0101', '1', '國際合作研究', 3, 99);

INSERT INTO codTrlPlanCode (codCodeVer, plnTrlPlanCode, plnTrlPlanName, plnTrlKind, codPrjNo, codTrlKindCode, plnLevel, plnLevelEnd,
                            plnPlanCode, plnAliasNo, bgtDepCode) VALUES
    (115, 'T001', '赴美國考察行政業務', '029301', 'P001', '1', 1, 99, 'A01', '1', '10'),
    (115, 'T002', '赴日本參加研討會', '029301', 'P002', '2', 1, 99, 'A01', '1', '10'),
    (115, 'T003', '赴大陸參訪交流', '029201', 'P003', '1', 1, 99, 'A02', '1', '20'),
    (115, 'T004', '人員專業訓練', '020102', 'P004', '3', 1, 99, 'A02', '1', '20'),
    (115, 'T005', '赴德國考察科技', '029301', 'P005', '1', 1, 99, 'B0101', '1', '30'),
    (115, 'T006', '赴大陸開會', '029201', 'P006', '2', 1, 99, 'B0101', '1', '30'),
    (115, 'T007', '資訊人員訓練', '020102', 'P007', '3', 1, 99, 'A02', '1', '40'),
    (115, 'T008', '赴韓國參加會議', '029301', 'P008', '2', 1, 99, 'A01', '1', '40'),
    (115, 'T009', '赴法國研習', '029301', 'P009', '3', 1, 99, 'B0101', '1', '10'),
    (115, 'T010', '赴大陸考察', '029201', 'P010', '1', 1, 99, 'A01', '1', '20'),
    (115, 'T011', '會計人員訓練', '020102', 'P011', '3', 1, 99, 'A02', '1', '30'),
    (115, 'T012', '赴英國參加會議', '029301', 'P012', '2', 1, 99, 'B0101', '1', '40');

INSERT INTO bgtTrlBudget (bgtNo, bgtYear, bgtTrlPlanCode, bgtMoney, bgtKind, bgtSourceCode, bgtOutlayYear, bgtDepCode, bgtBizCode, PassFlag)
SELECT ROW_NUMBER() OVER (ORDER BY plnTrlPlanCode), 115, plnTrlPlanCode, 100000, '3', '10', 115, bgtDepCode, 'B' || bgtDepCode, '1'
FROM codTrlPlanCode;

INSERT INTO actPlanApproval (appYear, appTrlPlanCode, appMoney) VALUES (115, 'T001', 60000);

INSERT INTO sysGroup VALUES (1, '出國計畫管理'), (2, '一般使用者');
INSERT INTO sysUser VALUES (1, 'admin', 1), (2, 'guest', 2);
INSERT INTO sysMenuRight VALUES (1, 'TRL01', 'AEDV');
