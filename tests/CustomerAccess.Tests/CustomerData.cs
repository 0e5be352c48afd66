/*
 * Seeds the shared customer rows with a single parameterised SQL batch through
 * TestDatabase.Execute. The service test classes call it right after recreating the database.
 */
using System;

namespace CustomerAccess.Tests
{
    /// <summary>
    /// One customer (user "jperez", client J100) holding an active policy A1 (number 1001, insured J200, life planner
    /// N300) and a lapsed policy A2 (number 1002, no life planner), with their contact data, products, payments and
    /// beneficiaries; and a second user "mgomez" (client J400) with an active policy A3 (number 1003). Letter 1 (policy
    /// 1001, processed today, in two file pieces) is new, letter 2 (1001) was downloaded, letter 3 is of policy 1003.
    /// </summary>
    public static class CustomerData
    {
        /// <summary>
        /// Static readonly, so it is generated once per test run and differs between runs. It is
        /// letter 1's file guid, which lets tests query that letter's stored pieces directly.
        /// </summary>
        public static readonly Guid LetterGuid = Guid.NewGuid();

        public static void Insert()
        {
            // The trailing arguments bind in order to @p0 through @p7. @p0 is 2015-03-01, used for
            // births and policy dates. @p1 (2020-01-10) and @p2 (2020-02-10) are the payment
            // dates. @p3 is today, the letters' processing date. @p4 is LetterGuid. @p5 is a new
            // guid shared by letters 2 and 3. @p6 and @p7 are {1,2,3} and {4,5}. Letter 1's pieces
            // are inserted piece 2 first, so only a read ordered by PieceNo gives 1 to 5.
            TestDatabase.Execute(@"
INSERT INTO Clients (ClientId, FirstName, LastName, DocType, DocNumber, Sex, DateOfBirth) VALUES
 ('J100', 'Juan', 'Perez', 'DNI', '20123456', 'M', @p0), ('J200', 'Ana', 'Perez', 'DNI', '22333444', 'F', @p0),
 ('N300', 'Laura', 'Diaz', 'DNI', '18999888', 'F', @p0), ('J400', 'Marta', 'Gomez', 'DNI', '30111222', 'F', @p0);
INSERT INTO Addresses (ClientId, Seq, AddressType, Address) VALUES
 ('J100', 1, 'CORRESP', 'Av. Corrientes 1234'), ('J100', 2, 'LEGAL', 'Florida 100');
INSERT INTO EMails (ClientId, Seq, EMailType, EMail) VALUES ('J100', 1, 2, 'otro@example.com'), ('J100', 2, 1, 'juan@example.com');
INSERT INTO PhoneNumbers (ClientId, Seq, PhoneNumberType, PhoneNumber) VALUES ('J100', 1, 'CEL', '1155554444'), ('J100', 2, 'PART', '45556666');
INSERT INTO Users (Id, User, DocType, DocNumber, Sex, Status, Email, Policy) VALUES
 (1, 'jperez', 'DNI', '20123456', 'M', 1, 'juan@example.com', '1001'), (2, 'mgomez', 'DNI', '30111222', 'F', 1, 'marta@example.com', '1003');
INSERT INTO Policies (ApplicationId, PolicyNumber, ClientId, InsuredClientId, LifePlannerId, StatusDesc, Currency, StartDate, EmmissionDate,
  Premium, SumInsured, GuranteedRate, GuranteedRateAdditionalFunds, FundsMainAccount, FundsAdditional, LPFirstName, LPLastName) VALUES
 ('A1', '1001', 'J100', 'J200', 'N300', 'Active', 'USD', @p0, @p0, 120.5, 100000, 4.5, 0.03, 1500, 500, 'Laura', 'Diaz'),
 ('A2', '1002', 'J100', 'J100', NULL, 'Lapsed', 'USD', @p0, @p0, 80, 50000, 4, 0.02, 0, 0, NULL, NULL),
 ('A3', '1003', 'J400', 'J400', 'N300', 'ACTIVE', 'ARS', @p0, @p0, 90, 70000, 4, 0.02, 0, 0, 'Laura', 'Diaz');
INSERT INTO Products (ApplicationId, Coverage, Seq, Product, StartDate, IsBaseCoverage, StatusDesc, GuranteedRate, SumInsured, Premium) VALUES
 ('A1', 1, 1, 'Vida Entera', @p0, 1, 'ACTIVE', NULL, 100000, 100), ('A1', 4201, 1, 'Fondo Adicional', @p1, 0, 'ACTIVE', NULL, 0, 0),
 ('A1', 2501, 1, 'Renta Diaria', @p1, 0, 'LAPSED', NULL, 3000, 20.5);
INSERT INTO RentaDiaria (PolicyNumber, EmisionDate, HiredDays, RemainingDays) VALUES ('1001', @p1, 30, 12);
INSERT INTO Payments (ApplicationId, SeqNo, PolicyNumber, RDate, ADate, RAmount, PaymtMethod) VALUES
 ('A1', 1, '1001', @p1, @p1, 120.5, 'Tarjeta'), ('A1', 2, '1001', @p2, @p2, 120.5, 'Tarjeta');
INSERT INTO Beneficiaries (ApplicationId, SeqNum, FirstName, LastName, Relation, Pct, Designation, DocType, DocNum) VALUES
 ('A1', 1, 'Ana', 'Perez', 'Esposa', 100, 'Primary', 'DNI', '22333444');
INSERT INTO GroupsDocs (Id, Title, IsDeleted) VALUES (1, 'Cartas', 0);
INSERT INTO TypeDocs (Id, GroupId, Title, Download, LetterCode) VALUES (1, 1, 'Aviso de cobro', 10, 'AVC');
INSERT INTO DocumentLetters (Id, LetterCode, PolicyNumber, ProccessDate, Guid, FileName, FirstDownload, LastDownload) VALUES
 (1, 'AVC', '1001', @p3, @p4, 'aviso.pdf', NULL, NULL), (2, 'AVC', '1001', @p3, @p5, 'aviso2.pdf', @p3, @p3),
 (3, 'AVC', '1003', @p3, @p5, 'aviso3.pdf', NULL, NULL);
INSERT INTO EncryptedFileStore (FileGuid, PieceNo, Data) VALUES (@p4, 2, @p7), (@p4, 1, @p6), (@p5, 1, @p7);",
                new DateTime(2015, 3, 1), new DateTime(2020, 1, 10), new DateTime(2020, 2, 10), DateTime.Today,
                LetterGuid, Guid.NewGuid(), new byte[] { 1, 2, 3 }, new byte[] { 4, 5 });
        }
    }
}
