-- A few rows to try Toxic3 with: declaration 1 with two detail rows and a photo, declaration 2 with none, declaration 3 accepted in 103.
insert into op_company values ('A1234567', '台灣化學股份有限公司', '臺北市中正區重慶南路一段1號', '王大明', 'A123456789');
insert into op_place values ('P7654321', '台灣化學桃園廠', '桃園市觀音區工業一路2號');
insert into c_toxic values ('001-01', '汞');
insert into c_toxic values ('002-01', '多氯聯苯');
insert into C_county values ('63', '臺北市');
insert into C_county values ('68', '桃園市');
insert into Junk_State values ('1', 'A1234567', 'P7654321', '許可證第00123號', '12', '03', '3456789', '1234', '56', 'lab@example.com',
	'1150305', '001-01', '25', '公斤', '68', '廢棄前已妥善封存', 'p1.jpg', '1');
insert into Junk_State values ('2', 'A1234567', 'P7654321', '許可證第00124號', '3', '02', '2345678', '9876', '1', 'office@example.com',
	'1141120', '002-01', '10', '公升', '63', '', '', '1');
insert into Junk_State_Detail values (1, '1', '001-01', '30', '公斤', '20', '公斤', '一號倉庫', '');
insert into Junk_State_Detail values (2, '1', '002-01', '8', '公升', '5', '公升', '二號倉庫', '密封桶');
insert into Junk_State values ('3', 'A1234567', 'P7654321', '許可證第00098號', '2', '02', '2345678', '9876', '', 'office@example.com',
	'1030110', '001-01', '5', '公斤', '63', '', '', '0');
insert into Junk_Accept values ('3', '同意備查', '1030120', '1030125', '環署毒字第0098號', '環署毒字第0099號', '林小華', '2014-01-20', null, null);
