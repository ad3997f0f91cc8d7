-- Toxic3's tables: what the page's SQL reads and writes. Junk_Time, Accept_Date and Dispatch_Date are ROC dates, yyyMMdd.
create table Junk_State (ID varchar(20) primary key, C_No varchar(20), Place_No varchar(20), Per_No varchar(50), Place_Action varchar(10),
	contact_tel1 varchar(5), contact_tel2 varchar(10), contact_tel3 varchar(10), contact_tel4 varchar(10), Email varchar(100),
	Junk_Time varchar(7), Junk_Toxic varchar(20), Junk_Amount varchar(20), Junk_Unit nvarchar(10), Junk_City varchar(5),
	note nvarchar(2000), photo_name varchar(100), Edit_state varchar(1));
create table Junk_State_Detail (autoid int primary key, ID varchar(20), Toxic_No varchar(20), Toxic_Quantity varchar(20), Toxic_Unit nvarchar(10),
	Junk_Amount varchar(20), Junk_Unit nvarchar(10), Junk_Place nvarchar(100), Note nvarchar(200));
create table op_company (C_no varchar(20) primary key, Comp_Name nvarchar(100), Add3 nvarchar(200), boss nvarchar(50), Boss_ID varchar(10));
create table op_place (Place_No varchar(20) primary key, Comp_Name nvarchar(100), Add3 nvarchar(200));
create table c_toxic (Toxic_no varchar(20) primary key, cname nvarchar(100));
create table C_county (county_Co varchar(5) primary key, County_na nvarchar(20));
create table Junk_Accept (Junk_ID varchar(20) primary key, Junk_Opinion nvarchar(500), Accept_Date varchar(7), Dispatch_Date varchar(7),
	Accept_No1 nvarchar(50), Accept_No2 nvarchar(50), Creat_Name nvarchar(50), Creat_Date datetime, Edit_Name nvarchar(50), Edit_Date datetime);
