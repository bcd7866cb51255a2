-- Rows a first start needs that no screen creates. Run once after 01_schema.sql:
--   sqlcmd -S localhost -E -f 65001 -i 001_P7DataCenter/sql/02_seed.sql   (-f 65001: the file is UTF-8)
-- Login: admin@podosat.local / podosat7 (Prac_Password is the uppercase MD5 hex the login screen computes).
USE Podosat7;
GO
INSERT INTO dbo.HeadQuarter (Head_ID, Head_Name, Head_CreatedDate, Head_Status)
VALUES (N'00000000-0000-0000-0000-000000000001', N'Cabinet', GETDATE(), N'active');
INSERT INTO dbo.Agency (Agen_ID, Agen_HeadQuarterID)
VALUES (N'00000000-0000-0000-0000-000000000002', N'00000000-0000-0000-0000-000000000001');
INSERT INTO dbo.Practitioner (Prac_ID, Prac_FirstName, Prac_LastName, Prac_FullName, Prac_MailAddress, Prac_Login, Prac_Password,
    Prac_Title, Prac_Status, Prac_Type, Prac_AgencyID, Prac_HeadQuarterID, Prac_Language, Prac_Country, Prac_IsAdmin, Prac_CreatedDate)
VALUES (N'00000000-0000-0000-0000-000000000003', N'Admin', N'Podosat', N'Podosat Admin', N'admin@podosat.local', N'admin@podosat.local',
    N'F722F07D00A152464806D962AE4AEE51', N'podologue', N'active', N'practitioner', N'00000000-0000-0000-0000-000000000002',
    N'00000000-0000-0000-0000-000000000001', N'FR', N'FR', 1, GETDATE());
INSERT INTO dbo.AppointmentType (Apty_ID, Apty_Label, Apty_Duration) VALUES
(CONVERT(nvarchar(50), NEWID()), N'Consultation', 30),
(CONVERT(nvarchar(50), NEWID()), N'Soins de pédicurie', 45),
(CONVERT(nvarchar(50), NEWID()), N'Bilan podologique', 60);
GO
-- Choice lists of the seeded agency: cities for the patient's postcode lookup, prescribers, symptom
-- headers with their phrases and prescription headers with their lines (consultation screen).
-- The *_Deleted columns stay NULL: the lists read NULL as "not deleted".
INSERT INTO dbo.City (City_ID, City_PostCode, City_Name) VALUES
(N'00000000-0000-0000-0001-000000000001', N'75011', N'Paris'),
(N'00000000-0000-0000-0001-000000000002', N'69001', N'Lyon'),
(N'00000000-0000-0000-0001-000000000003', N'69100', N'Villeurbanne'),
(N'00000000-0000-0000-0001-000000000004', N'13001', N'Marseille'),
(N'00000000-0000-0000-0001-000000000005', N'31000', N'Toulouse'),
(N'00000000-0000-0000-0001-000000000006', N'33000', N'Bordeaux'),
(N'00000000-0000-0000-0001-000000000007', N'59000', N'Lille');
INSERT INTO dbo.Prescriber (Pres_ID, Pres_Title, Pres_FirstName, Pres_LastName, Pres_FullName, Pres_Profession, Pres_Address1,
    Pres_PostCode, Pres_CityID, Pres_PhoneNumber, Pres_CountryID, Pres_AgencyID, Pres_CreatedDate)
SELECT id, N'dr', fn, ln, fn + N' ' + ln, prof, adr, cp, city, tel, N'FR', N'00000000-0000-0000-0000-000000000002', GETDATE() FROM (VALUES
(N'00000000-0000-0000-0002-000000000001', N'Claire', N'Martin', N'Médecin généraliste', N'12 rue de la République',
    N'69001', N'00000000-0000-0000-0001-000000000002', N'04 78 00 00 01'),
(N'00000000-0000-0000-0002-000000000002', N'Paul', N'Bernard', N'Rhumatologue', N'5 avenue Jean Jaurès',
    N'69100', N'00000000-0000-0000-0001-000000000003', N'04 72 00 00 02'),
(N'00000000-0000-0000-0002-000000000003', N'Sophie', N'Lefèvre', N'Chirurgien orthopédiste', N'40 boulevard Voltaire',
    N'75011', N'00000000-0000-0000-0001-000000000001', N'01 43 00 00 03')
) AS v (id, fn, ln, prof, adr, cp, city, tel);
INSERT INTO dbo.InterrogatoryHeader (Inhe_ID, Inhe_Code, Inhe_Text, Inhe_Order, Inhe_AgencyID, Inhe_CreatedDate)
SELECT id, c, t, o, N'00000000-0000-0000-0000-000000000002', GETDATE() FROM (VALUES
(N'00000000-0000-0000-0003-000000000001', N'motif', N'Motif de consultation', 1),
(N'00000000-0000-0000-0003-000000000002', N'localisation', N'Localisation de la douleur', 2),
(N'00000000-0000-0000-0003-000000000003', N'antecedents', N'Antécédents', 3)
) AS v (id, c, t, o);
INSERT INTO dbo.InterrogatoryChild (Inch_ID, Inch_HeaderID, Inch_Label, Inch_Order, Inch_CreatedDate)
SELECT CONVERT(nvarchar(50), NEWID()), h, l, o, GETDATE() FROM (VALUES
(N'00000000-0000-0000-0003-000000000001', N'Douleur au talon', 1),
(N'00000000-0000-0000-0003-000000000001', N'Ongle incarné', 2),
(N'00000000-0000-0000-0003-000000000001', N'Cors et durillons', 3),
(N'00000000-0000-0000-0003-000000000001', N'Suivi du pied diabétique', 4),
(N'00000000-0000-0000-0003-000000000002', N'Pied droit', 1),
(N'00000000-0000-0000-0003-000000000002', N'Pied gauche', 2),
(N'00000000-0000-0000-0003-000000000002', N'Avant-pied', 3),
(N'00000000-0000-0000-0003-000000000002', N'Arrière-pied', 4),
(N'00000000-0000-0000-0003-000000000002', N'Cheville', 5),
(N'00000000-0000-0000-0003-000000000003', N'Diabète', 1),
(N'00000000-0000-0000-0003-000000000003', N'Traitement anticoagulant', 2),
(N'00000000-0000-0000-0003-000000000003', N'Entorse de cheville', 3),
(N'00000000-0000-0000-0003-000000000003', N'Chirurgie du pied', 4)
) AS v (h, l, o);
INSERT INTO dbo.PrescriptionHeader (Prhe_ID, Prhe_Display, Prhe_Order, Prhe_AgencyID, Prhe_CreatedDate)
SELECT id, d, o, N'00000000-0000-0000-0000-000000000002', GETDATE() FROM (VALUES
(N'00000000-0000-0000-0004-000000000001', N'Orthèses plantaires', 1),
(N'00000000-0000-0000-0004-000000000002', N'Soins locaux', 2),
(N'00000000-0000-0000-0004-000000000003', N'Conseils de chaussage', 3)
) AS v (id, d, o);
INSERT INTO dbo.PrescriptionLine (Prli_ID, Prli_HeaderID, Prli_Display, Prli_Order)
SELECT CONVERT(nvarchar(50), NEWID()), h, d, o FROM (VALUES
(N'00000000-0000-0000-0004-000000000001', N'Semelles orthopédiques sur moulage', 1),
(N'00000000-0000-0000-0004-000000000001', N'Semelles amortissantes', 2),
(N'00000000-0000-0000-0004-000000000001', N'Talonnettes', 3),
(N'00000000-0000-0000-0004-000000000002', N'Crème kératolytique à appliquer chaque soir', 1),
(N'00000000-0000-0000-0004-000000000002', N'Bain de pieds tiède, bien sécher entre les orteils', 2),
(N'00000000-0000-0000-0004-000000000002', N'Pansement protecteur en silicone', 3),
(N'00000000-0000-0000-0004-000000000003', N'Chaussures larges à bout rond', 1),
(N'00000000-0000-0000-0004-000000000003', N'Chaussures de sport adaptées à l''activité', 2),
(N'00000000-0000-0000-0004-000000000003', N'Éviter les talons de plus de 4 cm', 3)
) AS v (h, d, o);
GO
-- Captions read as data: the "none" entry, reminder modes, and the families that fill choice lists
-- or whose codes the code stores and tests ("new", "cancelled", "F"/"M", "sentby", "ssl-on", "check"...).
INSERT INTO dbo.CustomCaption (Capt_ID, Capt_Family, Capt_Code, Capt_Order, Capt_FR, Capt_EN)
SELECT CONVERT(nvarchar(50), NEWID()), f, c, o, fr, en FROM (VALUES
(N'display', N'none', 1, N'Aucun', N'None'),
(N'display', N'day-view', 2, N'Rappels du jour', N'Today''s reminders'),
(N'display', N'week-view', 3, N'Rappels de la semaine', N'This week''s reminders'),
(N'ViewTypes', N'day', 1, N'Jour', N'Day'),
(N'ViewTypes', N'week', 2, N'Semaine', N'Week'),
(N'ViewTypes', N'month', 3, N'Mois', N'Month'),
(N'Appo_Room', N'room-1', 1, N'Salle 1', N'Room 1'),
(N'Appo_Room', N'room-2', 2, N'Salle 2', N'Room 2'),
(N'Appo_Status', N'new', 1, N'Nouveau', N'New'),
(N'Appo_Status', N'confirmed', 2, N'Confirmé', N'Confirmed'),
(N'Appo_Status', N'done', 3, N'Terminé', N'Done'),
(N'Appo_Status', N'cancelled', 4, N'Annulé', N'Cancelled'),
(N'Pati_Gender', N'F', 1, N'Femme', N'Female'),
(N'Pati_Gender', N'M', 2, N'Homme', N'Male'),
(N'Pati_Title', N'mrs', 1, N'Madame', N'Mrs'),
(N'Pati_Title', N'mr', 2, N'Monsieur', N'Mr'),
(N'PatiPres_Title', N'prescriber', 1, N'Médecin traitant', N'Family doctor'),
(N'PatiPres_Title', N'sentby', 2, N'Adressé par', N'Referred by'),
(N'Pres_Title', N'dr', 1, N'Docteur', N'Doctor'),
(N'Pres_Title', N'pr', 2, N'Professeur', N'Professor'),
(N'Prac_Title', N'podologue', 1, N'Pédicure-podologue', N'Podiatrist'),
(N'Pati_Profession', N'employee', 1, N'Salarié', N'Employee'),
(N'Pati_Profession', N'self-employed', 2, N'Indépendant', N'Self-employed'),
(N'Pati_Profession', N'student', 3, N'Étudiant', N'Student'),
(N'Pati_Profession', N'retired', 4, N'Retraité', N'Retired'),
(N'Pati_Sport', N'running', 1, N'Course à pied', N'Running'),
(N'Pati_Sport', N'walking', 2, N'Randonnée', N'Hiking'),
(N'Pati_Sport', N'football', 3, N'Football', N'Football'),
(N'Pati_Sport', N'tennis', 4, N'Tennis', N'Tennis'),
(N'Pati_Sport', N'cycling', 5, N'Cyclisme', N'Cycling'),
(N'country', N'FR', 1, N'France', N'France'),
(N'country', N'BE', 2, N'Belgique', N'Belgium'),
(N'country', N'CH', 3, N'Suisse', N'Switzerland'),
(N'country', N'LU', 4, N'Luxembourg', N'Luxembourg'),
(N'country', N'DE', 5, N'Allemagne', N'Germany'),
(N'country', N'ES', 6, N'Espagne', N'Spain'),
(N'country', N'IT', 7, N'Italie', N'Italy'),
(N'ssl_options', N'ssl-on', 1, N'SSL activé', N'SSL on'),
(N'ssl_options', N'ssl-off', 2, N'SSL désactivé', N'SSL off'),
(N'Acde_PaymentMode', N'cash', 1, N'Espèces', N'Cash'),
(N'Acde_PaymentMode', N'bankcard', 2, N'Carte bancaire', N'Bank card'),
(N'Acde_PaymentMode', N'check', 3, N'Chèque', N'Check'),
(N'Acde_PaymentMode', N'transfer', 4, N'Virement', N'Transfer'),
(N'Paym_Method', N'cash', 1, N'Espèces', N'Cash'),
(N'Paym_Method', N'bankcard', 2, N'Carte bancaire', N'Bank card'),
(N'Paym_Method', N'check', 3, N'Chèque', N'Check'),
(N'Paym_Method', N'transfer', 4, N'Virement', N'Transfer')
) AS v (f, c, o, fr, en);
GO
