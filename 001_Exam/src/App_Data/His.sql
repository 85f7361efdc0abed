-- The His database: the hospital's master data, patients, exam requests and their fees, orders, reports and the
-- mapping tables to the PACS/LIS systems, read by the hospital exam screens (Web/Exam, Exam/Exam_*, Exam/ExamLis_*)
-- through DAL.CBase. With the least seed data that requesting, confirming and printing an exam need.

-- Master data
CREATE TABLE G_B_hospital (
    HospitalID varchar(20) NOT NULL PRIMARY KEY,
    HospitalName nvarchar(100) NOT NULL,
    ExamFlag int NOT NULL DEFAULT 1
);

-- ClinicFlag: 1 outpatient, 2 inpatient, 4 medical technology (exam departments), 6 other; OutInFlag: 1 out, 2 in, 3 both.
CREATE TABLE G_B_Dept (
    DeptID varchar(20) NOT NULL,
    DeptName nvarchar(50) NOT NULL,
    ClinicFlag int NOT NULL DEFAULT 1,
    OutInFlag int NOT NULL DEFAULT 3,
    DrugFlag varchar(2) NULL,
    HospitalID varchar(20) NOT NULL,
    PRIMARY KEY (DeptID, HospitalID)
);

CREATE TABLE G_B_Dept_VS_Ward (
    DeptCode varchar(20) NOT NULL,
    WardCode varchar(20) NOT NULL,
    HospitalID varchar(20) NOT NULL
);

-- job: 'ys' doctor, 'js' technician.
CREATE TABLE G_B_Worker (
    WorkerID varchar(20) NOT NULL,
    Name nvarchar(50) NOT NULL,
    DeptIDServe varchar(20) NULL,
    job varchar(10) NULL,
    HospitalID varchar(20) NOT NULL,
    PRIMARY KEY (WorkerID, HospitalID)
);

-- Accounts of the sign-in and their rights per system (Rights: ",right1,right2,").
CREATE TABLE G_B_Account (
    AccountID varchar(20) NOT NULL,
    Password varchar(50) NOT NULL,
    WorkerID varchar(20) NOT NULL,
    DeptID varchar(20) NOT NULL,
    HospitalID varchar(20) NOT NULL,
    PRIMARY KEY (AccountID, HospitalID)
);

CREATE TABLE G_B_Account_Rights (
    AccountID varchar(20) NOT NULL,
    SysName varchar(20) NOT NULL,
    Rights nvarchar(500) NOT NULL,
    HospitalID varchar(20) NOT NULL
);

-- System parameters: ParamKind '+' common, 'oBill' outpatient billing, 'oDoct' outpatient doctor; MaintKind 'EXAM' for the maintained ones.
CREATE TABLE G_B_Parameter (
    ParamKind varchar(20) NOT NULL,
    ParamName nvarchar(50) NOT NULL,
    pvalue nvarchar(200) NULL,
    HospitalID varchar(20) NOT NULL
);

-- Numbers handed out by BLL.GetTempID: Prefix + yyyyMMdd + a 5-digit serial that starts again each day.
CREATE TABLE G_B_TempID (
    Kind varchar(20) NOT NULL,
    Prefix varchar(20) NOT NULL,
    IDDate varchar(8) NOT NULL DEFAULT '',
    SerialNo int NOT NULL DEFAULT 0,
    HospitalID varchar(20) NOT NULL
);

-- Fee types: prices are multiplied by PriceNumerator / PriceDenominator; FeeFlag 0: must be covered by prepay.
CREATE TABLE G_B_Fee_Type (
    FeeType nvarchar(20) NOT NULL,
    PriceFlag int NOT NULL DEFAULT 0,
    PriceNumerator decimal(10,2) NOT NULL DEFAULT 1,
    PriceDenominator decimal(10,2) NOT NULL DEFAULT 1,
    FeeFlag varchar(2) NOT NULL DEFAULT '1',
    HospitalID varchar(20) NOT NULL
);

-- Exam (ExamLisFlag '0') and lab ('1') classes; DeptCode: the perform departments, comma separated; BillFlag: how the
-- class is billed ('0' by items, '1' by the class), ApplySaveFlag/ReportSaveFlag: where requests and reports go (1 PACS, 3 both).
CREATE TABLE G_B_ExamLis_Class (
    ExamClass nvarchar(30) NOT NULL,
    ExamLisFlag varchar(2) NOT NULL DEFAULT '0',
    SerialNo int NOT NULL DEFAULT 0,
    DeptCode varchar(200) NULL,
    BillFlag varchar(3) NULL,
    ApplySaveFlag varchar(2) NULL,
    ReportSaveFlag varchar(2) NULL,
    HospitalID varchar(20) NOT NULL
);

CREATE TABLE G_B_Exam_SubClass (
    ExamClass nvarchar(30) NOT NULL,
    ExamSubClass nvarchar(30) NOT NULL,
    HospitalID varchar(20) NOT NULL
);

CREATE TABLE G_B_ExamLis_Instrument (
    InstrumentName nvarchar(50) NOT NULL,
    ExamClass nvarchar(30) NULL,
    ExamLisFlag varchar(2) NOT NULL DEFAULT '0',
    HospitalID varchar(20) NOT NULL
);

-- Clinic items: ClinicClass 'D' exam items (ExamClass names their class), 'E' lab items.
CREATE TABLE Clinic_Item (
    ClinicCode varchar(20) NOT NULL,
    ClinicName nvarchar(100) NOT NULL,
    ClinicClass varchar(2) NOT NULL,
    ExamClass nvarchar(30) NULL,
    HospitalID varchar(20) NOT NULL
);

CREATE TABLE G_B_Price_Class (
    ClassCode varchar(2) NOT NULL,
    ClassName nvarchar(30) NOT NULL,
    HospitalID varchar(20) NOT NULL
);

-- The price list; OutpInvoiceClass: the outpatient invoice class of the price item.
CREATE TABLE G_B_Price (
    PriceClass varchar(2) NOT NULL,
    PriceCode varchar(20) NOT NULL,
    PriceName nvarchar(100) NOT NULL,
    PriceSpec nvarchar(50) NOT NULL DEFAULT '',
    Unit nvarchar(20) NOT NULL DEFAULT '',
    Price decimal(12,2) NOT NULL,
    OutpInvoiceClass varchar(4) NULL,
    StartDate datetime NOT NULL,
    StopDate datetime NULL,
    HospitalID varchar(20) NOT NULL
);

-- The price items a clinic item is billed with.
CREATE TABLE Clinic_Item_VS_Price (
    ClinicClass varchar(2) NOT NULL,
    ClinicCode varchar(20) NOT NULL,
    PriceClass varchar(2) NOT NULL,
    PriceCode varchar(20) NOT NULL,
    PriceSpec nvarchar(50) NOT NULL DEFAULT '',
    Unit nvarchar(20) NOT NULL DEFAULT '',
    Amount decimal(10,2) NOT NULL DEFAULT 1,
    HospitalID varchar(20) NOT NULL
);

-- Dictionaries of the patient details dialog
CREATE TABLE G_B_Area (AreaCode varchar(10) NOT NULL, AreaName nvarchar(50) NOT NULL);
CREATE TABLE G_B_Nation (NationCode varchar(10) NOT NULL, NationName nvarchar(50) NOT NULL);
CREATE TABLE G_B_Country (CountryCode varchar(10) NOT NULL, CountryName nvarchar(50) NOT NULL);
CREATE TABLE G_B_Occupation (OCcupationCode varchar(10) NOT NULL, OccupationName nvarchar(50) NOT NULL);
CREATE TABLE G_B_CertificateClass (CertificateClassName nvarchar(50) NOT NULL);
CREATE TABLE G_B_InsuranceType (InsuranceType nvarchar(50) NOT NULL);

-- Patients, visits, admissions, prepay, cards
CREATE TABLE Pat_Master_Index (
    PatientID varchar(20) NOT NULL,
    Name nvarchar(50) NOT NULL,
    Sex nvarchar(4) NULL,
    Birthday datetime NULL,
    FeeType nvarchar(20) NULL,
    IDNo varchar(30) NULL,
    HospitalID varchar(20) NOT NULL,
    PRIMARY KEY (PatientID, HospitalID)
);

CREATE TABLE Outp_Visit (
    VisitNo varchar(30) NOT NULL,
    PatientID varchar(20) NULL,
    VisitDate datetime NOT NULL,
    DeptID varchar(20) NULL,
    DoctorID varchar(20) NULL,
    DiagDesc nvarchar(200) NULL,
    HospitalID varchar(20) NOT NULL
);

-- DischargeFlag 0: still in hospital.
CREATE TABLE Pat_In_Hospital (
    PatientID varchar(20) NOT NULL,
    AdmissionID varchar(10) NOT NULL,
    Dept varchar(20) NULL,
    RoomBedNo varchar(20) NULL,
    Nurse1 varchar(20) NULL,
    Nurse2 varchar(20) NULL,
    AdmissionDate datetime NULL,
    DiagnsisDesc nvarchar(200) NULL,
    dischargeflag int NOT NULL DEFAULT 0,
    HospitalID varchar(20) NOT NULL
);

CREATE TABLE Pat_Prepay (
    PatientID varchar(20) NOT NULL,
    AdmissionID varchar(10) NOT NULL DEFAULT '0',
    Balance decimal(12,2) NOT NULL DEFAULT 0,
    HospitalID varchar(20) NOT NULL
);

-- CardFlag 0: a valid card.
CREATE TABLE Card_Master_Info (
    CardNo varchar(30) NOT NULL,
    PatientID varchar(20) NOT NULL,
    CardFlag int NOT NULL DEFAULT 0,
    HospitalID varchar(20) NOT NULL
);

-- A patient's details as the request's patient dialog gives them (ExamPatientID for a patient the HIS does not know).
CREATE TABLE ExamLis_Pat_Info (
    ExamPatientID varchar(30) NULL, PatientID varchar(20) NULL, OutPNo varchar(30) NULL, InPNo varchar(30) NULL,
    Name nvarchar(50) NULL, EnName nvarchar(50) NULL, Sex nvarchar(4) NULL, Birthday varchar(30) NULL,
    Country nvarchar(20) NULL, Native nvarchar(20) NULL, Nation nvarchar(20) NULL, BloodType nvarchar(10) NULL,
    RhBloodType nvarchar(10) NULL, CertificateClass nvarchar(20) NULL, CertificateNo varchar(30) NULL, Marriage nvarchar(10) NULL,
    Occupation nvarchar(20) NULL, FeeType nvarchar(20) NULL, Imp_person nvarchar(50) NULL, Address nvarchar(200) NULL,
    ZipCode varchar(10) NULL, Email varchar(50) NULL, MobilePhone varchar(30) NULL, HomePhone varchar(30) NULL,
    BusinessPhone varchar(30) NULL, Fax varchar(30) NULL, InsuranceType nvarchar(30) NULL, InsuranceID varchar(30) NULL,
    PhoneticCode varchar(20) NULL, WangCode varchar(20) NULL, EnterDate datetime NULL, Operator varchar(20) NULL,
    HospitalID varchar(20) NOT NULL
);

-- Doctor orders of inpatients; OrderStatus 2 new, 4 executed.
CREATE TABLE Inp_Orders (
    PatientID varchar(20) NOT NULL, AdmissionID varchar(10) NOT NULL, OrderNo int NOT NULL, OrderSubNo int NOT NULL DEFAULT 1,
    DoseOnceQty varchar(10) NULL, RepeatIndicator varchar(2) NULL, OrderClass varchar(2) NULL, OrderText nvarchar(200) NULL,
    StartDateTime datetime NULL, OrderDept varchar(20) NULL, OrderDoctor varchar(20) NULL, Frequency varchar(10) NULL,
    OrderStatus varchar(2) NOT NULL DEFAULT '2', BillingAttr varchar(2) NULL, StopFlag varchar(2) NULL, ExecID varchar(30) NULL,
    HospitalID varchar(20) NOT NULL
);

-- Exam requests. ResultFlag: 0 未校对, 1 申请, 2 收到申请, 3 已预约, 4 已确认, 5 已检查, 6 已写报告, 7 已发报告,
-- 8 已打印报告, 9 取消; BillFlag 1: billed. PatientSource: 1 outpatient, 2 inpatient, 4 physical examination, 6 other hospital.
CREATE TABLE Exam_Apply (
    ExamNo varchar(30) NOT NULL,
    HospitalID varchar(20) NOT NULL,
    PatientID varchar(20) NULL, ExamPatientID varchar(30) NULL, AdmissionID varchar(10) NOT NULL DEFAULT '0',
    VisitNo varchar(30) NULL, RecipeNo varchar(10) NULL, OrderNo varchar(10) NULL, OrderSubNo varchar(10) NULL,
    Name nvarchar(50) NULL, Sex nvarchar(4) NULL, DateOfBirth varchar(30) NULL, FeeType nvarchar(20) NULL,
    ClinicSYMP nvarchar(500) NULL, PHYSSIGN nvarchar(500) NULL, RELEVANTLis nvarchar(500) NULL, RELEVANTDiag nvarchar(500) NULL,
    ClinicDiag nvarchar(500) NULL, ExamClass nvarchar(30) NULL, ExamSubClass nvarchar(200) NULL, PriorityFlag varchar(2) NULL,
    PerformDept varchar(20) NULL, PatientSource int NULL, OrganizationName nvarchar(100) NULL, ReqDate datetime NULL,
    ReqDept varchar(20) NULL, ReqDoctor varchar(20) NULL, ReqMemo nvarchar(1000) NULL, SpecimenDate datetime NULL,
    ExamDevice nvarchar(50) NULL, ExamPosition nvarchar(100) NULL, Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0,
    ResultFlag int NOT NULL DEFAULT 1, BillFlag int NOT NULL DEFAULT 0, ApplyFlag varchar(2) NULL, IssuedFlag varchar(2) NULL,
    DoseOnceQty varchar(10) NULL, ApplyHospitalID varchar(20) NULL, ApplySaveFlag varchar(2) NULL, BedNo varchar(20) NULL,
    ExamDate datetime NULL, ReportDate datetime NULL, Technician1 varchar(20) NULL, Technician2 varchar(20) NULL,
    Reporter1 varchar(20) NULL, Reporter2 varchar(20) NULL, ConfirmMemo nvarchar(500) NULL, Operator varchar(20) NULL,
    PRIMARY KEY (ExamNo, HospitalID)
);

CREATE TABLE Exam_Item (
    ExamNo varchar(30) NOT NULL, ExamItemNo int NOT NULL, ExamPriceCode varchar(20) NULL, ExamItem nvarchar(100) NULL,
    Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0, HospitalID varchar(20) NOT NULL
);

-- The price items of a request; Cost: the charge (费用), Fee: the receivable (应收费用), Price: the unit price.
CREATE TABLE Exam_Bill_Item (
    ExamNo varchar(30) NOT NULL, ExamItemNo int NOT NULL, FeeItemNo int NOT NULL, PriceClass varchar(2) NULL,
    PriceCode varchar(20) NULL, PriceName nvarchar(100) NULL, PriceSpec nvarchar(50) NULL, Unit nvarchar(20) NULL,
    Price decimal(12,2) NOT NULL DEFAULT 0, Amount decimal(10,2) NOT NULL DEFAULT 1, Cost decimal(12,2) NOT NULL DEFAULT 0,
    Fee decimal(12,2) NOT NULL DEFAULT 0, PerformDept varchar(20) NULL, InvoiceClass varchar(4) NULL, HospitalID varchar(20) NOT NULL
);

-- Outpatient pre-bills written with a request (paid at the cashier), per visit and recipe.
CREATE TABLE Outp_PreBill (
    VisitNo varchar(30) NOT NULL, RecipeNo int NOT NULL, ExamNo varchar(30) NOT NULL, PatientID varchar(20) NULL,
    OrderDept varchar(20) NULL, OrderDoctor varchar(20) NULL, ItemSortNo int NULL, FeeItemNo int NULL, PriceClass varchar(2) NULL,
    PriceCode varchar(20) NULL, PriceName nvarchar(100) NULL, PriceSpec nvarchar(50) NULL, Unit nvarchar(20) NULL,
    Cost decimal(12,2) NULL, Fee decimal(12,2) NULL, PerformDept varchar(20) NULL, InvoiceClass varchar(4) NULL,
    ChargeFlag int NOT NULL DEFAULT 0, Operator varchar(20) NULL, HospitalID varchar(20) NOT NULL
);

-- What a request sends to the PACS (the '|' record the request screen builds).
CREATE TABLE ExamLis_Interface_Apply (
    ApplyID varchar(30) NOT NULL, ExamNo varchar(30) NOT NULL, ApplyData nvarchar(4000) NULL, HospitalID varchar(20) NOT NULL
);

CREATE TABLE Exam_Report (
    ExamNo varchar(30) NOT NULL, ExamParameter nvarchar(500) NULL, ExamImpression nvarchar(2000) NULL,
    ExamDescription nvarchar(4000) NULL, ExamAdvice nvarchar(1000) NULL, ExamReport nvarchar(4000) NULL, Memo nvarchar(500) NULL,
    AbnormalFlag varchar(2) NULL, ReportPath nvarchar(200) NULL, HospitalID varchar(20) NOT NULL
);

-- Print templates: PrtType '13' exam requests; DefaultFlag 1: the one printed unless another is asked for by name.
CREATE TABLE G_B_PrintModel (
    PrtType varchar(10) NOT NULL, PrtName nvarchar(50) NOT NULL, PrtPath nvarchar(200) NOT NULL, DefaultFlag int NOT NULL DEFAULT 0, HospitalID varchar(20) NOT NULL
);

-- Request templates and report text templates
CREATE TABLE Exam_Templet_Apply (
    TempletName nvarchar(50) NOT NULL, ExamClass nvarchar(30) NOT NULL, ExamSubClass nvarchar(200) NULL, ExamPosition nvarchar(100) NULL,
    PerformDept varchar(20) NULL, ReqMemo nvarchar(500) NULL, ExamDevice nvarchar(50) NULL, DeptID varchar(20) NULL,
    DoctorID varchar(20) NULL, HospitalID varchar(20) NOT NULL
);

-- The items and fee items of a request template (layouts of the request's items and fee items).
CREATE TABLE Exam_Templet_Item (
    TempletName nvarchar(50) NOT NULL, ExamClass nvarchar(30) NOT NULL, ExamItemNo int NOT NULL, ExamPriceCode varchar(20) NULL, ExamItem nvarchar(100) NULL,
    Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0, HospitalID varchar(20) NOT NULL
);

CREATE TABLE Exam_Templet_Bill_Item (
    TempletName nvarchar(50) NOT NULL, ExamClass nvarchar(30) NOT NULL, ExamItemNo int NOT NULL, FeeItemNo int NOT NULL, PriceClass varchar(2) NULL,
    PriceCode varchar(20) NULL, PriceName nvarchar(100) NULL, PriceSpec nvarchar(50) NULL, Unit nvarchar(20) NULL, Amount decimal(10,2) NOT NULL DEFAULT 1,
    Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0, PerformDept varchar(20) NULL, HospitalID varchar(20) NOT NULL
);

-- The exam a clinical pathway item (ItemID) requests: its class and perform department, one row per exam item.
CREATE TABLE CP_Exam (
    ItemID varchar(20) NOT NULL, PerformDept varchar(20) NULL, ExamClass nvarchar(30) NOT NULL, ExamSubClass nvarchar(200) NULL,
    ExamPriceCode varchar(20) NOT NULL, ExamItem nvarchar(100) NULL, HospitalID varchar(20) NOT NULL
);

CREATE TABLE Exam_Report_Templet (
    examClass nvarchar(30) NOT NULL, examSubClass nvarchar(30) NULL, reportSection nvarchar(30) NULL, templetName nvarchar(50) NOT NULL,
    templetDescription nvarchar(4000) NULL, templetCode varchar(20) NULL, phoneticCode varchar(20) NULL, wangCode varchar(20) NULL,
    hospitalID varchar(20) NOT NULL
);

-- Mapping of the HIS's codes to the PACS's and the LIS's
CREATE TABLE ExamLis_Interface_Hospital (HospitalID varchar(20) NOT NULL PRIMARY KEY, HospitalName nvarchar(100) NULL, HospitalIDPacs nvarchar(100) NULL, HospitalIDList nvarchar(100) NULL);
CREATE TABLE ExamLis_Interface_Dept (DeptID varchar(20) NOT NULL, DeptIDPacs nvarchar(50) NULL, DeptIDList nvarchar(50) NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE ExamLis_Interface_Worker (WorkerID varchar(20) NOT NULL, Name nvarchar(50) NULL, NamePacs nvarchar(50) NULL, NameLis nvarchar(50) NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE ExamLis_Interface_Class (ExamClass nvarchar(30) NOT NULL, ExamLisFlag varchar(2) NOT NULL, Modality nvarchar(30) NULL, Flag varchar(2) NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE ExamLis_Interface_SpecimenPlace (PlaceID varchar(20) NOT NULL, PlaceName nvarchar(50) NULL, PlaceNameLis nvarchar(50) NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE ExamLis_Interface_Specimen (SpecimenCode varchar(20) NOT NULL, SpecimenName nvarchar(50) NULL, SpecimenCodeLis varchar(20) NULL, SpecimenNameLis nvarchar(50) NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE ExamLis_Interface_ExamItem (ItemID varchar(20) NOT NULL, ItemName nvarchar(100) NULL, ExamLisFlag varchar(2) NULL, ItemIDLis varchar(20) NULL, ItemNameLis nvarchar(100) NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE G_B_Lis_Specimen_Place (PlaceID varchar(20) NOT NULL, PlaceName nvarchar(50) NOT NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE G_B_Lis_Specimen (SpecimenCode varchar(20) NOT NULL, SpecimenName nvarchar(50) NOT NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE G_B_Lis_Item (ItemID varchar(20) NOT NULL, ItemName nvarchar(100) NOT NULL, HospitalID varchar(20) NOT NULL);

-- Seed: one hospital, a clinic and the radiology department, a doctor and two technicians who sign in (one without the
-- rights to change and delete requests), two patients (an outpatient with a visit and a prepay, an inpatient in a bed),
-- two exam classes with items and prices. 门诊收费舍入原则: the decimals a fee keeps.
INSERT INTO G_B_hospital (HospitalID, HospitalName, ExamFlag) VALUES ('1001', N'第一人民医院', 1);
INSERT INTO G_B_Dept (DeptID, DeptName, ClinicFlag, OutInFlag, HospitalID) VALUES ('0101', N'内科', 1, 3, '1001');
INSERT INTO G_B_Dept (DeptID, DeptName, ClinicFlag, OutInFlag, HospitalID) VALUES ('0401', N'放射科', 4, 3, '1001');
INSERT INTO G_B_Dept_VS_Ward (DeptCode, WardCode, HospitalID) VALUES ('0101', '0101', '1001');
INSERT INTO G_B_Worker (WorkerID, Name, DeptIDServe, job, HospitalID) VALUES ('D001', N'王医生', '0101', 'ys', '1001');
INSERT INTO G_B_Worker (WorkerID, Name, DeptIDServe, job, HospitalID) VALUES ('T001', N'李技师', '0401', 'js', '1001');
INSERT INTO G_B_Account (AccountID, Password, WorkerID, DeptID, HospitalID) VALUES ('doctor', '123456', 'D001', '0101', '1001');
INSERT INTO G_B_Account (AccountID, Password, WorkerID, DeptID, HospitalID) VALUES ('tech', '123456', 'T001', '0401', '1001');
INSERT INTO G_B_Account_Rights (AccountID, SysName, Rights, HospitalID) VALUES ('tech', 'Exam', N',申请处理,申请修改,申请删除,', '1001');
INSERT INTO G_B_Account_Rights (AccountID, SysName, Rights, HospitalID) VALUES ('doctor', 'Exam', N',申请处理,', '1001');
INSERT INTO G_B_Parameter (ParamKind, ParamName, pvalue, HospitalID) VALUES ('+', N'检查检验申请单是否打印', '1', '1001');
INSERT INTO G_B_Parameter (ParamKind, ParamName, pvalue, HospitalID) VALUES ('oBill', N'门诊收费舍入原则', '2', '1001');
INSERT INTO G_B_Parameter (ParamKind, ParamName, pvalue, HospitalID) VALUES ('+', N'门诊使用预交金扣款', '1', '1001');
INSERT INTO G_B_Worker (WorkerID, Name, DeptIDServe, job, HospitalID) VALUES ('T002', N'张技师', '0401', 'js', '1001');
INSERT INTO G_B_Account (AccountID, Password, WorkerID, DeptID, HospitalID) VALUES ('tech2', '123456', 'T002', '0401', '1001');
INSERT INTO G_B_Account_Rights (AccountID, SysName, Rights, HospitalID) VALUES ('tech2', 'Exam', N',申请处理,', '1001');
INSERT INTO Pat_Prepay (PatientID, AdmissionID, Balance, HospitalID) VALUES ('P0001', '0', 1000.00, '1001');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('ExamNo', '10010113', '1001');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('VisitNo', 'V1001', '1001');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('ExamLisPatID', 'E1001', '1001');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('ApplyID', 'A1001', '1001');
-- The numbers of another campus, for the requests that the request page sends there in its cross-hospital mode (HospitalID=1002).
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('ExamNo', '10020113', '1002');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('VisitNo', 'V1002', '1002');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('ExamLisPatID', 'E1002', '1002');
INSERT INTO G_B_TempID (Kind, Prefix, HospitalID) VALUES ('ApplyID', 'A1002', '1002');
INSERT INTO G_B_Fee_Type (FeeType, PriceFlag, PriceNumerator, PriceDenominator, FeeFlag, HospitalID) VALUES (N'自费', 0, 1, 1, '1', '1001');
INSERT INTO G_B_Fee_Type (FeeType, PriceFlag, PriceNumerator, PriceDenominator, FeeFlag, HospitalID) VALUES (N'医保', 1, 9, 10, '1', '1001');
INSERT INTO G_B_ExamLis_Class (ExamClass, ExamLisFlag, SerialNo, DeptCode, BillFlag, ApplySaveFlag, ReportSaveFlag, HospitalID) VALUES (N'CT', '0', 1, '0401', '0', '1', '1', '1001');
INSERT INTO G_B_ExamLis_Class (ExamClass, ExamLisFlag, SerialNo, DeptCode, BillFlag, ApplySaveFlag, ReportSaveFlag, HospitalID) VALUES (N'超声', '0', 2, '0401', '0', '1', '1', '1001');
INSERT INTO G_B_Exam_SubClass (ExamClass, ExamSubClass, HospitalID) VALUES (N'CT', N'头部', '1001');
INSERT INTO G_B_Exam_SubClass (ExamClass, ExamSubClass, HospitalID) VALUES (N'CT', N'胸部', '1001');
INSERT INTO G_B_Exam_SubClass (ExamClass, ExamSubClass, HospitalID) VALUES (N'超声', N'腹部', '1001');
INSERT INTO G_B_ExamLis_Instrument (InstrumentName, ExamClass, ExamLisFlag, HospitalID) VALUES (N'CT一号机', N'CT', '0', '1001');
INSERT INTO Clinic_Item (ClinicCode, ClinicName, ClinicClass, ExamClass, HospitalID) VALUES ('CT01', N'头颅CT平扫', 'D', N'CT', '1001');
INSERT INTO Clinic_Item (ClinicCode, ClinicName, ClinicClass, ExamClass, HospitalID) VALUES ('US01', N'腹部彩超', 'D', N'超声', '1001');
INSERT INTO G_B_Price_Class (ClassCode, ClassName, HospitalID) VALUES ('D', N'检查费', '1001');
INSERT INTO G_B_Price_Class (ClassCode, ClassName, HospitalID) VALUES ('I', N'材料费', '1001');
INSERT INTO G_B_Price (PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, OutpInvoiceClass, StartDate, HospitalID) VALUES ('D', 'P-CT01', N'CT平扫', '', N'次', 150.00, '07', '2000-01-01', '1001');
INSERT INTO G_B_Price (PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, OutpInvoiceClass, StartDate, HospitalID) VALUES ('I', 'P-FILM', N'胶片', '14x17', N'张', 20.00, '09', '2000-01-01', '1001');
INSERT INTO G_B_Price (PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, OutpInvoiceClass, StartDate, HospitalID) VALUES ('D', 'P-US01', N'彩色多普勒超声', '', N'次', 120.00, '07', '2000-01-01', '1001');
INSERT INTO Clinic_Item_VS_Price (ClinicClass, ClinicCode, PriceClass, PriceCode, PriceSpec, Unit, Amount, HospitalID) VALUES ('D', 'CT01', 'D', 'P-CT01', '', N'次', 1, '1001');
INSERT INTO Clinic_Item_VS_Price (ClinicClass, ClinicCode, PriceClass, PriceCode, PriceSpec, Unit, Amount, HospitalID) VALUES ('D', 'CT01', 'I', 'P-FILM', '14x17', N'张', 2, '1001');
INSERT INTO Clinic_Item_VS_Price (ClinicClass, ClinicCode, PriceClass, PriceCode, PriceSpec, Unit, Amount, HospitalID) VALUES ('D', 'US01', 'D', 'P-US01', '', N'次', 1, '1001');
INSERT INTO CP_Exam (ItemID, PerformDept, ExamClass, ExamSubClass, ExamPriceCode, ExamItem, HospitalID) VALUES ('CP01', '0401', N'超声', N'腹部', 'US01', N'腹部彩超', '1001');
INSERT INTO G_B_Nation (NationCode, NationName) VALUES ('01', N'汉族');
INSERT INTO G_B_Country (CountryCode, CountryName) VALUES ('CN', N'中国');
INSERT INTO G_B_Area (AreaCode, AreaName) VALUES ('3301', N'杭州');
INSERT INTO G_B_Occupation (OCcupationCode, OccupationName) VALUES ('01', N'职员');
INSERT INTO G_B_CertificateClass (CertificateClassName) VALUES (N'身份证');
INSERT INTO G_B_InsuranceType (InsuranceType) VALUES (N'城镇职工');
INSERT INTO Pat_Master_Index (PatientID, Name, Sex, Birthday, FeeType, HospitalID) VALUES ('P0001', N'张门诊', N'男', '1980-05-01', N'自费', '1001');
INSERT INTO Pat_Master_Index (PatientID, Name, Sex, Birthday, FeeType, HospitalID) VALUES ('P0002', N'赵住院', N'女', '1975-09-12', N'医保', '1001');
INSERT INTO Outp_Visit (VisitNo, PatientID, VisitDate, DeptID, DoctorID, DiagDesc, HospitalID) VALUES ('V0001', 'P0001', '2026-01-05', '0101', 'D001', N'头痛', '1001');
INSERT INTO Pat_In_Hospital (PatientID, AdmissionID, Dept, RoomBedNo, AdmissionDate, DiagnsisDesc, dischargeflag, HospitalID) VALUES ('P0002', '1', '0101', '12', '2026-01-03', N'肺炎', 0, '1001');
-- A request of the inpatient whose order the ward has already executed: it can no longer be deleted.
INSERT INTO Exam_Apply (ExamNo, HospitalID, PatientID, AdmissionID, OrderNo, OrderSubNo, Name, Sex, DateOfBirth, FeeType, ExamClass, ExamSubClass, PerformDept,
    PatientSource, ReqDate, ReqDept, ReqDoctor, Cost, Fee, ResultFlag, BillFlag, ApplyFlag, ApplyHospitalID)
    VALUES ('10010113202601050001', '1001', 'P0002', '1', '1', '1', N'赵住院', N'女', '1975-09-12', N'医保', N'超声', N'腹部', '0401', 2, '2026-01-05 09:00:00', '0101', 'D001', 120.00, 108.00, 1, 0, '0', '1001');
INSERT INTO Inp_Orders (PatientID, AdmissionID, OrderNo, OrderSubNo, OrderClass, OrderText, StartDateTime, OrderDept, OrderDoctor, OrderStatus, HospitalID)
    VALUES ('P0002', '1', 1, 1, 'D', N'腹部彩超', '2026-01-05 09:00:00', '0101', 'D001', '4', '1001');
INSERT INTO G_B_PrintModel (PrtType, PrtName, PrtPath, DefaultFlag, HospitalID) VALUES ('13', N'检查申请单', 'PrintModel/ExamApply.xml', 1, '1001');
INSERT INTO G_B_PrintModel (PrtType, PrtName, PrtPath, HospitalID) VALUES ('13', N'检查条码', 'PrintModel/ExamApplyBarCode.xml', '1001');
INSERT INTO ExamLis_Interface_Hospital (HospitalID, HospitalName, HospitalIDPacs, HospitalIDList) VALUES ('1001', N'第一人民医院', N'第一人民医院', N'第一人民医院');

-- The LIS's dictionaries (specimen places, specimens, lab items) and a lab class with a lab clinic item, mapped by the
-- mapping screens.
INSERT INTO G_B_ExamLis_Class (ExamClass, ExamLisFlag, SerialNo, DeptCode, BillFlag, HospitalID) VALUES (N'生化', '1', 3, '0401', '0', '1001');
INSERT INTO Clinic_Item (ClinicCode, ClinicName, ClinicClass, ExamClass, HospitalID) VALUES ('LB01', N'肝功能', 'E', N'生化', '1001');
INSERT INTO G_B_Lis_Specimen_Place (PlaceID, PlaceName, HospitalID) VALUES ('01', N'静脉', '1001');
INSERT INTO G_B_Lis_Specimen (SpecimenCode, SpecimenName, HospitalID) VALUES ('S01', N'血清', '1001');
INSERT INTO G_B_Lis_Item (ItemID, ItemName, HospitalID) VALUES ('ALT', N'谷丙转氨酶', '1001');

-- Inpatient bill items, charged to an admission and confirmed (AffirmFlag 1) by the department that performs them.
CREATE TABLE Inp_Bill_Detail (
    PatientID varchar(20) NOT NULL, AdmissionID varchar(10) NOT NULL, ItemNo int NOT NULL, BillDate datetime NOT NULL,
    OrderDept varchar(20) NULL, OrderDoctor varchar(20) NULL, PerformDept varchar(20) NULL, PriceClass varchar(2) NULL,
    PriceCode varchar(20) NULL, PriceName nvarchar(100) NULL, PriceSpec nvarchar(50) NULL, Unit nvarchar(20) NULL,
    Price decimal(12,2) NOT NULL DEFAULT 0, Amount decimal(10,2) NOT NULL DEFAULT 1, Cost decimal(12,2) NOT NULL DEFAULT 0,
    Fee decimal(12,2) NOT NULL DEFAULT 0, AffirmFlag int NOT NULL DEFAULT 0, AffirmOperator varchar(20) NULL, AffirmDate datetime NULL,
    HospitalID varchar(20) NOT NULL
);
INSERT INTO Inp_Bill_Detail (PatientID, AdmissionID, ItemNo, BillDate, OrderDept, OrderDoctor, PerformDept, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, Amount, Cost, Fee, HospitalID)
    VALUES ('P0002', '1', 1, '2026-01-04 09:30', '0101', 'D001', '0401', 'D', 'P-CT01', N'CT平扫', '', N'次', 150.00, 1, 150.00, 135.00, '1001');
INSERT INTO Inp_Bill_Detail (PatientID, AdmissionID, ItemNo, BillDate, OrderDept, OrderDoctor, PerformDept, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, Amount, Cost, Fee, HospitalID)
    VALUES ('P0002', '1', 2, '2026-01-04 09:30', '0101', 'D001', '0401', 'I', 'P-FILM', N'胶片', '14x17', N'张', 20.00, 2, 40.00, 36.00, '1001');

-- Outpatient bills of the cashier: a bill (oBillID) per payment, its invoice, its recipes and their price items
-- (PerformDept: the department that performs the item). A cashier and one paid visit of the outpatient.
CREATE TABLE obill_master (
    oBillID varchar(30) NOT NULL, PatientID varchar(20) NULL, Name nvarchar(50) NULL, Sex nvarchar(4) NULL,
    OperatorNo varchar(20) NULL, FeeDate datetime NOT NULL, HospitalID varchar(20) NOT NULL
);
CREATE TABLE obill_invoice (oBillID varchar(30) NOT NULL, InvoiceNo varchar(30) NOT NULL, HospitalID varchar(20) NOT NULL);
CREATE TABLE obill_recipe_master (
    oBillID varchar(30) NOT NULL, VisitNo varchar(30) NOT NULL, RecipeNo varchar(10) NOT NULL, InvoiceNo varchar(30) NULL,
    OrderDept varchar(20) NULL, OrderDoctor varchar(20) NULL, HospitalID varchar(20) NOT NULL
);
CREATE TABLE obill_recipe_detail (
    oBillID varchar(30) NOT NULL, VisitNo varchar(30) NOT NULL, RecipeNo varchar(10) NOT NULL, PerformDept varchar(20) NULL,
    PriceClass varchar(2) NULL, PriceCode varchar(20) NULL, PriceName nvarchar(100) NULL, PriceSpec nvarchar(50) NULL, Unit nvarchar(20) NULL,
    price decimal(12,2) NOT NULL DEFAULT 0, Amount decimal(10,2) NOT NULL DEFAULT 1, ItemSet decimal(10,2) NOT NULL DEFAULT 1,
    Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0, HospitalID varchar(20) NOT NULL
);
INSERT INTO G_B_Worker (WorkerID, Name, DeptIDServe, job, HospitalID) VALUES ('C001', N'陈收费', '0101', 'sf', '1001');
INSERT INTO obill_master (oBillID, PatientID, Name, Sex, OperatorNo, FeeDate, HospitalID) VALUES ('B0001', 'P0001', N'张门诊', N'男', 'C001', '2026-01-05 10:20', '1001');
INSERT INTO obill_invoice (oBillID, InvoiceNo, HospitalID) VALUES ('B0001', 'F0001', '1001');
INSERT INTO obill_recipe_master (oBillID, VisitNo, RecipeNo, InvoiceNo, OrderDept, OrderDoctor, HospitalID) VALUES ('B0001', 'V0001', '1', 'F0001', '0101', 'D001', '1001');
INSERT INTO obill_recipe_detail (oBillID, VisitNo, RecipeNo, PerformDept, PriceClass, PriceCode, PriceName, PriceSpec, Unit, price, Amount, ItemSet, Cost, Fee, HospitalID)
    VALUES ('B0001', 'V0001', '1', '0401', 'D', 'P-CT01', N'CT平扫', '', N'次', 150.00, 1, 1, 150.00, 150.00, '1001');
INSERT INTO obill_recipe_detail (oBillID, VisitNo, RecipeNo, PerformDept, PriceClass, PriceCode, PriceName, PriceSpec, Unit, price, Amount, ItemSet, Cost, Fee, HospitalID)
    VALUES ('B0001', 'V0001', '1', '0401', 'I', 'P-FILM', N'胶片', '14x17', N'张', 20.00, 2, 1, 40.00, 40.00, '1001');
INSERT INTO obill_recipe_detail (oBillID, VisitNo, RecipeNo, PerformDept, PriceClass, PriceCode, PriceName, PriceSpec, Unit, price, Amount, ItemSet, Cost, Fee, HospitalID)
    VALUES ('B0001', 'V0001', '1', '0101', 'D', 'P-US01', N'彩色多普勒超声', '', N'次', 120.00, 1, 1, 120.00, 120.00, '1001');
-- A card of the outpatient.
INSERT INTO Card_Master_Info (CardNo, PatientID, CardFlag, HospitalID) VALUES ('C0001', 'P0001', 0, '1001');

-- Lab requests, made by the LIS module's request screen (not part of this program), and their fee items (TestNo: the
-- test the item belongs to). ResultFlag and BillFlag as for exam requests; Modality: the lab class. Where lab requests
-- and results go: the parameter 检验数据保存去向 (1 the LIS, 3 also the second-party system). A confirmed lab request.
CREATE TABLE Lab_Apply (
    LisNo varchar(30) NOT NULL, HospitalID varchar(20) NOT NULL, PatientID varchar(20) NULL, AdmissionID varchar(10) NOT NULL DEFAULT '0',
    VisitNo varchar(30) NULL, RecipeNo varchar(10) NULL, OrderNo varchar(10) NULL, OrderSubNo varchar(10) NULL, BedNo varchar(20) NULL,
    Name nvarchar(50) NULL, Sex nvarchar(4) NULL, DateOfBirth varchar(30) NULL, FeeType nvarchar(20) NULL, Modality nvarchar(30) NULL,
    AppDept varchar(20) NULL, Doctor varchar(20) NULL, AppDate datetime NULL, PerformDept varchar(20) NULL, PatientSource int NULL,
    Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0, ResultFlag int NOT NULL DEFAULT 1, BillFlag int NOT NULL DEFAULT 0,
    ConfirmDate datetime NULL, Operator varchar(20) NULL,
    PRIMARY KEY (LisNo, HospitalID)
);
CREATE TABLE Lab_Bill_Item (
    LisNo varchar(30) NOT NULL, TestNo int NOT NULL, ItemNo int NOT NULL, FeeItemNo int NOT NULL, PriceClass varchar(2) NULL, PriceCode varchar(20) NULL,
    PriceName nvarchar(100) NULL, PriceSpec nvarchar(50) NULL, Unit nvarchar(20) NULL, Price decimal(12,2) NOT NULL DEFAULT 0,
    Amount decimal(10,2) NOT NULL DEFAULT 1, Cost decimal(12,2) NOT NULL DEFAULT 0, Fee decimal(12,2) NOT NULL DEFAULT 0, PerformDept varchar(20) NULL,
    HospitalID varchar(20) NOT NULL
);
INSERT INTO G_B_Parameter (ParamKind, ParamName, pvalue, HospitalID) VALUES ('LAB', N'检验数据保存去向', '1', '1001');
INSERT INTO G_B_Price (PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, OutpInvoiceClass, StartDate, HospitalID) VALUES ('E', 'P-LB01', N'肝功能检测', '', N'项', 60.00, '08', '2000-01-01', '1001');
INSERT INTO Lab_Apply (LisNo, HospitalID, PatientID, AdmissionID, VisitNo, RecipeNo, OrderNo, OrderSubNo, Name, Sex, DateOfBirth, FeeType, Modality, AppDept, Doctor, AppDate, PerformDept, PatientSource, Cost, Fee, ResultFlag, BillFlag, ConfirmDate)
    VALUES ('L0001', '1001', 'P0001', '0', 'V0001', '2', '0', '0', N'张门诊', N'男', '1980-05-01', N'自费', N'生化', '0101', 'D001', '2026-01-05 09:00', '0401', 1, 60.00, 60.00, 4, 1, '2026-01-05 09:30');
INSERT INTO Lab_Bill_Item (LisNo, TestNo, ItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, Amount, Cost, Fee, PerformDept, HospitalID)
    VALUES ('L0001', 1, 1, 1, 'E', 'P-LB01', N'肝功能检测', '', N'项', 60.00, 1, 60.00, 60.00, '0401', '1001');
-- A lab request waiting to be confirmed (third-party confirmation); the technician confirms lab requests too; a nurse
-- who signs in without any request rights.
INSERT INTO Lab_Apply (LisNo, HospitalID, PatientID, AdmissionID, VisitNo, RecipeNo, OrderNo, OrderSubNo, Name, Sex, DateOfBirth, FeeType, Modality, AppDept, Doctor, AppDate, PerformDept, PatientSource, Cost, Fee)
    VALUES ('L0002', '1001', 'P0001', '0', 'V0001', '3', '0', '0', N'张门诊', N'男', '1980-05-01', N'自费', N'生化', '0101', 'D001', '2026-01-05 09:00', '0401', 1, 60.00, 60.00);
INSERT INTO Lab_Bill_Item (LisNo, TestNo, ItemNo, FeeItemNo, PriceClass, PriceCode, PriceName, PriceSpec, Unit, Price, Amount, Cost, Fee, PerformDept, HospitalID)
    VALUES ('L0002', 1, 1, 1, 'E', 'P-LB01', N'肝功能检测', '', N'项', 60.00, 1, 60.00, 60.00, '0401', '1001');
INSERT INTO G_B_Account_Rights (AccountID, SysName, Rights, HospitalID) VALUES ('tech', 'Lab', N',申请处理,', '1001');
INSERT INTO G_B_Worker (WorkerID, Name, DeptIDServe, job, HospitalID) VALUES ('N001', N'周护士', '0101', 'hs', '1001');
INSERT INTO G_B_Account (AccountID, Password, WorkerID, DeptID, HospitalID) VALUES ('nurse', '123456', 'N001', '0101', '1001');
-- Another hospital's rows (its hospital mapping, a class mapping, a specimen place mapping, a written report, a report template): the screens of
-- hospital 1001 show none of them.
INSERT INTO ExamLis_Interface_Hospital (HospitalID, HospitalName, HospitalIDPacs, HospitalIDList) VALUES ('1002', N'第二人民医院', N'PACS二院', N'LIS二院');
INSERT INTO ExamLis_Interface_Class (ExamClass, ExamLisFlag, Modality, HospitalID) VALUES (N'CT', '0', N'CT-二院', '1002');
INSERT INTO Exam_Apply (ExamNo, HospitalID, PatientID, Name, Sex, ExamClass, ExamSubClass, PerformDept, ReqDate, ReqDept, ReqDoctor, ResultFlag, ReportDate, Reporter1)
    VALUES ('10020113202601050001', '1002', 'P0001', N'钱二院', N'男', N'CT', N'头部', '0401', '2026-01-05 09:00:00', '0101', 'D001', 6, '2026-01-05 11:00:00', 'T001');
INSERT INTO Exam_Report (ExamNo, ExamImpression, HospitalID) VALUES ('10020113202601050001', N'二院的检查印象', '1002');
INSERT INTO Exam_Report_Templet (examClass, examSubClass, reportSection, templetName, templetDescription, hospitalID) VALUES (N'CT', N'头部', N'检查印象', N'二院模板', N'二院的模板内容', '1002');
INSERT INTO ExamLis_Interface_SpecimenPlace (PlaceID, PlaceName, PlaceNameLis, HospitalID) VALUES ('01', N'静脉', N'二院静脉血', '1002');
