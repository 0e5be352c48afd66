-- The CustomerAccess database for SQLite, as GenericDbContext maps it, with the stored procedures the
-- services call and the reference rows the code depends on.
-- Create a database file with: sqlite3 CustomerAccess.db < 002_CustomerAccessRepository/Database/CustomerAccess.sql

CREATE TABLE Clients (
    ClientId nvarchar(128) NOT NULL PRIMARY KEY,
    LastName nvarchar,
    FirstName nvarchar,
    DateOfBirth datetime,
    MaritalStatus nvarchar,
    DocType nvarchar,
    DocNumber nvarchar,
    Sex nvarchar,
    FullName nvarchar,
    MailingPreference nvarchar
);

CREATE TABLE Addresses (
    ClientId nvarchar(128) NOT NULL,
    Seq integer NOT NULL,
    AddressType nvarchar,
    Address nvarchar,
    PRIMARY KEY (ClientId, Seq)
);

CREATE TABLE EMails (
    ClientId nvarchar(128) NOT NULL,
    Seq integer NOT NULL,
    EMailType smallint,
    EMail nvarchar,
    PRIMARY KEY (ClientId, Seq)
);

CREATE TABLE PhoneNumbers (
    ClientId nvarchar(128) NOT NULL,
    Seq integer NOT NULL,
    PhoneNumberType nvarchar,
    PhoneNumber nvarchar,
    PRIMARY KEY (ClientId, Seq)
);

CREATE TABLE Policies (
    ApplicationId nvarchar(128) NOT NULL PRIMARY KEY,
    PolicyNumber nvarchar,
    LastChangeDate datetime,
    LifePlannerId nvarchar,
    ClientId nvarchar(128),
    InsuredClientId nvarchar(128),
    Status nvarchar,
    StatusDesc nvarchar,
    StartDate datetime,
    EmmissionDate datetime,
    EndDate nvarchar,
    BillMode nvarchar,
    Currency nvarchar,
    PaymentMethod nvarchar,
    PaymentAccount nvarchar,
    StampTax decimal,
    SSNTax decimal,
    IIBBTax decimal,
    PolicyFee decimal,
    FundsMainAccount decimal,
    FundsAdditional decimal,
    RescueMainAccount decimal,
    RescueAdditional decimal,
    LoanAmount decimal,
    CashEnhac decimal,
    LastSystemUpdate datetime,
    LastLoanUpdate datetime,
    LastRescueAccountUpdate datetime,
    LastInvoiceUpdate datetime,
    RescueTemp decimal,
    Rescue decimal,
    SumInsured decimal,
    Premium decimal,
    LPLastName nvarchar,
    LPFirstName nvarchar,
    GuranteedRate decimal,
    LPTelephone nvarchar,
    LPMobile nvarchar,
    LPEMail nvarchar,
    GuranteedRateAdditionalFunds decimal,
    AutomaticPayment nvarchar,
    MailingAddress nvarchar,
    MailingZipcode nvarchar,
    MailingCity nvarchar,
    MailingState nvarchar,
    ShowFondRescGarantizados int,
    FondoGarantCtaPpal float,
    FondoGarantCtaAdic float,
    RescateGarantCtaPpal float,
    RescateGarantCtaAdic float,
    RescateGarantProrSald float,
    IVA decimal
);

CREATE TABLE Payments (
    ApplicationId nvarchar(128) NOT NULL,
    SeqNo int NOT NULL,
    PolicyNumber nvarchar,
    RDate datetime,
    ADate datetime,
    RAmount decimal,
    PaymtMethod nvarchar,
    PRIMARY KEY (ApplicationId, SeqNo)
);

CREATE TABLE Beneficiaries (
    ApplicationId nvarchar(128) NOT NULL,
    SeqNum integer NOT NULL,
    LastName nvarchar,
    FirstName nvarchar,
    Type nvarchar,
    Relation nvarchar,
    Pct decimal,
    Designation nvarchar,
    DocType nvarchar,
    DocNum nvarchar,
    PRIMARY KEY (ApplicationId, SeqNum)
);

CREATE TABLE Products (
    ApplicationId nvarchar(128) NOT NULL,
    Coverage smallint NOT NULL,
    Seq int NOT NULL,
    Product nvarchar,
    StartDate datetime,
    IsBaseCoverage bit,
    StatusDesc nvarchar,
    GuranteedRate decimal,
    ExtraPremium decimal,
    SumInsured decimal,
    Premium decimal,
    PRIMARY KEY (ApplicationId, Coverage, Seq)
);

CREATE TABLE MovementHistories (
    ApplicationId nvarchar(128) NOT NULL,
    Coverage smallint NOT NULL,
    Transact smallint NOT NULL,
    Sequence int NOT NULL,
    Product nvarchar,
    Date datetime,
    Activity int,
    ActivityDescription nvarchar,
    Amount nvarchar,
    PRIMARY KEY (ApplicationId, Coverage, Transact, Sequence)
);

CREATE TABLE RentaDiaria (
    PolicyNumber nvarchar(128) NOT NULL PRIMARY KEY,
    EmisionDate datetime,
    HiredDays int NOT NULL,
    RemainingDays int NOT NULL
);

CREATE TABLE StatusPols (
    Id INTEGER PRIMARY KEY,
    Status nvarchar,
    StatusPolicy nvarchar,
    IsActive bit NOT NULL,
    IsDeleted bit NOT NULL
);

CREATE TABLE StatusProds (
    Id INTEGER PRIMARY KEY,
    Status nvarchar,
    StatusProduct nvarchar,
    IsDeleted bit NOT NULL
);

CREATE TABLE Faqs (
    Id INTEGER PRIMARY KEY,
    Title nvarchar(200) NOT NULL,
    Description nvarchar(1500) NOT NULL,
    IsDeleted bit,
    [Order] int
);

CREATE TABLE FormClients (
    Id INTEGER PRIMARY KEY,
    Name nvarchar(200) NOT NULL,
    Descript nvarchar(1500) NOT NULL,
    LastDate datetime,
    FormFile blob,
    IsDeleted bit
);

CREATE TABLE GroupsDocs (
    Id INTEGER PRIMARY KEY,
    Title nvarchar(150),
    IsDeleted bit NOT NULL
);

CREATE TABLE TypeDocs (
    Id INTEGER PRIMARY KEY,
    GroupId int NOT NULL,
    Title nvarchar(150),
    Download int,
    LetterCode nvarchar(3) NOT NULL
);

CREATE TABLE DocumentLetters (
    Id INTEGER PRIMARY KEY,
    LetterCode nvarchar,
    FirstDownload datetime,
    LastDownload datetime,
    PolicyNumber nvarchar(15),
    ProccessDate datetime,
    Guid uniqueidentifier NOT NULL,
    FileName nvarchar
);

-- The file of each DocumentLetters row (by its Guid), in pieces read back in PieceNo order through decryptbykey.
CREATE TABLE EncryptedFileStore (
    FileGuid uniqueidentifier NOT NULL,
    PieceNo int NOT NULL,
    Data blob,
    PRIMARY KEY (FileGuid, PieceNo)
);

CREATE TABLE Users (
    Id INTEGER PRIMARY KEY,
    User nvarchar(100) NOT NULL,
    DocType nvarchar(30),
    DocNumber nvarchar(50),
    Sex nvarchar(30),
    Status smallint,
    Email nvarchar(50),
    Policy nvarchar(50)
);

CREATE TABLE AuditObjects (
    Id INTEGER PRIMARY KEY,
    User nvarchar NOT NULL,
    UserImpersonate nvarchar,
    [Table] nvarchar NOT NULL,
    Property nvarchar NOT NULL,
    LastValue nvarchar,
    NewValue nvarchar,
    FieldId int NOT NULL,
    [Action] nvarchar NOT NULL,
    Date datetime NOT NULL,
    Ip nvarchar(200)
);

CREATE TABLE Countries (
    Id INTEGER PRIMARY KEY,
    Name nvarchar
);

CREATE TABLE Provinces (
    Id INTEGER PRIMARY KEY,
    Name nvarchar,
    IdCountry int NOT NULL
);

CREATE TABLE TransactionTypes (
    Id INTEGER PRIMARY KEY,
    Description nvarchar
);

CREATE TABLE TransactionStates (
    Id INTEGER PRIMARY KEY,
    Description nvarchar
);

CREATE TABLE TransactionRequests (
    Id INTEGER PRIMARY KEY,
    RequestDate datetime NOT NULL,
    RequestEndDate datetime,
    ProcessedVT bit NOT NULL,
    ApplicationId nvarchar(128) NOT NULL,
    TransactionStateId int NOT NULL,
    TransactionTypeId int NOT NULL
);

CREATE TABLE ChangeAddressRequests (
    Id integer NOT NULL PRIMARY KEY,
    ZipCode nvarchar,
    Locality nvarchar,
    Address nvarchar,
    Floor int,
    Apartment nvarchar,
    IdProvince int NOT NULL
);

CREATE TABLE ChangeMailRequests (
    Id integer NOT NULL PRIMARY KEY,
    Mail nvarchar,
    Confirm bit NOT NULL,
    TokenValidate nvarchar
);

CREATE TABLE ChangePhoneRequests (
    Id integer NOT NULL PRIMARY KEY,
    Number integer NOT NULL,
    CountryCodeNumber int NOT NULL,
    ProvinceCodeNumber int NOT NULL,
    InternalNumber int
);

CREATE TABLE SignatureRequests (
    Id INTEGER PRIMARY KEY,
    CreationDate datetime NOT NULL,
    PolicyNumber nvarchar,
    ClientId nvarchar,
    DocumentType int NOT NULL,
    DocumentId nvarchar,
    DocumentName nvarchar,
    DestinationContent nvarchar,
    SignatureOnlineStatus nvarchar,
    SignatureOnlineDate datetime,
    SignatureOnlineUser nvarchar,
    SignatureInPersonStatus nvarchar,
    SignatureInPersonDate datetime,
    SignatureInPersonUser nvarchar,
    AddressIP nvarchar,
    DeviceName nvarchar,
    PolicyStatus nvarchar,
    UpdateDate datetime NOT NULL,
    Observations nvarchar,
    ProcedureNumber integer
);

-- Stored procedures: "exec dbo.Name @a, @b" runs Body with the values bound to Parameters in order.
CREATE TABLE StoredProcedures (
    Name nvarchar NOT NULL PRIMARY KEY,
    Parameters nvarchar,
    Body nvarchar NOT NULL
);

INSERT INTO StoredProcedures (Name, Parameters, Body) VALUES
('GetPoliciesPendingSignatureByUser', '@userId',
'SELECT DISTINCT p.PolicyNumber
FROM Users u
JOIN Clients c ON c.DocType = u.DocType AND c.DocNumber = u.DocNumber AND c.Sex = u.Sex
JOIN Policies p ON p.ClientId = c.ClientId
WHERE u.Id = @userId
AND EXISTS (SELECT 1 FROM SignatureRequests s
            WHERE s.PolicyNumber = substr(''000000000000000'' || trim(p.PolicyNumber), -15) AND s.ProcedureNumber IS NULL)
ORDER BY p.PolicyNumber'),
('GetSignatureRequestsByPolicy', '@policyNumber',
'SELECT s.Id, s.PolicyNumber, s.DocumentType, s.DestinationContent,
       CASE WHEN s.DocumentType BETWEEN 201 AND 250 THEN ''Notificación'' ELSE ''Firma'' END AS DocumentTypeDescription,
       s.DocumentId, s.DocumentName, IFNULL(s.SignatureOnlineStatus, ''Pendiente'') AS Status,
       s.CreationDate AS EmmissionDate, NULL AS AcceptanceDeadline, s.UpdateDate AS DocumentDate
FROM SignatureRequests s
WHERE s.PolicyNumber = substr(''000000000000000'' || trim(@policyNumber), -15) AND s.ProcedureNumber IS NULL
ORDER BY s.Id');

-- Reference rows.
INSERT INTO TransactionTypes (Id, Description) VALUES
(1, 'Cambio Domicilio Particular'),
(2, 'Cambio Domicilio Fiscal'),
(3, 'Cambio Domicilio Correspondencia'),
(4, 'Cambio Teléfono Particular'),
(5, 'Cambio Teléfono Celular'),
(6, 'Cambio Teléfono Laboral'),
(7, 'Cambio Email'),
(8, 'Aceptación Documentación');

INSERT INTO TransactionStates (Id, Description) VALUES
(1, 'Pendiente'),
(2, 'Aceptado'),
(3, 'Rechazado');

INSERT INTO StatusPols (Id, Status, StatusPolicy, IsActive, IsDeleted) VALUES
(1, 'ACTIVE', 'Activa', 1, 0),
(2, 'LAPSED', 'Caducada', 0, 0),
(3, 'SURRENDERED', 'Rescatada', 0, 0),
(4, 'CANCELLED', 'Anulada', 0, 0);

INSERT INTO StatusProds (Id, Status, StatusProduct, IsDeleted) VALUES
(1, 'ACTIVE', 'Activa', 0),
(2, 'LAPSED', 'Caducada', 0),
(3, 'SURRENDERED', 'Rescatada', 0),
(4, 'CANCELLED', 'Anulada', 0);

INSERT INTO Countries (Id, Name) VALUES (1, 'Argentina');

INSERT INTO Provinces (Id, Name, IdCountry) VALUES
(1, 'Ciudad Autónoma de Buenos Aires', 1),
(2, 'Buenos Aires', 1),
(3, 'Catamarca', 1),
(4, 'Chaco', 1),
(5, 'Chubut', 1),
(6, 'Córdoba', 1),
(7, 'Corrientes', 1),
(8, 'Entre Ríos', 1),
(9, 'Formosa', 1),
(10, 'Jujuy', 1),
(11, 'La Pampa', 1),
(12, 'La Rioja', 1),
(13, 'Mendoza', 1),
(14, 'Misiones', 1),
(15, 'Neuquén', 1),
(16, 'Río Negro', 1),
(17, 'Salta', 1),
(18, 'San Juan', 1),
(19, 'San Luis', 1),
(20, 'Santa Cruz', 1),
(21, 'Santa Fe', 1),
(22, 'Santiago del Estero', 1),
(23, 'Tierra del Fuego', 1),
(24, 'Tucumán', 1);
