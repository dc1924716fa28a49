-- 替身：SQL Server 配置库的 SQLite 版本，由 DbHelper 在首次使用时建立。
-- sys_procedure 保存各存储过程的 SELECT 语句，按 Seq 顺序各得一个结果表。
CREATE TABLE sys_procedure (ProcName TEXT, Seq INTEGER, SqlText TEXT);
INSERT INTO sys_procedure VALUES ('SP_Pro_getMachine', 1, 'SELECT ID, machinename FROM T_BD_Machine WHERE ID = @MachineID');
INSERT INTO sys_procedure VALUES ('SP_Pro_getMachine', 2, 'SELECT StationID, StationName, TableName, paraCount, Type_Class, PLCName, PLCBlock, IsNGStation FROM T_BD_Station WHERE MachineID = @MachineID ORDER BY StationID');
INSERT INTO sys_procedure VALUES ('SP_Pro_getStationInfo', 1, 'SELECT * FROM T_BD_Station WHERE StationID = @StationID');

-- 机台
CREATE TABLE T_BD_Machine (ID INTEGER PRIMARY KEY, machinename TEXT);
INSERT INTO T_BD_Machine VALUES (1, '1号压缩机装配机');

-- 工位，2号工位的前工位为1号工位
CREATE TABLE T_BD_Station (StationID INTEGER PRIMARY KEY, StationCode TEXT, StationName TEXT, TableName TEXT, PreTableName TEXT,
    paraCount INTEGER, Type_Class TEXT, LineID TEXT, barcodeHead TEXT, LineTypeFlag INTEGER, PLCName TEXT, PLCBlock INTEGER,
    IsNGStation INTEGER, MachineID INTEGER);
INSERT INTO T_BD_Station VALUES (1, 'ST01', '壳体压装', 'T_Data_ST01', NULL, 2, 'CommonStation', 'L01', 'YS', 1, 'PLC1', 100, 0, 1);
INSERT INTO T_BD_Station VALUES (2, 'ST02', '气密检测', 'T_Data_ST02', 'T_Data_ST01', 2, 'CommonStation', 'L01', 'YS', 1, 'PLC1', 101, 1, 1);

-- 机种
CREATE TABLE T_BD_ProductInfo (ProductType TEXT, ProductName TEXT);
INSERT INTO T_BD_ProductInfo VALUES ('3', 'RA-110');
INSERT INTO T_BD_ProductInfo VALUES ('5', 'RS-220');
CREATE TABLE sys_dict_data (dict_type TEXT, dict_value TEXT, dict_label TEXT);
INSERT INTO sys_dict_data VALUES ('productType', '3', '旋转式压缩机');
INSERT INTO sys_dict_data VALUES ('productType', '5', '涡旋式压缩机');

-- 工位数据表
CREATE TABLE T_Data_ST01 (ID INTEGER PRIMARY KEY AUTOINCREMENT, RFIDNo TEXT, ProductBarcode TEXT, MaterialBarcode TEXT,
    machineID INTEGER, ProductOkNg INTEGER, SaveTime TEXT, Para1 TEXT, Para2 TEXT);
CREATE TABLE T_Data_ST02 (ID INTEGER PRIMARY KEY AUTOINCREMENT, RFIDNo TEXT, ProductBarcode TEXT, MaterialBarcode TEXT,
    machineID INTEGER, ProductOkNg INTEGER, SaveTime TEXT, Para1 TEXT, Para2 TEXT);

-- 报警记录
CREATE TABLE T_AlarmRecord (ID INTEGER PRIMARY KEY AUTOINCREMENT, AlarmUnit INTEGER, AlarmIndex INTEGER, AlarmString TEXT, AlarmTime TEXT);
