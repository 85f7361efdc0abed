-- The Exam database: the tables of the exam system (namespace Exam), with the least seed data a first sign-in needs.

CREATE TABLE Limit (
    Limit_Id int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL
);

CREATE TABLE Person (
    Person_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    name nvarchar(50) NULL,
    User_Id nvarchar(50) NOT NULL,
    Pwd nvarchar(50) NULL,
    Sex nvarchar(2) NULL,
    Age nvarchar(10) NULL,
    Speciality nvarchar(50) NULL,
    Limit_Id int NOT NULL DEFAULT 3,
    year nvarchar(10) NULL,
    class nvarchar(10) NULL,
    Introduction nvarchar(100) NULL
);

CREATE TABLE Subject (
    Subject_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    ExamTime nvarchar(20) NULL
);

CREATE TABLE type (
    type_id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    name nvarchar(50) NOT NULL,
    basictype nvarchar(2) NULL
);

-- ExamTest_Id defaults to '': no editor writes it, and the print view (ExamPaper) matches it with LIKE.
CREATE TABLE Question (
    Question_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Type_Id int NULL,
    Subject_Id int NULL,
    Content nvarchar(max) NULL,
    Answer nvarchar(max) NULL,
    AnswerA nvarchar(10) NULL, AnswerB nvarchar(10) NULL, AnswerC nvarchar(10) NULL, AnswerD nvarchar(10) NULL,
    AnswerE nvarchar(10) NULL, AnswerF nvarchar(10) NULL, AnswerG nvarchar(10) NULL, AnswerH nvarchar(10) NULL,
    AnswerI nvarchar(10) NULL, AnswerJ nvarchar(10) NULL, AnswerK nvarchar(10) NULL, AnswerO nvarchar(10) NULL,
    SelA nvarchar(1000) NULL, SelB nvarchar(1000) NULL, SelC nvarchar(1000) NULL, SelD nvarchar(1000) NULL,
    SelE nvarchar(1000) NULL, SelF nvarchar(1000) NULL, SelG nvarchar(1000) NULL, SelH nvarchar(1000) NULL,
    SelI nvarchar(1000) NULL, SelJ nvarchar(1000) NULL, SelK nvarchar(1000) NULL, SelO nvarchar(1000) NULL,
    Score int NULL,
    difficulty nvarchar(10) NULL,
    ExamTest_Id nvarchar(50) NULL DEFAULT ''
);

CREATE TABLE Paper (
    Paper_id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Paper_name nvarchar(100) NOT NULL,
    Paper_time nvarchar(50) NULL,
    Subject_id int NULL,
    founder nvarchar(50) NULL
);

CREATE TABLE PaperQuestion (
    PaperQuestion_id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Paper_id int NOT NULL,
    Question_id int NOT NULL,
    Question_score int NULL,
    Question_No int NULL
);

-- insert into Exam values(...) names no columns: these five follow the identity in this order.
CREATE TABLE Exam (
    Exam_id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Exam_name nvarchar(100) NOT NULL,
    Paper_id int NOT NULL,
    Subject_id int NOT NULL,
    Exam_start_time datetime NOT NULL,
    Exam_End_time datetime NOT NULL
);

-- Exam_key: 0 not handed in, 1 handed in. Exam_See: 0 results visible, 1 not.
CREATE TABLE ExamStu (
    Examstu_id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Exam_id int NOT NULL,
    Person_id int NOT NULL,
    Exam_key int NOT NULL DEFAULT 0,
    Exam_See int NOT NULL DEFAULT 0,
    Exam_Score numeric(6,1) NULL
);

CREATE TABLE stuScore (
    score_id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Exam_id int NOT NULL,
    Person_Id int NOT NULL,
    Question_Id int NOT NULL,
    Answer nvarchar(max) NULL,
    Score int NULL
);

-- Students in an exam right now (Config.GetExamKep / DelOnline).
CREATE TABLE Online (
    Person_id int NOT NULL,
    Exam_id int NOT NULL
);

INSERT INTO Limit (Limit_Id, Name) VALUES (1, N'管理员');
INSERT INTO Limit (Limit_Id, Name) VALUES (2, N'教师');
INSERT INTO Limit (Limit_Id, Name) VALUES (3, N'学生');

INSERT INTO Person (name, User_Id, Pwd, Sex, Limit_Id) VALUES (N'管理员', N'admin', N'admin888', N'1', 1);

-- The four basic question types get ids 1-4: the print view (ExamPaper) and the manual paper page (PaperQuestion) name them by id.
INSERT INTO type (name, basictype) VALUES (N'单选题', N'1'), (N'多选题', N'2'), (N'填空题', N'3'), (N'问答题', N'4');

-- Gen-0 (the oldest pages: Login.aspx, Tech/Stu, AddQ, Question, SelfTest, Status, TechQ, WebForm2). 审核 '1' = approved.
-- Column 3 of 考生 is the name (Status reads it by position); Tech.aspx takes 导师名/课程一 from 姓名/课程一.
CREATE TABLE 考生 (id nvarchar(20) NOT NULL PRIMARY KEY, 密码 nvarchar(20) NULL, 审核 nvarchar(1) NULL, 姓名 nvarchar(20) NULL, 专业 nvarchar(20) NULL);
CREATE TABLE 导师 (id nvarchar(20) NOT NULL PRIMARY KEY, 密码 nvarchar(20) NULL, 审核 nvarchar(1) NULL, 姓名 nvarchar(20) NULL, 课程一 nvarchar(20) NULL);
-- A paper's questions go to the runtime table Title<试卷ID>, its scores to Mark<试卷ID> (AddQ).
CREATE TABLE 考卷表 (试卷ID nvarchar(20) NOT NULL PRIMARY KEY, 试卷名 nvarchar(50) NULL, 课程 nvarchar(20) NULL, 说明 nvarchar(200) NULL,
    组卷人 nvarchar(20) NULL, 组卷日期 nvarchar(30) NULL, 选择题组 nvarchar(30) NULL, 多选题组 nvarchar(30) NULL, 填空题组 nvarchar(30) NULL, 判断题组 nvarchar(30) NULL);
-- 难度: 1 初级, 2 中级, 3 高级. 答案: a letter (选择题), letters (多选题), two accepted answers (填空题), 1 true / 0 false (判断题).
CREATE TABLE 选择题 (id int NOT NULL PRIMARY KEY, 课程 nvarchar(20), 专业 nvarchar(20), 难度 int, 题目 nvarchar(200), A nvarchar(100), B nvarchar(100), C nvarchar(100), D nvarchar(100), 答案 nvarchar(1));
CREATE TABLE 多选题 (id int NOT NULL PRIMARY KEY, 课程 nvarchar(20), 专业 nvarchar(20), 难度 int, 题目 nvarchar(200), A nvarchar(100), B nvarchar(100), C nvarchar(100), D nvarchar(100), 答案 nvarchar(4));
CREATE TABLE 填空题 (id int NOT NULL PRIMARY KEY, 课程 nvarchar(20), 专业 nvarchar(20), 难度 int, 题目 nvarchar(200), 答案一 nvarchar(50), 答案二 nvarchar(50));
CREATE TABLE 判断题 (id int NOT NULL PRIMARY KEY, 课程 nvarchar(20), 专业 nvarchar(20), 难度 int, 题目 nvarchar(200), 答案 int);
CREATE TABLE 留言 (时间 nvarchar(30), 导师id nvarchar(20), 考生id nvarchar(20), 姓名 nvarchar(20), 内容 nvarchar(500));
CREATE TABLE TB (id int, [1] nvarchar(10));

INSERT INTO 导师 VALUES (N'T001', N'123456', N'1', N'王老师', N'计算机');
INSERT INTO 考生 VALUES (N'S001', N'123456', N'1', N'李明', N'计算机'), (N'S002', N'123456', N'0', N'赵强', N'计算机');
INSERT INTO 选择题 VALUES (1, N'计算机', N'计算机', 1, N'1KB等于多少字节?', N'1024', N'1000', N'512', N'2048', N'A'),
    (2, N'计算机', N'计算机', 1, N'CPU的中文名称是?', N'中央处理器', N'存储器', N'控制器', N'显示器', N'A'),
    (3, N'计算机', N'计算机', 1, N'二进制数1010等于十进制数?', N'10', N'8', N'12', N'5', N'A'),
    (4, N'计算机', N'计算机', 1, N'以下哪个是操作系统?', N'Linux', N'Word', N'Excel', N'Photoshop', N'A'),
    (5, N'计算机', N'计算机', 1, N'HTTP的默认端口是?', N'21', N'80', N'25', N'443', N'B');
INSERT INTO 多选题 VALUES (1, N'计算机', N'计算机', 1, N'以下哪些是输入设备?', N'键盘', N'鼠标', N'扫描仪', N'打印机', N'ABC'),
    (2, N'计算机', N'计算机', 1, N'以下哪些是编程语言?', N'C#', N'Java', N'JPEG', N'MP3', N'AB'),
    (3, N'计算机', N'计算机', 1, N'以下哪些属于存储器?', N'内存', N'硬盘', N'鼠标', N'音箱', N'AB'),
    (4, N'计算机', N'计算机', 1, N'以下哪些是数据库管理系统?', N'SQL Server', N'SQLite', N'Word', N'Photoshop', N'AB'),
    (5, N'计算机', N'计算机', 1, N'以下哪些是网络协议?', N'TCP', N'IP', N'JPEG', N'MP3', N'AB');
INSERT INTO 填空题 VALUES (1, N'计算机', N'计算机', 1, N'计算机中数据的最小单位是____。', N'位', N'bit'),
    (2, N'计算机', N'计算机', 1, N'8位二进制数称为一个____。', N'字节', N'Byte'),
    (3, N'计算机', N'计算机', 1, N'中央处理器的英文缩写是____。', N'CPU', N'cpu'),
    (4, N'计算机', N'计算机', 1, N'万维网的英文缩写是____。', N'WWW', N'www'),
    (5, N'计算机', N'计算机', 1, N'十进制数16的十六进制表示是____。', N'10', N'0x10');
INSERT INTO 判断题 VALUES (1, N'计算机', N'计算机', 1, N'内存断电后数据会丢失。', 1),
    (2, N'计算机', N'计算机', 1, N'二进制只有0和1两个数字。', 1),
    (3, N'计算机', N'计算机', 1, N'硬盘属于内存储器。', 0),
    (4, N'计算机', N'计算机', 1, N'IP地址用于标识网络中的主机。', 1),
    (5, N'计算机', N'计算机', 1, N'一个字节由8位二进制数组成。', 1);
INSERT INTO TB VALUES (1, N'甲'), (2, N'乙'), (3, N'丙'), (4, N'丁'), (5, N'戊'), (6, N'己'), (7, N'庚'), (8, N'辛'), (9, N'壬');
