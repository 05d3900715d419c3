-- Sylavel database schema (T-SQL, SQL Server). Every table and column that the project's SQL names.
CREATE TABLE [_sys_Account] ([sys_createdate] DATETIME NULL, [sys_createuser] NVARCHAR(50) NULL, [sys_updatedate] DATETIME NULL, [sys_updateuser] NVARCHAR(50) NULL,
    [Status] NVARCHAR(10) NULL, [UserId] NVARCHAR(50) NOT NULL PRIMARY KEY, [Account] NVARCHAR(100) NULL, [Token] NVARCHAR(MAX) NULL, [PrivateKey] NVARCHAR(MAX) NULL, [PublicKey] NVARCHAR(MAX) NULL);
CREATE TABLE [_sys_Roles] ([Id] NVARCHAR(50) NOT NULL PRIMARY KEY, [DisplayName] NVARCHAR(100) NULL, [Name] NVARCHAR(100) NULL, [NormalizeName] NVARCHAR(100) NULL, [Status] NVARCHAR(10) NULL);
CREATE TABLE [_sys_AccountRole] ([RoleID] NVARCHAR(50) NULL, [UserID] NVARCHAR(50) NULL);
CREATE TABLE [_sys_BasicMember] ([UserId] NVARCHAR(50) NOT NULL PRIMARY KEY, [Name] NVARCHAR(100) NULL, [EngName] NVARCHAR(100) NULL, [Tel] NVARCHAR(50) NULL, [Phone] NVARCHAR(50) NULL,
    [Email] NVARCHAR(200) NULL, [ZipCode] NVARCHAR(10) NULL, [CityId] NVARCHAR(10) NULL, [AreaId] NVARCHAR(10) NULL, [Address] NVARCHAR(200) NULL, [AddressLine] NVARCHAR(300) NULL,
    [Birthday] DATETIME NULL, [IdNo] NVARCHAR(20) NULL, [Gender] NVARCHAR(10) NULL);
CREATE TABLE [_sys_MemberImage] ([UserID] NVARCHAR(50) NULL, [ImagePath] NVARCHAR(300) NULL, [ImageUrl] NVARCHAR(300) NULL);
CREATE TABLE [_sys_LoginLog] ([UserId] NVARCHAR(50) NULL, [Type] NVARCHAR(20) NULL, [Time] DATETIME NULL, [IpAddress] NVARCHAR(50) NULL);
CREATE TABLE [_sys_Pages] ([Id] NVARCHAR(50) NOT NULL PRIMARY KEY, [Name] NVARCHAR(100) NULL, [Kind] NVARCHAR(10) NULL, [Icon] NVARCHAR(100) NULL, [Url] NVARCHAR(300) NULL,
    [ParentId] NVARCHAR(50) NULL, [Sort] INT NULL, [Remark] NVARCHAR(300) NULL, [Status] NVARCHAR(10) NULL);
CREATE TABLE [_sys_RolePages] ([PageID] NVARCHAR(50) NULL, [RoleID] NVARCHAR(50) NULL);
CREATE TABLE [CodeDef] ([sys_id] INT IDENTITY(1,1) PRIMARY KEY, [sys_createdate] DATETIME NULL, [sys_createuser] NVARCHAR(50) NULL, [sys_updatedate] DATETIME NULL, [sys_updateuser] NVARCHAR(50) NULL,
    [sys_Status] INT NULL, [ParentID] INT NULL, [CodeType] NVARCHAR(50) NULL, [CodeID] NVARCHAR(50) NULL, [CodeText] NVARCHAR(200) NULL, [Remark] NVARCHAR(300) NULL);
CREATE TABLE [City] ([Id] INT NOT NULL PRIMARY KEY, [Name] NVARCHAR(20) NULL);
CREATE TABLE [Area] ([Id] INT NOT NULL PRIMARY KEY, [CityId] INT NOT NULL, [Name] NVARCHAR(20) NULL, [ZipCode] NVARCHAR(10) NULL);
CREATE TABLE [Member] ([ID] NVARCHAR(50) NULL, [UserId] NVARCHAR(50) NULL, [CompanyID] NVARCHAR(50) NULL, [RecommendCode] NVARCHAR(50) NULL, [ReferrerUserID] NVARCHAR(50) NULL,
    [RankID] NVARCHAR(50) NULL, [ParentUserId] NVARCHAR(50) NULL, [BuyParentUserId] NVARCHAR(50) NULL, [Name] NVARCHAR(100) NULL, [IdentityCategory] NVARCHAR(50) NULL,
    [NpwpNumber] NVARCHAR(50) NULL, [CountryID] NVARCHAR(50) NULL, [Birthday] DATETIME NULL, [Gender] NVARCHAR(10) NULL, [JoinDate] DATETIME NULL, [ExpiryDate] DATETIME NULL,
    [AdjustmentID] NVARCHAR(50) NULL, [RecommendID] NVARCHAR(50) NULL, [Email] NVARCHAR(200) NULL, [Phone] NVARCHAR(50) NULL, [Tel1] NVARCHAR(50) NULL, [Tel2] NVARCHAR(50) NULL,
    [City] NVARCHAR(50) NULL, [Area] NVARCHAR(50) NULL, [Address] NVARCHAR(200) NULL, [AddressLine] NVARCHAR(300) NULL, [City2] NVARCHAR(50) NULL, [Area2] NVARCHAR(50) NULL,
    [Address2] NVARCHAR(200) NULL, [AddressLine2] NVARCHAR(300) NULL, [Remark] NVARCHAR(300) NULL, [sys_updatedate] DATETIME NULL, [sys_updateuser] NVARCHAR(50) NULL, [sys_Status] NVARCHAR(10) NULL);
CREATE TABLE [MemberAddress] ([MemberID] NVARCHAR(50) NULL, [Person] NVARCHAR(100) NULL, [Phone] NVARCHAR(50) NULL, [City] NVARCHAR(50) NULL, [Area] NVARCHAR(50) NULL,
    [Address] NVARCHAR(200) NULL, [Remark] NVARCHAR(300) NULL);
CREATE TABLE [MemberPointsTable] ([UserId] NVARCHAR(50) NOT NULL PRIMARY KEY, [Bonus] DECIMAL(18,2) NULL, [PV] DECIMAL(18,2) NULL, [ReferBonus] DECIMAL(18,2) NULL);
CREATE TABLE [Member_TestData] ([UserId] NVARCHAR(50) NULL, [Category] NVARCHAR(50) NULL, [Type] NVARCHAR(50) NULL, [sys_createdate] DATETIME NULL, [Value] DECIMAL(18,2) NULL, [Status] NVARCHAR(10) NULL);
CREATE TABLE [Category_TypeMapping] ([Category] NVARCHAR(50) NULL, [Type] NVARCHAR(50) NULL);
CREATE TABLE [Person_Rank] ([RoleID] NVARCHAR(50) NULL, [RankName] NVARCHAR(100) NULL);
CREATE TABLE [Member_BroadCast] ([ID] NVARCHAR(50) NULL, [BuyParentUserId] NVARCHAR(50) NULL, [BonusProfit] DECIMAL(18,2) NULL);
CREATE TABLE [Member_BonusPoints] ([ID] NVARCHAR(50) NULL, [TotalPoint] DECIMAL(18,2) NULL, [SettlePoint] DECIMAL(18,2) NULL);
CREATE TABLE [Orders] ([sys_createdate] DATETIME NULL, [sys_createuser] NVARCHAR(50) NULL, [sys_updatedate] DATETIME NULL, [sys_updateuser] NVARCHAR(50) NULL, [Status] NVARCHAR(10) NULL,
    [ID] NVARCHAR(20) NOT NULL PRIMARY KEY, [UserID] NVARCHAR(50) NULL, [Phone2] NVARCHAR(50) NULL, [Tel2] NVARCHAR(50) NULL, [BuyUserName] NVARCHAR(100) NULL, [UserName] NVARCHAR(100) NULL,
    [City] NVARCHAR(10) NULL, [Area] NVARCHAR(10) NULL, [Address] NVARCHAR(200) NULL, [AddressLine] NVARCHAR(300) NULL, [Phone] NVARCHAR(50) NULL, [Phone3] NVARCHAR(50) NULL,
    [Tel] NVARCHAR(50) NULL, [Price] DECIMAL(18,2) NULL, [VMAccount] NVARCHAR(20) NULL);
CREATE TABLE [Order_Details] ([sys_id] INT IDENTITY(1,1) PRIMARY KEY, [OrderID] NVARCHAR(20) NULL, [ProductID] NVARCHAR(50) NULL, [ProductName] NVARCHAR(200) NULL, [Count] INT NULL,
    [Price] DECIMAL(18,2) NULL, [Category] NVARCHAR(50) NULL, [CompanyID] NVARCHAR(50) NULL, [Company] NVARCHAR(100) NULL, [PurchaseUnit] NVARCHAR(50) NULL,
    [PurchasePrice] DECIMAL(18,2) NULL, [SaleUnit] NVARCHAR(50) NULL, [SalePlace] NVARCHAR(50) NULL, [Status] NVARCHAR(10) NULL, [FreightName] NVARCHAR(100) NULL,
    [FreightNo] NVARCHAR(100) NULL, [getProductDate] DATETIME NULL);
CREATE TABLE [UploadExcel] ([ID] INT IDENTITY(1,1) PRIMARY KEY, [sys_createdate] DATETIME NULL, [UserID] NVARCHAR(50) NULL, [ExcelName] NVARCHAR(200) NULL, [ExcelPath] NVARCHAR(300) NULL);
CREATE TABLE [UploadExcel_Details] ([UploadID] INT NULL, [OrderID] NVARCHAR(20) NULL, [VMAccount] NVARCHAR(20) NULL, [Date] DATETIME NULL, [EffectiveDate] DATETIME NULL,
    [Description] NVARCHAR(300) NULL, [Description2] NVARCHAR(300) NULL, [Expend] DECIMAL(18,2) NULL, [Credit] DECIMAL(18,2) NULL);
CREATE TABLE [Products] ([sys_createuser] NVARCHAR(50) NULL, [sys_createdate] DATETIME NULL, [sys_updateuser] NVARCHAR(50) NULL, [sys_updatedate] DATETIME NULL, [Status] NVARCHAR(10) NULL,
    [ID] NVARCHAR(50) NOT NULL PRIMARY KEY, [No] NVARCHAR(50) NULL, [Name] NVARCHAR(200) NULL, [EngName] NVARCHAR(200) NULL, [CategoryID] NVARCHAR(50) NULL, [CompanyID] NVARCHAR(50) NULL,
    [StartTime] DATETIME NULL, [CloseTime] DATETIME NULL, [DiscountPrice] DECIMAL(18,2) NULL, [Price] DECIMAL(18,2) NULL, [Cost] DECIMAL(18,2) NULL, [IntroducerID] NVARCHAR(50) NULL,
    [LimitCount] INT NULL, [Description] NVARCHAR(MAX) NULL, [Slogan] NVARCHAR(300) NULL, [PlatformProfit] INT NULL, [BonusProfit] DECIMAL(18,2) NULL);
CREATE TABLE [Products_History] ([sys_updateuser] NVARCHAR(50) NULL, [sys_updatedate] DATETIME NULL, [Status] NVARCHAR(10) NULL, [StatusDescript] NVARCHAR(300) NULL, [ID] NVARCHAR(50) NULL,
    [ProductID] NVARCHAR(50) NULL, [No] NVARCHAR(50) NULL, [Name] NVARCHAR(200) NULL, [EngName] NVARCHAR(200) NULL, [CategoryID] NVARCHAR(50) NULL, [CompanyID] NVARCHAR(50) NULL,
    [StartTime] DATETIME NULL, [CloseTime] DATETIME NULL, [DiscountPrice] DECIMAL(18,2) NULL, [Price] DECIMAL(18,2) NULL, [Cost] DECIMAL(18,2) NULL, [IntroducerID] NVARCHAR(50) NULL,
    [LimitCount] INT NULL, [Description] NVARCHAR(MAX) NULL, [Slogan] NVARCHAR(300) NULL);
CREATE TABLE [ProductsHistory_Videos] ([HistoryID] NVARCHAR(50) NULL, [YoutubeUrl] NVARCHAR(300) NULL);
CREATE TABLE [ProductsHistory_Images] ([HistoryID] NVARCHAR(50) NULL, [ImageUrl] NVARCHAR(300) NULL, [ImagePath] NVARCHAR(300) NULL);
CREATE TABLE [Product_Images] ([ProductID] NVARCHAR(50) NULL, [ImageUrl] NVARCHAR(300) NULL, [ImagePath] NVARCHAR(300) NULL);
CREATE TABLE [Product_Videos] ([ProductID] NVARCHAR(50) NULL, [YoutubeUrl] NVARCHAR(300) NULL);
CREATE TABLE [Supplier] ([ID] NVARCHAR(50) NOT NULL PRIMARY KEY, [Name] NVARCHAR(100) NULL);

-- Taiwan's cities and counties, and their districts with their 3-digit zip codes.
INSERT INTO [City] ([Id],[Name]) VALUES
(1,N'臺北市'),
(2,N'基隆市'),
(3,N'新北市'),
(4,N'連江縣'),
(5,N'宜蘭縣'),
(6,N'新竹市'),
(7,N'新竹縣'),
(8,N'桃園市'),
(9,N'苗栗縣'),
(10,N'臺中市'),
(11,N'彰化縣'),
(12,N'南投縣'),
(13,N'嘉義市'),
(14,N'嘉義縣'),
(15,N'雲林縣'),
(16,N'臺南市'),
(17,N'高雄市'),
(18,N'澎湖縣'),
(19,N'金門縣'),
(20,N'屏東縣'),
(21,N'臺東縣'),
(22,N'花蓮縣');
INSERT INTO [Area] ([Id],[CityId],[Name],[ZipCode]) VALUES
(1,1,N'中正區','100'), (2,1,N'大同區','103'), (3,1,N'中山區','104'), (4,1,N'松山區','105'), (5,1,N'大安區','106'), (6,1,N'萬華區','108'),
(7,1,N'信義區','110'), (8,1,N'士林區','111'), (9,1,N'北投區','112'), (10,1,N'內湖區','114'), (11,1,N'南港區','115'), (12,1,N'文山區','116'),
(13,2,N'仁愛區','200'), (14,2,N'信義區','201'), (15,2,N'中正區','202'), (16,2,N'中山區','203'), (17,2,N'安樂區','204'), (18,2,N'暖暖區','205'),
(19,2,N'七堵區','206'), (20,3,N'萬里區','207'), (21,3,N'金山區','208'), (22,3,N'板橋區','220'), (23,3,N'汐止區','221'), (24,3,N'深坑區','222'),
(25,3,N'石碇區','223'), (26,3,N'瑞芳區','224'), (27,3,N'平溪區','226'), (28,3,N'雙溪區','227'), (29,3,N'貢寮區','228'), (30,3,N'新店區','231'),
(31,3,N'坪林區','232'), (32,3,N'烏來區','233'), (33,3,N'永和區','234'), (34,3,N'中和區','235'), (35,3,N'土城區','236'), (36,3,N'三峽區','237'),
(37,3,N'樹林區','238'), (38,3,N'鶯歌區','239'), (39,3,N'三重區','241'), (40,3,N'新莊區','242'), (41,3,N'泰山區','243'), (42,3,N'林口區','244'),
(43,3,N'蘆洲區','247'), (44,3,N'五股區','248'), (45,3,N'八里區','249'), (46,3,N'淡水區','251'), (47,3,N'三芝區','252'), (48,3,N'石門區','253'),
(49,4,N'南竿鄉','209'), (50,4,N'北竿鄉','210'), (51,4,N'莒光鄉','211'), (52,4,N'東引鄉','212'), (53,5,N'宜蘭市','260'), (54,5,N'頭城鎮','261'),
(55,5,N'礁溪鄉','262'), (56,5,N'壯圍鄉','263'), (57,5,N'員山鄉','264'), (58,5,N'羅東鎮','265'), (59,5,N'三星鄉','266'), (60,5,N'大同鄉','267'),
(61,5,N'五結鄉','268'), (62,5,N'冬山鄉','269'), (63,5,N'蘇澳鎮','270'), (64,5,N'南澳鄉','272'), (65,6,N'東區','300'), (66,6,N'北區','300'),
(67,6,N'香山區','300'), (68,7,N'竹北市','302'), (69,7,N'湖口鄉','303'), (70,7,N'新豐鄉','304'), (71,7,N'新埔鎮','305'), (72,7,N'關西鎮','306'),
(73,7,N'芎林鄉','307'), (74,7,N'寶山鄉','308'), (75,7,N'竹東鎮','310'), (76,7,N'五峰鄉','311'), (77,7,N'橫山鄉','312'), (78,7,N'尖石鄉','313'),
(79,7,N'北埔鄉','314'), (80,7,N'峨眉鄉','315'), (81,8,N'中壢區','320'), (82,8,N'平鎮區','324'), (83,8,N'龍潭區','325'), (84,8,N'楊梅區','326'),
(85,8,N'新屋區','327'), (86,8,N'觀音區','328'), (87,8,N'桃園區','330'), (88,8,N'龜山區','333'), (89,8,N'八德區','334'), (90,8,N'大溪區','335'),
(91,8,N'復興區','336'), (92,8,N'大園區','337'), (93,8,N'蘆竹區','338'), (94,9,N'竹南鎮','350'), (95,9,N'頭份市','351'), (96,9,N'三灣鄉','352'),
(97,9,N'南庄鄉','353'), (98,9,N'獅潭鄉','354'), (99,9,N'後龍鎮','356'), (100,9,N'通霄鎮','357'), (101,9,N'苑裡鎮','358'), (102,9,N'苗栗市','360'),
(103,9,N'造橋鄉','361'), (104,9,N'頭屋鄉','362'), (105,9,N'公館鄉','363'), (106,9,N'大湖鄉','364'), (107,9,N'泰安鄉','365'), (108,9,N'銅鑼鄉','366'),
(109,9,N'三義鄉','367'), (110,9,N'西湖鄉','368'), (111,9,N'卓蘭鎮','369'), (112,10,N'中區','400'), (113,10,N'東區','401'), (114,10,N'南區','402'),
(115,10,N'西區','403'), (116,10,N'北區','404'), (117,10,N'北屯區','406'), (118,10,N'西屯區','407'), (119,10,N'南屯區','408'), (120,10,N'太平區','411'),
(121,10,N'大里區','412'), (122,10,N'霧峰區','413'), (123,10,N'烏日區','414'), (124,10,N'豐原區','420'), (125,10,N'后里區','421'), (126,10,N'石岡區','422'),
(127,10,N'東勢區','423'), (128,10,N'和平區','424'), (129,10,N'新社區','426'), (130,10,N'潭子區','427'), (131,10,N'大雅區','428'), (132,10,N'神岡區','429'),
(133,10,N'大肚區','432'), (134,10,N'沙鹿區','433'), (135,10,N'龍井區','434'), (136,10,N'梧棲區','435'), (137,10,N'清水區','436'), (138,10,N'大甲區','437'),
(139,10,N'外埔區','438'), (140,10,N'大安區','439'), (141,11,N'彰化市','500'), (142,11,N'芬園鄉','502'), (143,11,N'花壇鄉','503'), (144,11,N'秀水鄉','504'),
(145,11,N'鹿港鎮','505'), (146,11,N'福興鄉','506'), (147,11,N'線西鄉','507'), (148,11,N'和美鎮','508'), (149,11,N'伸港鄉','509'), (150,11,N'員林市','510'),
(151,11,N'社頭鄉','511'), (152,11,N'永靖鄉','512'), (153,11,N'埔心鄉','513'), (154,11,N'溪湖鎮','514'), (155,11,N'大村鄉','515'), (156,11,N'埔鹽鄉','516'),
(157,11,N'田中鎮','520'), (158,11,N'北斗鎮','521'), (159,11,N'田尾鄉','522'), (160,11,N'埤頭鄉','523'), (161,11,N'溪州鄉','524'), (162,11,N'竹塘鄉','525'),
(163,11,N'二林鎮','526'), (164,11,N'大城鄉','527'), (165,11,N'芳苑鄉','528'), (166,11,N'二水鄉','530'), (167,12,N'南投市','540'), (168,12,N'中寮鄉','541'),
(169,12,N'草屯鎮','542'), (170,12,N'國姓鄉','544'), (171,12,N'埔里鎮','545'), (172,12,N'仁愛鄉','546'), (173,12,N'名間鄉','551'), (174,12,N'集集鎮','552'),
(175,12,N'水里鄉','553'), (176,12,N'魚池鄉','555'), (177,12,N'信義鄉','556'), (178,12,N'竹山鎮','557'), (179,12,N'鹿谷鄉','558'), (180,13,N'東區','600'),
(181,13,N'西區','600'), (182,14,N'番路鄉','602'), (183,14,N'梅山鄉','603'), (184,14,N'竹崎鄉','604'), (185,14,N'阿里山鄉','605'), (186,14,N'中埔鄉','606'),
(187,14,N'大埔鄉','607'), (188,14,N'水上鄉','608'), (189,14,N'鹿草鄉','611'), (190,14,N'太保市','612'), (191,14,N'朴子市','613'), (192,14,N'東石鄉','614'),
(193,14,N'六腳鄉','615'), (194,14,N'新港鄉','616'), (195,14,N'民雄鄉','621'), (196,14,N'大林鎮','622'), (197,14,N'溪口鄉','623'), (198,14,N'義竹鄉','624'),
(199,14,N'布袋鎮','625'), (200,15,N'斗南鎮','630'), (201,15,N'大埤鄉','631'), (202,15,N'虎尾鎮','632'), (203,15,N'土庫鎮','633'), (204,15,N'褒忠鄉','634'),
(205,15,N'東勢鄉','635'), (206,15,N'臺西鄉','636'), (207,15,N'崙背鄉','637'), (208,15,N'麥寮鄉','638'), (209,15,N'斗六市','640'), (210,15,N'林內鄉','643'),
(211,15,N'古坑鄉','646'), (212,15,N'莿桐鄉','647'), (213,15,N'西螺鎮','648'), (214,15,N'二崙鄉','649'), (215,15,N'北港鎮','651'), (216,15,N'水林鄉','652'),
(217,15,N'口湖鄉','653'), (218,15,N'四湖鄉','654'), (219,15,N'元長鄉','655'), (220,16,N'中西區','700'), (221,16,N'東區','701'), (222,16,N'南區','702'),
(223,16,N'北區','704'), (224,16,N'安平區','708'), (225,16,N'安南區','709'), (226,16,N'永康區','710'), (227,16,N'歸仁區','711'), (228,16,N'新化區','712'),
(229,16,N'左鎮區','713'), (230,16,N'玉井區','714'), (231,16,N'楠西區','715'), (232,16,N'南化區','716'), (233,16,N'仁德區','717'), (234,16,N'關廟區','718'),
(235,16,N'龍崎區','719'), (236,16,N'官田區','720'), (237,16,N'麻豆區','721'), (238,16,N'佳里區','722'), (239,16,N'西港區','723'), (240,16,N'七股區','724'),
(241,16,N'將軍區','725'), (242,16,N'學甲區','726'), (243,16,N'北門區','727'), (244,16,N'新營區','730'), (245,16,N'後壁區','731'), (246,16,N'白河區','732'),
(247,16,N'東山區','733'), (248,16,N'六甲區','734'), (249,16,N'下營區','735'), (250,16,N'柳營區','736'), (251,16,N'鹽水區','737'), (252,16,N'善化區','741'),
(253,16,N'大內區','742'), (254,16,N'山上區','743'), (255,16,N'新市區','744'), (256,16,N'安定區','745'), (257,17,N'新興區','800'), (258,17,N'前金區','801'),
(259,17,N'苓雅區','802'), (260,17,N'鹽埕區','803'), (261,17,N'鼓山區','804'), (262,17,N'旗津區','805'), (263,17,N'前鎮區','806'), (264,17,N'三民區','807'),
(265,17,N'楠梓區','811'), (266,17,N'小港區','812'), (267,17,N'左營區','813'), (268,17,N'仁武區','814'), (269,17,N'大社區','815'), (270,17,N'東沙群島','817'),
(271,17,N'南沙群島','819'), (272,17,N'岡山區','820'), (273,17,N'路竹區','821'), (274,17,N'阿蓮區','822'), (275,17,N'田寮區','823'), (276,17,N'燕巢區','824'),
(277,17,N'橋頭區','825'), (278,17,N'梓官區','826'), (279,17,N'彌陀區','827'), (280,17,N'永安區','828'), (281,17,N'湖內區','829'), (282,17,N'鳳山區','830'),
(283,17,N'大寮區','831'), (284,17,N'林園區','832'), (285,17,N'鳥松區','833'), (286,17,N'大樹區','840'), (287,17,N'旗山區','842'), (288,17,N'美濃區','843'),
(289,17,N'六龜區','844'), (290,17,N'內門區','845'), (291,17,N'杉林區','846'), (292,17,N'甲仙區','847'), (293,17,N'桃源區','848'), (294,17,N'那瑪夏區','849'),
(295,17,N'茂林區','851'), (296,17,N'茄萣區','852'), (297,18,N'馬公市','880'), (298,18,N'西嶼鄉','881'), (299,18,N'望安鄉','882'), (300,18,N'七美鄉','883'),
(301,18,N'白沙鄉','884'), (302,18,N'湖西鄉','885'), (303,19,N'金沙鎮','890'), (304,19,N'金湖鎮','891'), (305,19,N'金寧鄉','892'), (306,19,N'金城鎮','893'),
(307,19,N'烈嶼鄉','894'), (308,19,N'烏坵鄉','896'), (309,20,N'屏東市','900'), (310,20,N'三地門鄉','901'), (311,20,N'霧臺鄉','902'), (312,20,N'瑪家鄉','903'),
(313,20,N'九如鄉','904'), (314,20,N'里港鄉','905'), (315,20,N'高樹鄉','906'), (316,20,N'鹽埔鄉','907'), (317,20,N'長治鄉','908'), (318,20,N'麟洛鄉','909'),
(319,20,N'竹田鄉','911'), (320,20,N'內埔鄉','912'), (321,20,N'萬丹鄉','913'), (322,20,N'潮州鎮','920'), (323,20,N'泰武鄉','921'), (324,20,N'來義鄉','922'),
(325,20,N'萬巒鄉','923'), (326,20,N'崁頂鄉','924'), (327,20,N'新埤鄉','925'), (328,20,N'南州鄉','926'), (329,20,N'林邊鄉','927'), (330,20,N'東港鎮','928'),
(331,20,N'琉球鄉','929'), (332,20,N'佳冬鄉','931'), (333,20,N'新園鄉','932'), (334,20,N'枋寮鄉','940'), (335,20,N'枋山鄉','941'), (336,20,N'春日鄉','942'),
(337,20,N'獅子鄉','943'), (338,20,N'車城鄉','944'), (339,20,N'牡丹鄉','945'), (340,20,N'恆春鎮','946'), (341,20,N'滿州鄉','947'), (342,21,N'臺東市','950'),
(343,21,N'綠島鄉','951'), (344,21,N'蘭嶼鄉','952'), (345,21,N'延平鄉','953'), (346,21,N'卑南鄉','954'), (347,21,N'鹿野鄉','955'), (348,21,N'關山鎮','956'),
(349,21,N'海端鄉','957'), (350,21,N'池上鄉','958'), (351,21,N'東河鄉','959'), (352,21,N'成功鎮','961'), (353,21,N'長濱鄉','962'), (354,21,N'太麻里鄉','963'),
(355,21,N'金峰鄉','964'), (356,21,N'大武鄉','965'), (357,21,N'達仁鄉','966'), (358,22,N'花蓮市','970'), (359,22,N'新城鄉','971'), (360,22,N'秀林鄉','972'),
(361,22,N'吉安鄉','973'), (362,22,N'壽豐鄉','974'), (363,22,N'鳳林鎮','975'), (364,22,N'光復鄉','976'), (365,22,N'豐濱鄉','977'), (366,22,N'瑞穗鄉','978'),
(367,22,N'萬榮鄉','979'), (368,22,N'玉里鎮','981'), (369,22,N'卓溪鄉','982'), (370,22,N'富里鄉','983');
