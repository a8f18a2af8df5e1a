-- 仓库管理数据库结构 (MariaDB / MySQL)
SET NAMES utf8mb4;

CREATE TABLE tab_databasebackup (
  data_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  filename VARCHAR(255),
  filepath VARCHAR(500),
  backup_date VARCHAR(20)
) DEFAULT CHARSET=utf8mb4;
