-- 仓库管理数据库结构 (MariaDB / MySQL)
SET NAMES utf8mb4;

CREATE TABLE tab_databasebackup (
  data_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  filename VARCHAR(255),
  filepath VARCHAR(500),
  backup_date VARCHAR(20)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_customer (
  customer_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  customer_name VARCHAR(100),
  customer_number VARCHAR(50),
  pact_number VARCHAR(50),
  pact_start VARCHAR(30),
  pact_end VARCHAR(30),
  person_name VARCHAR(50),
  person_phone VARCHAR(50),
  person_email VARCHAR(100),
  storage_address VARCHAR(255),
  storage_area VARCHAR(50),
  customer_state VARCHAR(10) DEFAULT '启用'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_goods (
  goods_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_customer_number VARCHAR(50),
  goods_number VARCHAR(50),
  goods_name VARCHAR(100),
  goods_unit VARCHAR(20),
  goods_spec VARCHAR(50),
  per_unit VARCHAR(50),
  goods_tray VARCHAR(50),
  batch_number VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_group (
  group_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  group_name VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_privilege (
  privilege_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  privilege_name VARCHAR(50),
  privilege_parents INT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_group_privilege (
  group_privilege_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  group_pk INT,
  privilege_pk INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_staff (
  staff_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  staff_number VARCHAR(50),
  staff_name VARCHAR(50),
  staff_password VARCHAR(50),
  fk_group_pk VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_storage (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  storage_area VARCHAR(50),
  storage_id VARCHAR(50),
  storage_usablearea VARCHAR(50),
  storage_type VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_instock (
  instock_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  instock_number VARCHAR(50),
  fk_customer_pk VARCHAR(100),
  fk_staff_pk VARCHAR(50),
  instock_date VARCHAR(30),
  instock_flag VARCHAR(20),
  instock_bz VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_instock_goods (
  instock_goods_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_instock_pk VARCHAR(50),
  fk_goods_pk VARCHAR(50),
  instock_goods_flag VARCHAR(20),
  instock_ydcount INT,
  instock_sdcount INT,
  instock_parent INT DEFAULT 0,
  instock_goods_spec VARCHAR(50),
  instock_taoxiang VARCHAR(50),
  instock_goods_xiehuo VARCHAR(50),
  instock_goods_date VARCHAR(30)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_stock (
  stock_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_goods_pk VARCHAR(50),
  fk_location_pk VARCHAR(50),
  stock_date VARCHAR(30),
  fk_staff_pk VARCHAR(50),
  stock_flag VARCHAR(20),
  loaction_count INT,
  loaction_surplus INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_outstockgood_log (
  outgoods_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  outgoods_name VARCHAR(50),
  outgoods_count INT,
  outgoods_date VARCHAR(30),
  outstock_number VARCHAR(50),
  fk_location_pk VARCHAR(100),
  stock_state VARCHAR(20),
  beizhu VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_outstockform (
  outstock_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  outstock_number VARCHAR(50),
  fk_customer_pk VARCHAR(100),
  fk_staff_pk VARCHAR(50),
  outstock_date VARCHAR(30),
  outstock_count INT,
  outstock_state VARCHAR(20),
  outstock_remark VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_outstock_goods (
  outsock_goods_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_outstock_pk VARCHAR(50),
  fk_goods_pk VARCHAR(50),
  goods_name VARCHAR(100),
  outstock_count INT,
  goods_outcount INT DEFAULT 0,
  outstock_goods_flag VARCHAR(20),
  outstock_date VARCHAR(30),
  outstock_strategy VARCHAR(20),
  outstock_way VARCHAR(20),
  tuopan_count INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_outstrategy (
  outstrategy_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_outstock_number VARCHAR(50),
  fk_goods_number VARCHAR(50),
  fk_instock_date VARCHAR(30),
  fk_storage_pk VARCHAR(50),
  goods_count INT,
  outstrategy_name VARCHAR(20),
  outstrategy_state VARCHAR(20),
  stock_pk INT,
  loaction_surplus INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_move (
  move_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  move_goodsnumber VARCHAR(50),
  move_goodscount INT,
  move_srclocation VARCHAR(50),
  move_tarlocation VARCHAR(50),
  move_staff VARCHAR(50),
  move_date VARCHAR(30)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_movestock (
  movestock_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  movestock_number VARCHAR(50),
  fk_staff_pk VARCHAR(50),
  movestock_date VARCHAR(30),
  movestock_bz VARCHAR(255),
  movestock_state VARCHAR(20)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_movestock_goods (
  movestock_goods_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id VARCHAR(50),
  fk_movestock_pk VARCHAR(50),
  fk_goods_pk VARCHAR(50),
  fk_goodsnub VARCHAR(50),
  movestock_goods_count INT,
  fk_srclocation_pk VARCHAR(50),
  fk_tarlocation_pk VARCHAR(50),
  movestock_goods_flag VARCHAR(20)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_ratesset (
  ratesset_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  customer_pk VARCHAR(50),
  rate_name VARCHAR(50),
  rate_price VARCHAR(50),
  rate_unit VARCHAR(20)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_raterecord (
  raterecord_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  customer_name VARCHAR(100),
  my_date VARCHAR(30),
  cangchudanwei VARCHAR(50),
  cangchufee VARCHAR(50),
  cangchuliuliangfee VARCHAR(50),
  instockdanwei VARCHAR(50),
  instock_chache VARCHAR(50),
  instock_renli VARCHAR(50),
  instock_chacherenli VARCHAR(50),
  taoxiang20 VARCHAR(50),
  taoxiang40 VARCHAR(50),
  oustockdanwei VARCHAR(50),
  outstockrenli VARCHAR(50),
  outstockchache VARCHAR(50),
  outstockchacherenli VARCHAR(50),
  feibiaozhun VARCHAR(50),
  hejifee VARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_unrate (
  unrate_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  customerName VARCHAR(100),
  name VARCHAR(100),
  cratedate VARCHAR(30),
  myamount VARCHAR(50),
  myimage LONGBLOB
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_landsurface (
  picture_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  pictureName VARCHAR(100),
  picturePath VARCHAR(500),
  myimage LONGBLOB
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_volume (
  volume_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  storage_id VARCHAR(50),
  storage_area VARCHAR(50),
  volume_date VARCHAR(30),
  volume_state INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE tab_checkstock (
  checkstock_pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  goodsNumber VARCHAR(50),
  goodsCount INT,
  goodsLoaction VARCHAR(50),
  checkdate VARCHAR(30)
) DEFAULT CHARSET=utf8mb4;
