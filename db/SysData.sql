-- 系統資料：功能選單(權限與參數)，以及頁面連線用的帳號
CREATE DATABASE IF NOT EXISTS SysData CHARACTER SET utf8mb4;
USE SysData;
CREATE TABLE IF NOT EXISTS SysMenu (
    PK_MnuNo VARCHAR(20) NOT NULL PRIMARY KEY,
    mnuMode VARCHAR(200) NOT NULL DEFAULT ''
);
INSERT IGNORE INTO SysMenu (PK_MnuNo, mnuMode) VALUES ('GBA027', 'FileNameInitLen=2');
CREATE USER IF NOT EXISTS 'gba'@'localhost' IDENTIFIED BY 'gba027';
GRANT SELECT ON SysData.* TO 'gba'@'localhost';
