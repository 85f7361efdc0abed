-- The Ixrivan database: the tables of the exam engine (src/Ixrivan), its column metadata and settings, and the
-- least seed its example (001_Exam/IxrivanExample) needs: two teachers and two students.

-- field: 1 fill in the blank, 2 single choice, 3 multiple choice, 4 true/false, 5 essay.
-- Permutation: 0 auto, 1 horizontal, 2 vertical. Rates are percentages of right answers.
CREATE TABLE Exam_Question (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    courseid int NOT NULL DEFAULT 0,
    title nvarchar(max) NULL,
    field int NOT NULL,
    categoryID int NOT NULL DEFAULT 0,
    Permutation int NOT NULL DEFAULT 0,
    record int NULL,
    [right] int NULL,
    currentRate float NULL,
    baseRate float NOT NULL DEFAULT 0,
    visible bit NOT NULL DEFAULT 1,
    xorder int NOT NULL DEFAULT 0,
    teacherid int NOT NULL DEFAULT 0
);

CREATE TABLE Exam_Answer (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    questionID int NOT NULL,
    title nvarchar(max) NULL,
    isanswer bit NULL,
    xorder int NULL
);

-- courseid 0: all courses. destination: the target rate of a drawn paper (60 when NULL).
CREATE TABLE Exam_Paper (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    courseid int NOT NULL DEFAULT 0,
    title nvarchar(200) NULL,
    examtime int NOT NULL DEFAULT 0,
    islistening bit NOT NULL DEFAULT 0,
    media nvarchar(200) NULL,
    pointsystem int NOT NULL DEFAULT 100,
    destination int NULL,
    visible bit NOT NULL DEFAULT 1,
    xorder int NOT NULL DEFAULT 0,
    teacherid int NOT NULL DEFAULT 0
);

-- questions: "qid,qid,..." in a fixed section, "categoryid#count;..." in a random one.
CREATE TABLE Exam_paperitems (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    paperid int NOT NULL,
    title nvarchar(200) NULL,
    field int NOT NULL DEFAULT 0,
    weight int NOT NULL DEFAULT 0,
    description nvarchar(500) NULL,
    xorder int NOT NULL DEFAULT 0,
    israndom bit NOT NULL DEFAULT 0,
    questions nvarchar(max) NULL
);

CREATE TABLE Exam_Course (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    title nvarchar(100) NULL,
    xorder int NOT NULL DEFAULT 0,
    teacherid int NOT NULL DEFAULT 0
);

CREATE TABLE Exam_CourseLocation (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    title nvarchar(100) NULL,
    xorder int NOT NULL DEFAULT 0,
    teacherid int NOT NULL DEFAULT 0
);

CREATE TABLE Exam_Category (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    title nvarchar(100) NULL,
    xorder int NOT NULL DEFAULT 0,
    teacherid int NOT NULL DEFAULT 0
);

CREATE TABLE Exam_ExamFlow (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    title nvarchar(200) NULL,
    state bit NOT NULL DEFAULT 0,
    xorder int NOT NULL DEFAULT 0,
    examreason nvarchar(500) NULL,
    examrule nvarchar(500) NULL,
    examversion nvarchar(50) NULL,
    teacherid int NOT NULL DEFAULT 0,
    msginfo nvarchar(500) NULL,
    showmsg bit NULL,
    passscore decimal(18,2) NULL
);

CREATE TABLE Exam_FlowItems (
    flowid int NOT NULL,
    paperid int NOT NULL,
    xorder int NOT NULL DEFAULT 0
);

-- Questions: the drawn paper as XML; resultpath: the file of the answers under the page's ResultBak folder.
CREATE TABLE Exam_ExamResult (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    userid int NOT NULL,
    flowid int NOT NULL,
    paperid int NOT NULL,
    score decimal(18,2) NULL,
    scoreself decimal(18,2) NULL,
    examtime int NOT NULL DEFAULT 0,
    starttime datetime NULL,
    finished bit NULL,
    resultpath nvarchar(200) NULL,
    Questions nvarchar(max) NULL,
    teacherid int NULL
);

-- permission: 0 administrator, 1 teacher, 2 student; flowid: the exam a student is bound to (none: the first open one).
CREATE TABLE Exam_Users (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    uid nvarchar(50) NOT NULL,
    psw nvarchar(50) NULL,
    name nvarchar(50) NULL,
    permission int NOT NULL DEFAULT 2,
    flowid int NULL
);

CREATE TABLE Exam_ExamConfig (
    [key] nvarchar(50) NOT NULL PRIMARY KEY,
    [value] nvarchar(200) NULL
);

-- The columns the generic insert and update forms carry: RequestName (empty: "_" + name), Presentation
-- (0 text box, 1 text area, 2 yes/no, 3 check box, 4 radio button, 5 drop-down list, 6 file), DataType (SQL Server
-- xtype: 167 varchar, 56 int, 61 datetime, 104 bit; other types go as text).
CREATE TABLE Exam_ExamSysColumn (
    objname nvarchar(50) NOT NULL,
    name nvarchar(50) NOT NULL,
    RequestName nvarchar(50) NULL,
    Presentation int NOT NULL DEFAULT 0,
    DataType int NOT NULL DEFAULT 167
);

INSERT INTO Exam_Users (uid, psw, name, permission) VALUES ('teacher', 'teacher', N'王老师', 1);
INSERT INTO Exam_Users (uid, psw, name, permission) VALUES ('teacher2', 'teacher2', N'李老师', 1);
INSERT INTO Exam_Users (uid, psw, name, permission) VALUES ('student', '', N'张三', 2);
INSERT INTO Exam_Users (uid, psw, name, permission) VALUES ('student2', '', N'李四', 2);

INSERT INTO Exam_ExamConfig ([key], [value]) VALUES ('RandomCategory', '0');
INSERT INTO Exam_ExamConfig ([key], [value]) VALUES ('RateWeight', '10');

INSERT INTO Exam_ExamSysColumn (objname, name, RequestName, Presentation, DataType) VALUES
 ('Exam_course', 'title', '', 0, 167), ('Exam_course', 'xorder', '', 0, 56), ('Exam_course', 'teacherid', '', 0, 56),
 ('Exam_courselocation', 'title', '', 0, 167), ('Exam_courselocation', 'xorder', '', 0, 56), ('Exam_courselocation', 'teacherid', '', 0, 56),
 ('Exam_Category', 'title', '', 0, 167), ('Exam_Category', 'xorder', '', 0, 56), ('Exam_Category', 'teacherid', '', 0, 56),
 ('Exam_question', 'courseid', '', 5, 56), ('Exam_question', 'title', '', 1, 167), ('Exam_question', 'field', '', 5, 56),
 ('Exam_question', 'categoryID', '', 5, 56), ('Exam_question', 'Permutation', '', 4, 56), ('Exam_question', 'baseRate', '', 0, 62),
 ('Exam_question', 'visible', '', 2, 104), ('Exam_question', 'xorder', '', 0, 56), ('Exam_question', 'teacherid', '', 0, 56),
 ('Exam_answer', 'questionID', '', 0, 56), ('Exam_answer', 'title', '', 0, 167), ('Exam_answer', 'xorder', '', 0, 56),
 ('Exam_paper', 'courseid', '', 5, 56), ('Exam_paper', 'title', '', 0, 167), ('Exam_paper', 'examtime', '', 0, 56),
 ('Exam_paper', 'islistening', '', 2, 104), ('Exam_paper', 'media', '', 0, 167), ('Exam_paper', 'pointsystem', '', 0, 56),
 ('Exam_paper', 'destination', '', 0, 56), ('Exam_paper', 'visible', '', 2, 104), ('Exam_paper', 'xorder', '', 0, 56),
 ('Exam_paper', 'teacherid', '', 0, 56),
 ('Exam_paperitems', 'paperid', '', 0, 56), ('Exam_paperitems', 'title', '', 0, 167), ('Exam_paperitems', 'field', '', 5, 56),
 ('Exam_paperitems', 'weight', '', 0, 56), ('Exam_paperitems', 'description', '', 1, 167), ('Exam_paperitems', 'xorder', '', 0, 56),
 ('Exam_paperitems', 'israndom', '', 2, 104), ('Exam_paperitems', 'questions', '', 0, 167),
 ('Exam_examflow', 'title', '', 0, 167), ('Exam_examflow', 'state', '', 2, 104), ('Exam_examflow', 'xorder', '', 0, 56),
 ('Exam_examflow', 'examreason', '', 1, 167), ('Exam_examflow', 'examrule', '', 1, 167), ('Exam_examflow', 'examversion', '', 0, 167),
 ('Exam_examflow', 'teacherid', '', 0, 56), ('Exam_examflow', 'msginfo', '', 1, 167), ('Exam_examflow', 'showmsg', '', 2, 104),
 ('Exam_examflow', 'passscore', '', 0, 106),
 ('Exam_ExamResult', 'score', '', 0, 106);
