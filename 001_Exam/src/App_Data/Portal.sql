-- The Portal database: the tables of the newer folders (Exam/Exam, m, my, Std, Admin, tech; admin, helpdesk, ...), read
-- through the connection string `connectionString`, with the least seed data their jobs need. Every password below
-- is 123456 (Helper.Encrypt).

CREATE TABLE users_users (
    uid int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    password nvarchar(100) NULL,
    displayname nvarchar(100) NULL,
    staffcode nvarchar(50) NULL,
    tel nvarchar(50) NULL,
    fax nvarchar(50) NULL,
    email nvarchar(100) NULL,
    title nvarchar(100) NULL,
    department nvarchar(200) NULL,
    mobile nvarchar(50) NULL,
    sex nvarchar(10) NULL,
    company nvarchar(100) NULL,
    intro nvarchar(max) NULL,
    office nvarchar(100) NULL,
    city nvarchar(100) NULL,
    avtor nvarchar(200) NULL DEFAULT 'images/avtor.jpg',
    oudept nvarchar(500) NULL
);

CREATE TABLE users_usersinroles (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    uid int NOT NULL,
    rolename nvarchar(50) NOT NULL
);

CREATE TABLE users_roles (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    rolename nvarchar(50) NOT NULL,
    roletype nvarchar(50) NULL
);

CREATE TABLE users_dept (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    catname nvarchar(200) NULL,
    orderid int NULL DEFAULT 0
);

CREATE TABLE course_lists (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    coursename nvarchar(100) NOT NULL
);

-- Questions; typesname is 单选题, 多选题, 判断题, 填空题 or 简答题; answer holds the letters of the right options.
CREATE TABLE math_question_lists (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    question nvarchar(max) NULL,
    answer nvarchar(max) NULL,
    analyse nvarchar(max) NULL,
    papername nvarchar(200) NULL,
    typesname nvarchar(50) NULL,
    score float NOT NULL DEFAULT 0,
    opta nvarchar(500) NULL,
    optb nvarchar(500) NULL,
    optc nvarchar(500) NULL,
    optd nvarchar(500) NULL,
    opte nvarchar(500) NULL,
    optf nvarchar(500) NULL,
    col nvarchar(50) NULL,
    source nvarchar(100) NULL,
    grade nvarchar(100) NULL,
    year nvarchar(20) NULL,
    province nvarchar(50) NULL,
    hard nvarchar(20) NULL,
    click int NOT NULL DEFAULT 0,
    videopath nvarchar(200) NULL,
    videoname nvarchar(200) NULL,
    tags nvarchar(200) NULL,
    guid nvarchar(50) NULL
);

-- A paper: times = attempts allowed (0 = no limit), during = minutes, isdaluan 1 = questions shuffled.
CREATE TABLE exam_paper (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    title nvarchar(200) NOT NULL,
    uid int NULL,
    username nvarchar(50) NULL,
    adddate datetime NOT NULL DEFAULT getdate(),
    begintime datetime NOT NULL DEFAULT '1900-01-01',
    endtime datetime NOT NULL DEFAULT '1900-01-01',
    during int NOT NULL DEFAULT 60,
    ispublish int NOT NULL DEFAULT 0,
    times int NOT NULL DEFAULT 0,
    isdaluan int NOT NULL DEFAULT 0,
    catname nvarchar(100) NULL DEFAULT ''
);

CREATE TABLE exam_paper_tid (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    sid int NOT NULL,
    tid int NOT NULL,
    orderid int NOT NULL DEFAULT 0,
    points float NOT NULL DEFAULT 0
);

-- The candidates of a paper.
CREATE TABLE exam_paper_users (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    sid int NOT NULL,
    uid int NOT NULL,
    username nvarchar(100) NULL,
    displayname nvarchar(100) NULL,
    dept nvarchar(200) NULL
);

-- One attempt at a paper (on Exam/Exam/Paper.aspx, m/paper.aspx or the survey-style my/Doing.aspx and helpdesk/helpdesk/Pages.aspx); answer is <questions><question><qid/><qanswer/></question>...</questions> once handed in.
CREATE TABLE exam_answer (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    activeid int NOT NULL,
    uid int NOT NULL,
    username nvarchar(50) NULL,
    displayname nvarchar(100) NULL,
    dept nvarchar(200) NULL,
    office nvarchar(100) NULL,
    papername nvarchar(200) NULL,
    staffcode nvarchar(50) NULL,
    mobile nvarchar(50) NULL,
    adddate datetime NULL DEFAULT getdate(),
    enddate datetime NULL,
    answer nvarchar(max) NULL,
    score1 float NOT NULL DEFAULT 0,
    score2 float NOT NULL DEFAULT 0,
    ispy int NOT NULL DEFAULT 0,
    pydate datetime NULL,
    pyname nvarchar(50) NULL,
    scorename nvarchar(20) NULL
);

CREATE TABLE exam_users (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    username nvarchar(100) NULL,
    staffcode nvarchar(50) NULL,
    dept nvarchar(200) NULL,
    pwd nvarchar(50) NULL
);

-- The survey-style papers: begintime/endtime 1900-01-01 = no limit.
CREATE TABLE survery_defineactive (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    title nvarchar(200) NOT NULL,
    adddate datetime NOT NULL DEFAULT getdate(),
    uid int NULL,
    username nvarchar(50) NULL,
    begintime datetime NOT NULL DEFAULT '1900-01-01',
    endtime datetime NOT NULL DEFAULT '1900-01-01',
    during int NOT NULL DEFAULT 60,
    ispublish int NOT NULL DEFAULT 0,
    times int NOT NULL DEFAULT 0
);

-- id numbers the questions of one survey; types is the control: Label, RadioButtonList, CheckBoxList, TextBox, MultiTextBox, Date.
CREATE TABLE survery_subjects (
    autoid int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    id int NOT NULL,
    activeid int NOT NULL,
    subject nvarchar(max) NULL,
    types nvarchar(50) NULL,
    typesname nvarchar(50) NULL,
    col int NOT NULL DEFAULT 1,
    IsSingleRow int NOT NULL DEFAULT 0,
    points float NOT NULL DEFAULT 0,
    answer nvarchar(max) NULL,
    analyse nvarchar(max) NULL,
    qtype nvarchar(100) NULL,
    paperid int NULL
);

CREATE TABLE survery_options (
    itemid int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    id int NOT NULL,
    activeid int NOT NULL,
    item nvarchar(500) NULL,
    alpha nvarchar(5) NULL
);

CREATE TABLE survery_answer (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    activeid int NOT NULL,
    uid int NULL,
    staffcode nvarchar(50) NULL,
    username nvarchar(100) NULL,
    truename nvarchar(100) NULL,
    dept nvarchar(200) NULL,
    mobile nvarchar(50) NULL,
    answer xml NULL,
    score1 float NOT NULL DEFAULT 0,
    score2 float NOT NULL DEFAULT 0,
    adddate datetime NOT NULL DEFAULT getdate()
);

INSERT INTO users_dept (catname, orderid) VALUES (N'教务处', 1);
INSERT INTO course_lists (coursename) VALUES (N'数学');
INSERT INTO users_roles (rolename, roletype) VALUES ('administrators', N'管理员');
INSERT INTO users_roles (rolename, roletype) VALUES ('teachers', N'教师');

INSERT INTO users_users (username, password, displayname, staffcode, department, office) VALUES ('manager', 'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C', N'管理员', 'A001', N'教务处', N'办公室');
INSERT INTO users_users (username, password, displayname, staffcode, department, office) VALUES ('teacher', 'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C', N'王老师', 'T001', N'教务处', N'数学组');
INSERT INTO users_users (username, password, displayname, staffcode, department, office) VALUES ('student1', 'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C', N'张三', 'S001', N'教务处', N'一班');
INSERT INTO users_users (username, password, displayname, staffcode, department, office) VALUES ('student2', 'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C', N'李四', 'S002', N'教务处', N'一班');
INSERT INTO users_usersinroles (uid, rolename) VALUES (1, 'administrators');
INSERT INTO users_usersinroles (uid, rolename) VALUES (2, 'teachers');

-- Questions and papers to take: paper 1 without a limit, paper 2 to be taken once, both for student1 and student2;
-- paper 3 without candidates yet.
INSERT INTO math_question_lists (question, answer, typesname, score, opta, optb, optc, optd, source, col) VALUES (N'1+1=?', 'B', N'单选题', 2, '1', '2', '3', '4', N'自编', '4');
INSERT INTO math_question_lists (question, answer, typesname, score, opta, optb, optc, optd, source, col) VALUES (N'哪些是偶数？', 'AC', N'多选题', 4, '2', '3', '4', '5', N'自编', '4');
INSERT INTO math_question_lists (question, answer, typesname, score, opta, optb, source, col) VALUES (N'0是自然数。', 'A', N'判断题', 2, N'对', N'错', N'自编', '2');
INSERT INTO math_question_lists (question, answer, typesname, score, source, col) VALUES (N'3的平方是【BlankArea】。', '9', N'填空题', 2, N'自编', '1');
INSERT INTO exam_paper (title, uid, username, during, ispublish, times) VALUES (N'数学测验', 2, 'teacher', 60, 1, 0);
INSERT INTO exam_paper (title, uid, username, during, ispublish, times) VALUES (N'数学考试', 2, 'teacher', 60, 1, 1);
INSERT INTO exam_paper (title, uid, username, during, ispublish, times) VALUES (N'数学补考', 2, 'teacher', 60, 1, 0);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (1, 1, 1, 2);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (1, 2, 2, 4);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (1, 3, 3, 2);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (1, 4, 4, 2);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (2, 1, 1, 2);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (2, 2, 2, 4);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (2, 3, 3, 2);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (2, 4, 4, 2);
INSERT INTO exam_paper_tid (sid, tid, orderid, points) VALUES (3, 1, 1, 2);
INSERT INTO exam_paper_users (sid, uid, username, displayname, dept) VALUES (1, 3, 'student1', N'张三', N'教务处');
INSERT INTO exam_paper_users (sid, uid, username, displayname, dept) VALUES (1, 4, 'student2', N'李四', N'教务处');
INSERT INTO exam_paper_users (sid, uid, username, displayname, dept) VALUES (2, 3, 'student1', N'张三', N'教务处');
INSERT INTO exam_paper_users (sid, uid, username, displayname, dept) VALUES (2, 4, 'student2', N'李四', N'教务处');

-- The survey-style form of paper 1 (my/Doing.aspx): its questions carry the ids of paper 1's questions, which score it.
INSERT INTO survery_defineactive (title, uid, username, during, ispublish, times) VALUES (N'数学测验', 2, 'teacher', 60, 1, 0);
INSERT INTO survery_defineactive (title, uid, username, during, ispublish, times) VALUES (N'数学问卷', 2, 'teacher', 30, 1, 1);
INSERT INTO survery_subjects (id, activeid, subject, types, typesname, col, points, answer) VALUES (0, 1, N'一、客观题', 'Label', '', 1, 0, '');
INSERT INTO survery_subjects (id, activeid, subject, types, typesname, col, points, answer) VALUES (1, 1, N'1+1=?', 'RadioButtonList', N'单选题', 4, 2, 'B');
INSERT INTO survery_subjects (id, activeid, subject, types, typesname, col, points, answer) VALUES (2, 1, N'哪些是偶数？', 'CheckBoxList', N'多选题', 4, 4, 'AC');
INSERT INTO survery_subjects (id, activeid, subject, types, typesname, col, points, answer) VALUES (3, 1, N'0是自然数。', 'RadioButtonList', N'判断题', 2, 2, 'A');
INSERT INTO survery_subjects (id, activeid, subject, types, typesname, col, points, answer) VALUES (4, 1, N'3的平方是【BlankAare】。', 'TextBox', N'填空题', 1, 2, '9');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (1, 1, '1', 'A');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (1, 1, '2', 'B');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (1, 1, '3', 'C');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (2, 1, '2', 'A');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (2, 1, '3', 'B');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (2, 1, '4', 'C');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (3, 1, N'对', 'A');
INSERT INTO survery_options (id, activeid, item, alpha) VALUES (3, 1, N'错', 'B');

-- User administration and the small apps.
-- A password-reset code (display) sent to a user; it holds for a day.
CREATE TABLE users_getpwd (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    uid int NOT NULL,
    display int NOT NULL,
    adddate datetime NOT NULL DEFAULT getdate()
);

-- The category tree of the question bank: path is the ids from the root, each followed by ','; types names the tree.
CREATE TABLE category (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    catname nvarchar(100) NOT NULL,
    parentid int NOT NULL DEFAULT 0,
    path nvarchar(100) NOT NULL DEFAULT '',
    types nvarchar(50) NULL,
    orderid int NOT NULL DEFAULT 0
);

CREATE TABLE math_question_cat (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    mathid int NOT NULL,
    catid int NOT NULL
);

CREATE VIEW v_qust_lists AS SELECT * FROM math_question_lists;

-- A course's own questions and options, and the papers of a course.
CREATE TABLE paper_subjects (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    subject nvarchar(max) NULL,
    types nvarchar(50) NULL,
    typesname nvarchar(50) NULL,
    col int NOT NULL DEFAULT 1,
    issingleRow int NOT NULL DEFAULT 0,
    answer nvarchar(max) NULL,
    coursename nvarchar(100) NULL,
    analyse nvarchar(max) NULL,
    points float NOT NULL DEFAULT 0,
    source nvarchar(100) NULL
);

CREATE TABLE paper_options (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    item nvarchar(500) NULL,
    subjectid int NOT NULL,
    alpha nvarchar(5) NULL
);

CREATE TABLE course_paper (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    cid int NOT NULL,
    pid int NOT NULL
);

-- Exam/tech and Exam/Admin: the questions Admin/detail shows, two question categories, a survey to fill and
-- an answer to it.
CREATE TABLE exam_question_lists (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    question nvarchar(max) NULL,
    answer nvarchar(max) NULL,
    analyse nvarchar(max) NULL,
    typesname nvarchar(50) NULL,
    col nvarchar(50) NULL,
    opta nvarchar(500) NULL,
    optb nvarchar(500) NULL,
    optc nvarchar(500) NULL,
    optd nvarchar(500) NULL,
    opte nvarchar(500) NULL,
    optf nvarchar(500) NULL
);
INSERT INTO exam_question_lists (question, answer, analyse, typesname, col, opta, optb) VALUES (N'2是质数。', 'A', N'2只有1和它本身两个因数。', N'判断题', '2', N'对', N'错');
INSERT INTO category (catname) VALUES (N'代数');
INSERT INTO category (catname) VALUES (N'几何');
INSERT INTO survery_defineactive (title, uid, username) VALUES (N'满意度问卷', 2, 'teacher');
INSERT INTO survery_answer (activeid, uid, staffcode, username, truename, dept, score1) SELECT id, 3, 'S001', 'student1', N'张三', N'教务处', 5 FROM survery_defineactive WHERE title = N'满意度问卷';

-- Contacts sync: the WeChat Work departments and users, the DingTalk departments.
CREATE TABLE qywx_dept (id int IDENTITY(1,1) NOT NULL PRIMARY KEY, deptid int NOT NULL, deptname nvarchar(200) NULL, parentid int NULL, orderid int NULL, fullpath nvarchar(500) NULL);
CREATE TABLE qywx_users (id int IDENTITY(1,1) NOT NULL PRIMARY KEY, username nvarchar(50) NOT NULL, displayname nvarchar(100) NULL, title nvarchar(100) NULL, deptid nvarchar(50) NULL, mobile nvarchar(50) NULL, email nvarchar(100) NULL, tel nvarchar(50) NULL);
CREATE TABLE dd_dept (id int IDENTITY(1,1) NOT NULL PRIMARY KEY, deptid int NOT NULL, deptname nvarchar(200) NULL, parentid int NULL, orderid int NULL, fullpath nvarchar(500) NULL);
-- A reset code for student2 (the mail that would carry it is sent by no page here).
INSERT INTO users_getpwd (uid, display) VALUES (4, 2468);
-- A small category tree of the question bank (types 数学, ids 3 and 4 after the two above): 函数 > 一次函数, with the
-- first question under 一次函数.
INSERT INTO category (catname, parentid, path, types) VALUES (N'函数', 0, '3,', N'数学');
INSERT INTO category (catname, parentid, path, types) VALUES (N'一次函数', 3, '3,4,', N'数学');
INSERT INTO math_question_cat (mathid, catid) VALUES (1, 4);
