-- Podosat 7 database schema (SQL Server 2017 or later: the program's SQL uses TRIM).
-- Run once: sqlcmd -S localhost -E -f 65001 -i P7DataCenter/sql/01_schema.sql
-- Keys are GUID strings filled by the program; every other column is NULL with no default
-- (the code reads NULL as "not deleted" / "not completed"). Case-insensitive collation:
-- the given SQL spells some columns in another case (Capt_ORDER, Pati_gender).
IF DB_ID(N'Podosat7') IS NULL CREATE DATABASE Podosat7 COLLATE French_CI_AS;
GO
USE Podosat7;
GO
CREATE TABLE dbo.Acte (
    Acte_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Acte_Description nvarchar(255) NULL,
    Acte_TTC decimal(18,2) NULL,
    Acte_CreatedBy nvarchar(50) NULL,
    Acte_CreatedDate datetime NULL,
    Acte_Deleted bit NULL
);
GO
CREATE TABLE dbo.ActeDetail (
    Acde_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Acde_ActeID nvarchar(50) NULL,
    Acde_AppointmentID nvarchar(50) NULL,
    Acde_Quantity int NULL,
    Acde_TTC decimal(18,2) NULL,
    Acde_LineDescription nvarchar(255) NULL,
    Acde_PaymentMode nvarchar(50) NULL,
    Acde_CreatedBy nvarchar(50) NULL,
    Acde_CreatedDate datetime NULL,
    Acde_UpdatedBy nvarchar(50) NULL,
    Acde_UpdatedDate datetime NULL,
    Acde_Deleted bit NULL
);
GO
CREATE TABLE dbo.Agency (
    Agen_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Agen_HeadQuarterID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Antecedents (
    Ante_ID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.AppointmentType (
    Apty_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Apty_Label nvarchar(255) NULL,
    Apty_Duration int NULL,
    Apty_Deleted bit NULL
);
GO
CREATE TABLE dbo.Bank (
    Bank_ID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.CardReader (
    Card_ID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.City (
    City_ID nvarchar(50) NOT NULL PRIMARY KEY,
    City_Name nvarchar(255) NULL,
    City_PostCode nvarchar(20) NULL
);
GO
CREATE TABLE dbo.CustomCaption (
    Capt_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Capt_Family nvarchar(100) NULL,
    Capt_Code nvarchar(100) NULL,
    Capt_Order smallint NULL,
    Capt_Deleted bit NULL,
    Capt_FR nvarchar(max) NULL,
    Capt_EN nvarchar(max) NULL,
    Capt_CH nvarchar(max) NULL,
    Capt_CS nvarchar(max) NULL,
    Capt_DE nvarchar(max) NULL,
    Capt_ES nvarchar(max) NULL,
    Capt_IT nvarchar(max) NULL,
    Capt_JA nvarchar(max) NULL,
    Capt_NL nvarchar(max) NULL,
    Capt_PL nvarchar(max) NULL,
    Capt_PT nvarchar(max) NULL,
    Capt_TR nvarchar(max) NULL
);
GO
CREATE TABLE dbo.CustomColumns (
    Cuco_ID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.CustomFields (
    Cufi_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Cufi_PractitionerID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.CustomFieldType (
    Cuft_ID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.Documents (
    Docu_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Docu_PatientID nvarchar(50) NULL,
    Docu_EventID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Entitiy (
    Enti_ID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.ExaminationBody (
    Exbo_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Exbo_Remarques_Front nvarchar(max) NULL,
    Exbo_Remarques_Back nvarchar(max) NULL
);
GO
CREATE TABLE dbo.ExaminationEquipment (
    Exeq_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Exeq_Notes nvarchar(max) NULL
);
GO
CREATE TABLE dbo.ExaminationPedicurie (
    Exsp_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Exsp_Notes nvarchar(max) NULL
);
GO
CREATE TABLE dbo.ExaminationPlumbLine (
    Expl_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Expl_Remarques nvarchar(max) NULL
);
GO
CREATE TABLE dbo.ExaminationPodoscopic (
    Expo_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Expo_Remarques nvarchar(max) NULL
);
GO
CREATE TABLE dbo.ExaminationShoe (
    Exsh_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Exsh_Notes nvarchar(max) NULL
);
GO
CREATE TABLE dbo.ExaminationSubPedicurie (
    Exsu_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE dbo.ExaminationWalking (
    Exwa_AppointmentID nvarchar(50) NOT NULL PRIMARY KEY,
    Exwa_Mediopied nvarchar(max) NULL,
    Exwa_Neutre nvarchar(max) NULL,
    Exwa_Instabilite nvarchar(max) NULL,
    Exwa_Lateral nvarchar(max) NULL,
    Exwa_Posterieure nvarchar(max) NULL,
    Exwa_Mediale nvarchar(max) NULL,
    Exwa_Antalgique nvarchar(max) NULL,
    Exwa_Withcanne nvarchar(max) NULL,
    Exwa_Boiterie nvarchar(max) NULL,
    Exwa_Steppage nvarchar(max) NULL,
    Exwa_Externe nvarchar(max) NULL,
    Exwa_Physiologique nvarchar(max) NULL,
    Exwa_Parallele nvarchar(max) NULL,
    Exwa_Interne nvarchar(max) NULL,
    Exwa_Hyperpronation nvarchar(max) NULL,
    Exwa_Physiologiquedigit nvarchar(max) NULL,
    Exwa_Supination nvarchar(max) NULL,
    Exwa_Remarques nvarchar(max) NULL,
    Exwa_UpdatedBy nvarchar(50) NULL,
    Exwa_CreatedBy nvarchar(50) NULL,
    Exwa_UpdatedDate datetime NULL,
    Exwa_CreatedDate datetime NULL,
    Exwa_Podosat6ID int NULL
);
GO
CREATE TABLE dbo.HeadQuarter (
    Head_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Head_Name nvarchar(255) NULL,
    Head_CreatedDate datetime NULL,
    Head_CreatedBy nvarchar(50) NULL,
    Head_Deleted bit NULL,
    Head_Status nvarchar(255) NULL
);
GO
CREATE TABLE dbo.Interrogatory (
    Inter_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Inter_AppointmentID nvarchar(50) NULL,
    Inter_Comment nvarchar(max) NULL,
    Inter_CreatedBy nvarchar(50) NULL,
    Inter_CreatedDate datetime NULL,
    Inter_UpdatedBy nvarchar(50) NULL,
    Inter_UpdatedDate datetime NULL,
    Inter_Deleted bit NULL,
    Inter_Synchronised bit NULL,
    Inter_HeaderID nvarchar(50) NULL,
    Inter_Podosat6ID int NULL
);
GO
CREATE TABLE dbo.InterrogatoryChild (
    Inch_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Inch_HeaderID nvarchar(50) NULL,
    Inch_Label nvarchar(255) NULL,
    Inch_CreatedBy nvarchar(50) NULL,
    Inch_CreatedDate datetime NULL,
    Inch_UpdatedBy nvarchar(50) NULL,
    Inch_UpdatedDate datetime NULL,
    Inch_Deleted bit NULL,
    Inch_Podosat6ID int NULL,
    Inch_Order int NULL
);
GO
CREATE TABLE dbo.InterrogatoryHeader (
    Inhe_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Inhe_Code nvarchar(255) NULL,
    Inhe_Text nvarchar(max) NULL,
    Inhe_CreatedBy nvarchar(50) NULL,
    Inhe_CreatedDate datetime NULL,
    Inhe_UpdatedBy nvarchar(50) NULL,
    Inhe_UpdatedDate datetime NULL,
    Inhe_Deleted bit NULL,
    Inhe_Podosat6ID int NULL,
    Inhe_Order int NULL,
    Inhe_AgencyID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Logs (
    Log_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Log_MethodName nvarchar(255) NULL,
    Log_Type nvarchar(255) NULL,
    Log_Message nvarchar(max) NULL,
    Log_Details nvarchar(max) NULL,
    Log_Date datetime NULL,
    Log_SupportType nvarchar(255) NULL
);
GO
CREATE TABLE dbo.MailConfiguration (
    Mail_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Mail_Title nvarchar(255) NULL,
    Mail_Sender nvarchar(255) NULL,
    Mail_OutgoingServer nvarchar(255) NULL,
    Mai_Password nvarchar(max) NULL,
    Mail_SSL bit NULL,
    Mail_Port int NULL,
    Mail_PractitionerID nvarchar(50) NULL,
    Mail_Signature nvarchar(max) NULL
);
GO
CREATE TABLE dbo.MailModels (
    Mamo_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Mamo_PractitionerID nvarchar(50) NULL,
    Mamo_Subject nvarchar(255) NULL,
    Mamo_Body nvarchar(max) NULL,
    Mamo_AgencyID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Moduls (
    Modu_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Modu_ButtonName nvarchar(255) NULL,
    Modu_Type nvarchar(255) NULL,
    Modu_ImagePath nvarchar(255) NULL,
    Modu_ActionName nvarchar(255) NULL,
    Modu_ControllerName nvarchar(255) NULL,
    Modu_Name nvarchar(255) NULL,
    Modu_OrderableByPrac bit NULL
);
GO
CREATE TABLE dbo.Parameter (
    Param_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Param_Name nvarchar(255) NULL,
    Param_PractitionerID nvarchar(50) NULL,
    Param_Value nvarchar(max) NULL,
    Param_CreatedBy nvarchar(50) NULL,
    Param_CreatedDate datetime NULL,
    Param_UpdatedBy nvarchar(50) NULL,
    Param_UpdatedDate datetime NULL,
    Param_Deleted bit NULL,
    Param_AgencyID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Pathology (
    Path_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Path_Name nvarchar(255) NULL,
    Path_Podosat6ID nvarchar(50) NULL,
    Path_R tinyint NULL,
    Path_G tinyint NULL,
    Path_B tinyint NULL,
    Path_AgencyID nvarchar(50) NULL,
    Path_CreatedBy nvarchar(50) NULL,
    Path_CreatedDate datetime NULL,
    Path_UpdatedBy nvarchar(50) NULL,
    Path_UpdatedDate datetime NULL,
    Path_Deleted bit NULL
);
GO
CREATE TABLE dbo.Patient (
    Pati_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Pati_FirstName nvarchar(255) NULL,
    Pati_BirthName nvarchar(255) NULL,
    Pati_LastName nvarchar(255) NULL,
    Pati_BirthDate datetime NULL,
    Pati_Gender nvarchar(255) NULL,
    Pati_Address nvarchar(255) NULL,
    Pati_PostCode nvarchar(255) NULL,
    Pati_CityID nvarchar(50) NULL,
    Pati_PhoneNumber nvarchar(255) NULL,
    Pati_MobileNumber nvarchar(255) NULL,
    Pati_Sport1 nvarchar(255) NULL,
    Pati_Sport2 nvarchar(255) NULL,
    Pati_Profession nvarchar(255) NULL,
    Pati_Title nvarchar(255) NULL,
    Pati_FirstNameIfDiff nvarchar(255) NULL,
    Pati_LastNameIfDiff nvarchar(255) NULL,
    Pati_SecurityNumber nvarchar(255) NULL,
    Pati_MailAddress nvarchar(255) NULL,
    Pati_PracticionerID nvarchar(50) NULL,
    Pati_Remark nvarchar(max) NULL,
    Pati_CreatedBy nvarchar(50) NULL,
    Pati_CreatedDate datetime NULL,
    Pati_UpdatedBy nvarchar(50) NULL,
    Pati_UpdatedDate datetime NULL,
    Pati_Deleted bit NULL,
    Pati_Synchronised bit NULL,
    Pati_Podosat6ID int NULL,
    Pati_AgencyID nvarchar(50) NULL,
    Pati_Weight decimal(18,2) NULL,
    Pati_FootSize decimal(18,2) NULL,
    Pati_Height decimal(18,2) NULL,
    Pati_HeadQuarterID nvarchar(50) NULL,
    Pati_RedFlags nvarchar(max) NULL,
    Pati_Contrindications nvarchar(max) NULL,
    Pati_Precautions nvarchar(max) NULL,
    Pati_IMC nvarchar(255) NULL,
    Pati_Alimentation nvarchar(max) NULL,
    Pati_FamilialCadre nvarchar(max) NULL,
    Pati_PhysicalActivitys nvarchar(max) NULL,
    Pati_Hobbies nvarchar(max) NULL,
    Pati_ProfessionelCadre nvarchar(max) NULL,
    Pati_Sleeping nvarchar(max) NULL,
    Pati_LifeLine nvarchar(max) NULL,
    Pati_FullName nvarchar(255) NULL,
    Pati_RemindNote nvarchar(max) NULL,
    Pati_OfficeNumber nvarchar(255) NULL,
    Pati_Memo nvarchar(max) NULL,
    Pati_AnamnesisMemo nvarchar(max) NULL,
    Pati_PrescriberID nvarchar(50) NULL,
    Pati_CountryCode nvarchar(255) NULL,
    Pati_SentToDravoLin bit NULL
);
GO
CREATE TABLE dbo.Patient_Antecedents (
    PaAn_ID nvarchar(50) NOT NULL PRIMARY KEY,
    PaAn_PatientID nvarchar(50) NULL,
    PaAn_Value nvarchar(max) NULL,
    PaAn_Treatment nvarchar(max) NULL,
    PaAn_AntecedentID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Patient_Lifeline (
    PaLi_ID nvarchar(50) NOT NULL PRIMARY KEY,
    PaLi_PatientID nvarchar(50) NULL,
    PaLi_Event nvarchar(255) NULL,
    PaLi_Support nvarchar(255) NULL,
    PaLi_Order tinyint NULL
);
GO
CREATE TABLE dbo.Patient_OtherValues (
    PaOt_ID nvarchar(50) NOT NULL PRIMARY KEY,
    PaOt_PatientID nvarchar(50) NULL,
    PaOt_FieldID nvarchar(50) NULL,
    PaOt_TextValue nvarchar(max) NULL,
    PaOt_NumericValue decimal(18,2) NULL,
    PaOt_BoolValue bit NULL,
    PaOt_RadioValue nvarchar(max) NULL,
    PaOt_DateValue datetime NULL
);
GO
CREATE TABLE dbo.Patient_Prescriber (
    Papr_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Papr_Type nvarchar(255) NULL,
    Papr_PrescriberID nvarchar(50) NULL,
    Papr_PatientID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.PatientEvents (
    Event_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Event_PatientID nvarchar(50) NULL,
    Event_Type nvarchar(255) NULL,
    Event_Event nvarchar(max) NULL,
    Event_Date datetime NULL,
    Event_Info nvarchar(max) NULL,
    Event_CreatedBy nvarchar(50) NULL,
    Event_CreatedDate datetime NULL,
    Event_UpdatedBy nvarchar(50) NULL,
    Event_UpdatedDate datetime NULL,
    Event_Deleted bit NULL
);
GO
CREATE TABLE dbo.PedicurieOther (
    Pedi_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Pedi_Other1 nvarchar(max) NULL,
    pedi_Other2 nvarchar(max) NULL,
    Pedi_Other3 nvarchar(max) NULL,
    Pedi_Other4 nvarchar(max) NULL
);
GO
CREATE TABLE dbo.PodosatGridViewFilter (
    Filt_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Filt_Member nvarchar(255) NULL,
    Filt_Type nvarchar(255) NULL,
    Filt_Operator nvarchar(255) NULL,
    Filt_Direction nvarchar(255) NULL,
    Filt_CaseSenstive bit NULL,
    Filt_Value2 nvarchar(max) NULL,
    Filt_CaseSensitive2 bit NULL,
    Filt_Operator2 nvarchar(255) NULL,
    Filt_LogicalOperator nvarchar(255) NULL,
    Filt_Value varbinary(max) NULL,
    Filt_PracticionnerID nvarchar(50) NULL,
    Filt_GridName nvarchar(255) NULL
);
GO
CREATE TABLE dbo.PodosatGridViewGroup (
    Group_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Group_Screen nvarchar(255) NULL,
    Group_PracticionnerID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.PodosatGridViewGroupDetails (
    Grde_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Grde_ColumnName nvarchar(255) NULL,
    Grde_GroupID nvarchar(50) NULL,
    Grde_Order tinyint NULL
);
GO
CREATE TABLE dbo.Practitioner (
    Prac_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Prac_FirstName nvarchar(255) NULL,
    Prac_LastName nvarchar(255) NULL,
    Prac_FullName nvarchar(255) NULL,
    Prac_MailAddress nvarchar(255) NULL,
    Prac_Title nvarchar(255) NULL,
    Prac_Status nvarchar(255) NULL,
    Prac_IDNumber nvarchar(255) NULL,
    Prac_Speciality nvarchar(255) NULL,
    Prac_Address1 nvarchar(255) NULL,
    Prac_Address2 nvarchar(255) NULL,
    Prac_PostCode nvarchar(255) NULL,
    Prac_CityID nvarchar(50) NULL,
    Prac_PhoneNumber nvarchar(255) NULL,
    Prac_MobileNumber nvarchar(255) NULL,
    Prac_Fax nvarchar(255) NULL,
    Prac_Login nvarchar(255) NULL,
    Prac_AgendaColor nvarchar(255) NULL,
    Prac_Language nvarchar(255) NULL,
    Prac_CreatedBy nvarchar(50) NULL,
    Prac_CreatedDate datetime NULL,
    Prac_UpdatedBy nvarchar(50) NULL,
    Prac_UpdatedDate datetime NULL,
    Prac_Deleted bit NULL,
    Prac_Synchronised bit NULL,
    Prac_Password nvarchar(max) NULL,
    Prac_Type nvarchar(255) NULL,
    Prac_AgencyID nvarchar(50) NULL,
    Prac_Podosat6ID int NULL,
    Prac_HeadQuarterID nvarchar(50) NULL,
    Prac_Signature nvarchar(max) NULL,
    Prac_Gender nvarchar(255) NULL,
    Prac_IsAdmin bit NULL,
    Prac_Country nvarchar(255) NULL
);
GO
CREATE TABLE dbo.Practitioner_Columns (
    Prco_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Prco_PractitionerID nvarchar(50) NULL,
    Prco_ColumnID nvarchar(50) NULL,
    Prco_Order tinyint NULL,
    Prco_Width int NULL
);
GO
CREATE TABLE dbo.Practitioner_Moduls (
    PrMd_ID nvarchar(50) NOT NULL PRIMARY KEY,
    PrMd_PractitionerID nvarchar(50) NULL,
    PrMd_MenuButtonID nvarchar(50) NULL,
    PrMd_Order tinyint NULL,
    PrMd_Required bit NULL
);
GO
CREATE TABLE dbo.Prescriber (
    Pres_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Pres_FirstName nvarchar(255) NULL,
    Pres_LastName nvarchar(255) NULL,
    Pres_FullName nvarchar(255) NULL,
    Pres_Title nvarchar(255) NULL,
    Pres_IDNumber nvarchar(255) NULL,
    Pres_Profession nvarchar(255) NULL,
    Pres_Address1 nvarchar(255) NULL,
    Pres_PostCode nvarchar(255) NULL,
    Pres_CityID nvarchar(50) NULL,
    Pres_PhoneNumber nvarchar(255) NULL,
    Pres_SecondPhoneNumber nvarchar(255) NULL,
    Pres_Fax nvarchar(255) NULL,
    Pres_MailAddress nvarchar(255) NULL,
    Pres_Remark nvarchar(max) NULL,
    Pres_CreatedBy nvarchar(50) NULL,
    Pres_CreatedDate datetime NULL,
    Pres_UpdatedBy nvarchar(50) NULL,
    Pres_UpdatedDate datetime NULL,
    Pres_Deleted bit NULL,
    Pres_Synchronised bit NULL,
    Pres_Podosat6ID int NULL,
    Pres_RPPS nvarchar(255) NULL,
    Pres_ADELI nvarchar(255) NULL,
    Pres_CountryID nvarchar(50) NULL,
    Pres_AgencyID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.SessionTrace (
    Sess_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Sess_UserName nvarchar(255) NULL,
    Sess_Date datetime NULL
);
GO
CREATE TABLE dbo.SmsLog (
    Sms_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Sms_PatientID nvarchar(50) NULL,
    Sms_AppointmentID nvarchar(50) NULL,
    Sms_Log nvarchar(max) NULL,
    Sms_Result nvarchar(max) NULL,
    Sms_Date datetime NULL
);
GO
CREATE TABLE dbo.Speech (
    Speech_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Speech_Command nvarchar(255) NULL,
    Speech_UserID nvarchar(50) NULL,
    Speech_CreatedDate datetime NULL,
    Speech_UpdatedDate datetime NULL,
    Speech_Deleted bit NULL,
    Speech_FR nvarchar(max) NULL,
    Speech_EN nvarchar(max) NULL,
    Speech_ES nvarchar(max) NULL,
    Speech_CS nvarchar(max) NULL,
    Speech_IT nvarchar(max) NULL,
    Speech_DE nvarchar(max) NULL,
    Speech_NL nvarchar(max) NULL,
    Speech_PL nvarchar(max) NULL,
    Speech_PT nvarchar(max) NULL,
    Speech_TR nvarchar(max) NULL,
    Speech_Type nvarchar(255) NULL
);
GO
CREATE TABLE dbo.Patient_Pathology (
    Papa_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Papa_PatientID nvarchar(50) NULL,
    Papa_PathologyID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Appointment (
    Appo_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Appo_PatientID nvarchar(50) NULL,
    Appo_PracticionnerID nvarchar(50) NULL,
    Appo_AgencyID nvarchar(50) NULL,
    Appo_TypeID nvarchar(50) NULL,
    Appo_StartDate datetime NULL,
    Appo_Duration int NULL,
    Appo_Subject nvarchar(max) NULL,
    Appo_Order int NULL,
    Appo_Room nvarchar(50) NULL,
    Appo_Status nvarchar(50) NULL,
    Appo_CreatedBy nvarchar(50) NULL,
    Appo_CreatedDate datetime NULL,
    Appo_UpdatedBy nvarchar(50) NULL,
    Appo_UpdatedDate datetime NULL,
    Appo_Deleted bit NULL
);
GO
CREATE TABLE dbo.Notes (
    Note_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Note_Note nvarchar(max) NULL,
    Note_Deleted bit NULL,
    Note_PractitionerID nvarchar(50) NULL,
    Note_Date datetime NULL
);
GO
CREATE TABLE dbo.Payments (
    Paym_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Paym_Method nvarchar(255) NULL,
    Paym_AppointmentID nvarchar(50) NULL,
    Paym_Status nvarchar(255) NULL,
    Paym_Amount decimal(18,2) NULL,
    Paym_CheckNumber nvarchar(255) NULL,
    Paym_Date datetime NULL
);
GO
CREATE TABLE dbo.PrescriptionHeader (
    Prhe_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Prhe_Display nvarchar(max) NULL,
    Prhe_Order int NULL,
    Prhe_AgencyID nvarchar(50) NULL,
    Prhe_CreatedBy nvarchar(50) NULL,
    Prhe_CreatedDate datetime NULL,
    Prhe_UpdatedBy nvarchar(50) NULL,
    Prhe_UpdatedDate datetime NULL,
    Prhe_Deleted bit NULL
);
GO
CREATE TABLE dbo.PrescriptionLine (
    Prli_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Prli_HeaderID nvarchar(50) NULL,
    Prli_Order int NULL,
    Prli_Display nvarchar(max) NULL
);
GO
CREATE TABLE dbo.Prescriptions (
    Prit_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Prit_LineID nvarchar(50) NULL,
    Prit_Quantity int NULL,
    Prit_Posology nvarchar(max) NULL,
    Prit_CreatedBy nvarchar(50) NULL,
    Prit_CreatedDate datetime NULL,
    Prit_UpdatedBy nvarchar(50) NULL,
    Prit_UpdatedDate datetime NULL,
    Pres_AppointmentID nvarchar(50) NULL,
    Pres_HeaderID nvarchar(50) NULL
);
GO
CREATE TABLE dbo.Reminder (
    Remi_ID nvarchar(50) NOT NULL PRIMARY KEY,
    Remi_PatientID nvarchar(50) NULL,
    Remi_Date datetime NULL,
    Remi_Message nvarchar(max) NULL,
    Remi_CreatedBy nvarchar(50) NULL,
    Remi_CreatedDate datetime NULL,
    Remi_UpdatedBy nvarchar(50) NULL,
    Remi_UpdatedDate datetime NULL,
    Remi_Deleted bit NULL,
    Remi_PractitionerID nvarchar(50) NULL,
    Remi_Completed bit NULL,
    Remi_AppointmentID nvarchar(50) NULL
);
GO
-- Patient with its labels resolved in French, as GetVPatientByID reads them.
CREATE VIEW dbo.VPatient AS
SELECT p.Pati_ID,
    p.Pati_FirstName,
    p.Pati_BirthName,
    p.Pati_LastName,
    p.Pati_BirthDate,
    p.Pati_Gender,
    p.Pati_Address,
    p.Pati_PostCode,
    p.Pati_CityID,
    p.Pati_PhoneNumber,
    p.Pati_MobileNumber,
    p.Pati_Sport1,
    p.Pati_Sport2,
    p.Pati_Profession,
    p.Pati_Title,
    p.Pati_FirstNameIfDiff,
    p.Pati_LastNameIfDiff,
    p.Pati_SecurityNumber,
    p.Pati_MailAddress,
    p.Pati_PracticionerID,
    p.Pati_Remark,
    p.Pati_CreatedBy,
    p.Pati_CreatedDate,
    p.Pati_UpdatedBy,
    p.Pati_UpdatedDate,
    p.Pati_Deleted,
    p.Pati_Synchronised,
    p.Pati_Podosat6ID,
    p.Pati_AgencyID,
    p.Pati_Weight,
    p.Pati_FootSize,
    p.Pati_Height,
    p.Pati_HeadQuarterID,
    p.Pati_RedFlags,
    p.Pati_Contrindications,
    p.Pati_Precautions,
    p.Pati_IMC,
    p.Pati_Alimentation,
    p.Pati_FamilialCadre,
    p.Pati_PhysicalActivitys,
    p.Pati_Hobbies,
    p.Pati_ProfessionelCadre,
    p.Pati_Sleeping,
    p.Pati_LifeLine,
    p.Pati_FullName,
    p.Pati_RemindNote,
    p.Pati_OfficeNumber,
    p.Pati_Memo,
    p.Pati_AnamnesisMemo,
    p.Pati_PrescriberID,
    p.Pati_CountryCode,
    c.City_Name,
    ccCountry.Capt_FR AS Country,
    ccSport1.Capt_FR AS Sport1,
    ccSport2.Capt_FR AS Sport2,
    ccProfession.Capt_FR AS Profession,
    ccGender.Capt_FR AS Gender,
    ccTitle.Capt_FR AS Title,
    prac.Prac_FullName AS Practitioner,
    pres.Pres_FullName AS Prescriber
FROM dbo.Patient p
LEFT JOIN dbo.City c ON c.City_ID = p.Pati_CityID
LEFT JOIN dbo.CustomCaption ccCountry ON ccCountry.Capt_Family = 'country' AND ccCountry.Capt_Code = p.Pati_CountryCode AND ccCountry.Capt_Deleted IS NULL
LEFT JOIN dbo.CustomCaption ccSport1 ON ccSport1.Capt_Family = 'Pati_Sport' AND ccSport1.Capt_Code = p.Pati_Sport1 AND ccSport1.Capt_Deleted IS NULL
LEFT JOIN dbo.CustomCaption ccSport2 ON ccSport2.Capt_Family = 'Pati_Sport' AND ccSport2.Capt_Code = p.Pati_Sport2 AND ccSport2.Capt_Deleted IS NULL
LEFT JOIN dbo.CustomCaption ccProfession ON ccProfession.Capt_Family = 'Pati_Profession' AND ccProfession.Capt_Code = p.Pati_Profession AND ccProfession.Capt_Deleted IS NULL
LEFT JOIN dbo.CustomCaption ccGender ON ccGender.Capt_Family = 'Pati_Gender' AND ccGender.Capt_Code = p.Pati_Gender AND ccGender.Capt_Deleted IS NULL
LEFT JOIN dbo.CustomCaption ccTitle ON ccTitle.Capt_Family = 'Pati_Title' AND ccTitle.Capt_Code = p.Pati_Title AND ccTitle.Capt_Deleted IS NULL
LEFT JOIN dbo.Practitioner prac ON prac.Prac_ID = p.Pati_PracticionerID
LEFT JOIN dbo.Prescriber pres ON pres.Pres_ID = p.Pati_PrescriberID;
GO
-- Live appointments: room and status as French text (RoomID keeps the room code), motif = type label.
CREATE VIEW dbo.VAppointment AS
SELECT a.Appo_ID,
    a.Appo_PatientID,
    a.Appo_StartDate,
    a.Appo_Duration,
    a.Appo_Subject,
    a.Appo_Order,
    pr.Prac_FullName,
    ccRoom.Capt_FR AS Appo_Room,
    ccStatus.Capt_FR AS Appo_Status,
    a.Appo_AgencyID,
    t.Apty_Label AS Appo_Motif,
    p.Pati_FullName,
    COALESCE(p.Pati_MobileNumber, p.Pati_PhoneNumber) AS PatientPhone,
    a.Appo_PracticionnerID,
    a.Appo_TypeID,
    a.Appo_Room AS RoomID,
    p.Pati_BirthDate
FROM dbo.Appointment a
LEFT JOIN dbo.Patient p ON p.Pati_ID = a.Appo_PatientID
LEFT JOIN dbo.Practitioner pr ON pr.Prac_ID = a.Appo_PracticionnerID
LEFT JOIN dbo.AppointmentType t ON t.Apty_ID = a.Appo_TypeID
LEFT JOIN dbo.CustomCaption ccRoom ON ccRoom.Capt_Family = 'Appo_Room' AND ccRoom.Capt_Code = a.Appo_Room AND ccRoom.Capt_Deleted IS NULL
LEFT JOIN dbo.CustomCaption ccStatus ON ccStatus.Capt_Family = 'Appo_Status' AND ccStatus.Capt_Code = a.Appo_Status AND ccStatus.Capt_Deleted IS NULL
WHERE a.Appo_Deleted IS NULL;
GO
-- Prescriber with city name and country text; Pres_Title stays the code.
CREATE VIEW dbo.VPrescriber AS
SELECT p.Pres_ID,
    p.Pres_FirstName,
    p.Pres_LastName,
    p.Pres_FullName,
    p.Pres_Title,
    p.Pres_IDNumber,
    p.Pres_Profession AS Pres_Speciality,
    p.Pres_Address1,
    p.Pres_PostCode,
    c.City_Name AS City_name,
    p.Pres_PhoneNumber,
    p.Pres_SecondPhoneNumber,
    p.Pres_Fax,
    p.Pres_MailAddress,
    p.Pres_RPPS,
    p.Pres_ADELI,
    COALESCE(cc.Capt_FR, p.Pres_CountryID) AS Pres_Country
FROM dbo.Prescriber p
LEFT JOIN dbo.City c ON c.City_ID = p.Pres_CityID
LEFT JOIN dbo.CustomCaption cc ON cc.Capt_Family = 'country' AND cc.Capt_Code = p.Pres_CountryID AND cc.Capt_Deleted IS NULL;
GO
-- Live billed lines of live appointments; AcdePaymentMode repeats Acde_PaymentMode under the name ReturnRecetteStat filters on.
CREATE VIEW dbo.VActeDetails AS
SELECT d.Acde_ID AS ID,
    a.Appo_StartDate AS AppointmentDate,
    p.Pati_FullName,
    pr.Prac_FullName,
    d.Acde_TTC * COALESCE(d.Acde_Quantity, 1) AS Amount,
    ccP.Capt_FR AS PaymentMode,
    COALESCE(d.Acde_LineDescription, ac.Acte_Description) AS Label,
    CAST(NULL AS nvarchar(255)) AS PaymentStatus,
    CAST(NULL AS decimal(18,2)) AS AmountToPay,
    d.Acde_PaymentMode,
    d.Acde_PaymentMode AS AcdePaymentMode,
    a.Appo_PracticionnerID
FROM dbo.ActeDetail d
INNER JOIN dbo.Appointment a ON a.Appo_ID = d.Acde_AppointmentID AND a.Appo_Deleted IS NULL
LEFT JOIN dbo.Acte ac ON ac.Acte_ID = d.Acde_ActeID
LEFT JOIN dbo.Patient p ON p.Pati_ID = a.Appo_PatientID
LEFT JOIN dbo.Practitioner pr ON pr.Prac_ID = a.Appo_PracticionnerID
LEFT JOIN dbo.CustomCaption ccP ON ccP.Capt_Family = 'Acde_PaymentMode' AND ccP.Capt_Code = d.Acde_PaymentMode AND ccP.Capt_Deleted IS NULL
WHERE d.Acde_Deleted IS NULL;
GO
