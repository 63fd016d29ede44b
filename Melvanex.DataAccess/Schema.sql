-- The SQLite schema and its seed rows; applied once, when the database file does not exist yet.
-- Each table is named after its entity class. Lookup names are seeded in English on the lookup table and
-- localized in the matching <Lookup>Locale table for every locale.

CREATE TABLE Locale (Id INTEGER PRIMARY KEY AUTOINCREMENT, Code TEXT NOT NULL UNIQUE, Name TEXT NOT NULL);
CREATE TABLE LocalizedLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, TargetLocaleId INTEGER NOT NULL REFERENCES Locale (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);

CREATE TABLE Role (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL);
CREATE TABLE RoleLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, RoleId INTEGER NOT NULL REFERENCES Role (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);

CREATE TABLE Broker (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, IsLocked BOOLEAN NOT NULL DEFAULT 0, ImageUrl TEXT);

CREATE TABLE [User] (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Email TEXT NOT NULL UNIQUE COLLATE NOCASE,
    PasswordHash TEXT,
    SecurityStamp TEXT,
    DisplayName TEXT,
    RoleId INTEGER NOT NULL REFERENCES Role (Id),
    BrokerId INTEGER REFERENCES Broker (Id),
    LocaleId INTEGER NOT NULL DEFAULT 1 REFERENCES Locale (Id),
    IsActive BOOLEAN NOT NULL DEFAULT 0,
    LockoutEnabled BOOLEAN NOT NULL DEFAULT 0,
    LockoutEndDateUtc DATETIME,
    AccessFailedCount INTEGER NOT NULL DEFAULT 0,
    InvalidateTokenTimestamp DATETIME);
CREATE TABLE UserInvitation (Id INTEGER PRIMARY KEY AUTOINCREMENT, UserId INTEGER NOT NULL REFERENCES [User] (Id) ON DELETE CASCADE, Token TEXT NOT NULL UNIQUE, CreatedDate DATETIME NOT NULL, IsUsed BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE UserInvitationHistory (Id INTEGER PRIMARY KEY AUTOINCREMENT, UserId INTEGER NOT NULL REFERENCES [User] (Id) ON DELETE CASCADE, SentDate DATETIME NOT NULL);

CREATE TABLE Market (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL);
CREATE TABLE Asset (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT NOT NULL,
    Address TEXT,
    City TEXT,
    MarketId INTEGER REFERENCES Market (Id) ON DELETE SET NULL,
    BrokerId INTEGER REFERENCES Broker (Id),
    ImageUrl TEXT,
    IsArchived BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE Landlord (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, BrokerId INTEGER REFERENCES Broker (Id));
CREATE TABLE AssetLandlord (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INTEGER NOT NULL REFERENCES Asset (Id) ON DELETE CASCADE, LandlordId INTEGER NOT NULL REFERENCES Landlord (Id) ON DELETE CASCADE);
CREATE TABLE AssetObject (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INTEGER NOT NULL REFERENCES Asset (Id) ON DELETE CASCADE, Name TEXT NOT NULL, IsHidden BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE Floor (Id INTEGER PRIMARY KEY AUTOINCREMENT, AssetId INTEGER NOT NULL REFERENCES Asset (Id) ON DELETE CASCADE, AssetObjectId INTEGER NOT NULL REFERENCES AssetObject (Id) ON DELETE CASCADE, Number INTEGER NOT NULL, Name TEXT);

CREATE TABLE SpaceType (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE SpaceTypeLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, SpaceTypeId INTEGER NOT NULL REFERENCES SpaceType (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE Space (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetId INTEGER NOT NULL REFERENCES Asset (Id) ON DELETE CASCADE,
    AssetObjectId INTEGER NOT NULL REFERENCES AssetObject (Id) ON DELETE CASCADE,
    FloorId INTEGER NOT NULL REFERENCES Floor (Id) ON DELETE CASCADE,
    SpaceTypeId INTEGER NOT NULL REFERENCES SpaceType (Id),
    Name TEXT NOT NULL,
    Area DECIMAL NOT NULL DEFAULT 0,
    AskingPrice DECIMAL,
    IsAvailable BOOLEAN NOT NULL DEFAULT 1,
    IsArchived BOOLEAN NOT NULL DEFAULT 0);

CREATE TABLE Industry (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE IndustryLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, IndustryId INTEGER NOT NULL REFERENCES Industry (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE Client (Id INTEGER PRIMARY KEY AUTOINCREMENT, BrokerId INTEGER REFERENCES Broker (Id), IndustryId INTEGER REFERENCES Industry (Id), Name TEXT NOT NULL, Email TEXT, Phone TEXT);
CREATE TABLE Representative (Id INTEGER PRIMARY KEY AUTOINCREMENT, ClientId INTEGER NOT NULL REFERENCES Client (Id) ON DELETE CASCADE, Name TEXT NOT NULL, Position TEXT, Email TEXT, Phone TEXT);

CREATE TABLE DealType (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE DealTypeLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealTypeId INTEGER NOT NULL REFERENCES DealType (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE DealStage (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE DealStageLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealStageId INTEGER NOT NULL REFERENCES DealStage (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE DealDeadStageReason (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE DealDeadStageReasonLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealDeadStageReasonId INTEGER NOT NULL REFERENCES DealDeadStageReason (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE DealDeadStageOutcome (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE DealDeadStageOutcomeLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealDeadStageOutcomeId INTEGER NOT NULL REFERENCES DealDeadStageOutcome (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE AttachmentType (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL);
CREATE TABLE AttachmentTypeLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, AttachmentTypeId INTEGER NOT NULL REFERENCES AttachmentType (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);

CREATE TABLE Deal (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ClientId INTEGER NOT NULL REFERENCES Client (Id),
    LeadUserId INTEGER REFERENCES [User] (Id),
    DealTypeId INTEGER REFERENCES DealType (Id),
    DealStageId INTEGER NOT NULL DEFAULT 1 REFERENCES DealStage (Id),
    AreaFrom DECIMAL,
    AreaTo DECIMAL,
    IsDead BOOLEAN NOT NULL DEFAULT 0,
    CreatedDate DATETIME NOT NULL,
    UpdatedDate DATETIME NOT NULL);
CREATE TABLE DealMarket (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE, MarketId INTEGER NOT NULL REFERENCES Market (Id) ON DELETE CASCADE);
CREATE TABLE DealSpaceType (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE, SpaceTypeId INTEGER NOT NULL REFERENCES SpaceType (Id));
CREATE TABLE DealRepresentative (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE, RepresentativeId INTEGER NOT NULL REFERENCES Representative (Id) ON DELETE CASCADE);
CREATE TABLE DealOption (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE, AssetId INTEGER NOT NULL REFERENCES Asset (Id) ON DELETE CASCADE, ViewingDate DATETIME);
CREATE TABLE DealOptionObject (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealOptionId INTEGER NOT NULL REFERENCES DealOption (Id) ON DELETE CASCADE, AssetObjectId INTEGER NOT NULL REFERENCES AssetObject (Id) ON DELETE CASCADE);
CREATE TABLE DealOptionSpace (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealOptionId INTEGER NOT NULL REFERENCES DealOption (Id) ON DELETE CASCADE, SpaceId INTEGER NOT NULL REFERENCES Space (Id) ON DELETE CASCADE);
CREATE TABLE DealAttachment (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE, AttachmentTypeId INTEGER REFERENCES AttachmentType (Id), Name TEXT NOT NULL, ContentType TEXT, BlobName TEXT NOT NULL, CreatedDate DATETIME NOT NULL);
CREATE TABLE DealComment (Id INTEGER PRIMARY KEY AUTOINCREMENT, DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE, UserId INTEGER NOT NULL REFERENCES [User] (Id), Text TEXT NOT NULL, CreatedDate DATETIME NOT NULL);
CREATE TABLE DealDeadStageInformation (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DealId INTEGER NOT NULL REFERENCES Deal (Id) ON DELETE CASCADE,
    DealDeadStageReasonId INTEGER NOT NULL REFERENCES DealDeadStageReason (Id),
    DealDeadStageOutcomeId INTEGER NOT NULL REFERENCES DealDeadStageOutcome (Id),
    Comment TEXT,
    CreatedDate DATETIME NOT NULL);

CREATE TABLE RenewalStrategy (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE RenewalStrategyLocale (Id INTEGER PRIMARY KEY AUTOINCREMENT, RenewalStrategyId INTEGER NOT NULL REFERENCES RenewalStrategy (Id), LocaleId INTEGER NOT NULL REFERENCES Locale (Id), Name TEXT NOT NULL);
CREATE TABLE MasterContract (Id INTEGER PRIMARY KEY AUTOINCREMENT, ClientId INTEGER NOT NULL REFERENCES Client (Id), DealId INTEGER REFERENCES Deal (Id) ON DELETE SET NULL, StartDate DATETIME NOT NULL, EndDate DATETIME NOT NULL, IsArchived BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE Contract (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    MasterContractId INTEGER NOT NULL REFERENCES MasterContract (Id) ON DELETE CASCADE,
    SpaceId INTEGER NOT NULL REFERENCES Space (Id),
    StartDate DATETIME NOT NULL,
    EndDate DATETIME NOT NULL,
    Price DECIMAL NOT NULL DEFAULT 0,
    RenewalStrategyId INTEGER REFERENCES RenewalStrategy (Id));
-- A space with its place and the contract of an unarchived master contract running now.
CREATE VIEW FullSpace AS
SELECT s.*, a.Name AS AssetName, a.City, a.MarketId, o.Name AS AssetObjectName, f.Number AS FloorNumber,
    c.Price AS InPlacePrice, c.EndDate AS ContractEndDate, c.Id IS NOT NULL AS IsOccupied
FROM Space s JOIN Asset a ON a.Id = s.AssetId JOIN AssetObject o ON o.Id = s.AssetObjectId JOIN Floor f ON f.Id = s.FloorId
LEFT JOIN Contract c ON c.Id = (SELECT c.Id FROM Contract c JOIN MasterContract m ON m.Id = c.MasterContractId
    WHERE c.SpaceId = s.Id AND NOT m.IsArchived AND datetime('now') BETWEEN c.StartDate AND c.EndDate ORDER BY c.EndDate DESC LIMIT 1);
CREATE TABLE MasterContractAttachment (Id INTEGER PRIMARY KEY AUTOINCREMENT, MasterContractId INTEGER NOT NULL REFERENCES MasterContract (Id) ON DELETE CASCADE, AttachmentTypeId INTEGER REFERENCES AttachmentType (Id), Name TEXT NOT NULL, ContentType TEXT, BlobName TEXT NOT NULL, CreatedDate DATETIME NOT NULL);
CREATE TABLE ContractComment (Id INTEGER PRIMARY KEY AUTOINCREMENT, MasterContractId INTEGER NOT NULL REFERENCES MasterContract (Id) ON DELETE CASCADE, UserId INTEGER NOT NULL REFERENCES [User] (Id), Text TEXT NOT NULL, CreatedDate DATETIME NOT NULL);
-- Contracts with tenant, place and Status (ContractSearchStatus).
CREATE VIEW FullContract AS
SELECT c.*, m.ClientId, l.Name AS ClientName, l.IndustryId, s.Area, s.SpaceTypeId, s.AssetObjectId, s.AssetId, a.Name AS AssetName,
    a.City, a.MarketId, CASE WHEN m.IsArchived THEN 3 WHEN c.StartDate > datetime('now') THEN 1 WHEN c.EndDate < datetime('now') THEN 2 ELSE 0 END AS Status
FROM Contract c JOIN MasterContract m ON m.Id = c.MasterContractId JOIN Client l ON l.Id = m.ClientId JOIN Space s ON s.Id = c.SpaceId JOIN Asset a ON a.Id = s.AssetId;

CREATE TABLE MultiChange (Id INTEGER PRIMARY KEY AUTOINCREMENT, EntityName TEXT NOT NULL, EntityId INTEGER NOT NULL, UserId INTEGER REFERENCES [User] (Id), ChangeDate DATETIME NOT NULL);
CREATE TABLE Change (Id INTEGER PRIMARY KEY AUTOINCREMENT, MultiChangeId INTEGER NOT NULL REFERENCES MultiChange (Id) ON DELETE CASCADE, FieldName TEXT NOT NULL, OldValue TEXT, NewValue TEXT);
CREATE INDEX IX_MultiChange_Entity ON MultiChange (EntityName, EntityId);

CREATE TABLE SpecialSymbol (Id INTEGER PRIMARY KEY AUTOINCREMENT, Code TEXT NOT NULL UNIQUE, Symbol TEXT NOT NULL);

INSERT INTO Locale (Id, Code, Name) VALUES (1, 'en', 'English'), (2, 'es', 'Español');
INSERT INTO LocalizedLocale (TargetLocaleId, LocaleId, Name) VALUES (1, 1, 'English'), (2, 1, 'Spanish'), (1, 2, 'Inglés'), (2, 2, 'Español');

INSERT INTO Role (Id, Name) VALUES (1, 'Administrator'), (2, 'Broker'), (3, 'Agent');
INSERT INTO SpaceType (Id, Name) VALUES (1, 'Office'), (2, 'Retail'), (3, 'Industrial'), (4, 'Storage');
INSERT INTO Industry (Id, Name) VALUES (1, 'Technology'), (2, 'Finance'), (3, 'Legal'), (4, 'Healthcare'), (5, 'Retail'), (6, 'Manufacturing'), (7, 'Other');
INSERT INTO DealType (Id, Name) VALUES (1, 'New lease'), (2, 'Renewal'), (3, 'Expansion'), (4, 'Relocation');
INSERT INTO DealStage (Id, Name) VALUES (1, 'New'), (2, 'Viewing'), (3, 'Proposal'), (4, 'Negotiation'), (5, 'LOI'), (6, 'Executed');
INSERT INTO DealDeadStageReason (Id, Name) VALUES (1, 'Price'), (2, 'Location'), (3, 'Space not suitable'), (4, 'Timing'), (5, 'Other');
INSERT INTO DealDeadStageOutcome (Id, Name) VALUES (1, 'Leased elsewhere'), (2, 'Stayed in current space'), (3, 'Requirement cancelled'), (4, 'Unknown');
INSERT INTO RenewalStrategy (Id, Name) VALUES (1, 'Renew'), (2, 'Renegotiate'), (3, 'Vacate'), (4, 'Undecided');
INSERT INTO AttachmentType (Id, Name) VALUES (1, 'Lease agreement'), (2, 'Amendment'), (3, 'Floor plan'), (4, 'Proposal'), (5, 'Letter of intent'), (6, 'Other');
INSERT INTO SpecialSymbol (Code, Symbol) VALUES ('Currency', '$'), ('AreaUnit', 'sq ft');

INSERT INTO RoleLocale (RoleId, LocaleId, Name) SELECT Id, 1, Name FROM Role;
INSERT INTO SpaceTypeLocale (SpaceTypeId, LocaleId, Name) SELECT Id, 1, Name FROM SpaceType;
INSERT INTO IndustryLocale (IndustryId, LocaleId, Name) SELECT Id, 1, Name FROM Industry;
INSERT INTO DealTypeLocale (DealTypeId, LocaleId, Name) SELECT Id, 1, Name FROM DealType;
INSERT INTO DealStageLocale (DealStageId, LocaleId, Name) SELECT Id, 1, Name FROM DealStage;
INSERT INTO DealDeadStageReasonLocale (DealDeadStageReasonId, LocaleId, Name) SELECT Id, 1, Name FROM DealDeadStageReason;
INSERT INTO DealDeadStageOutcomeLocale (DealDeadStageOutcomeId, LocaleId, Name) SELECT Id, 1, Name FROM DealDeadStageOutcome;
INSERT INTO RenewalStrategyLocale (RenewalStrategyId, LocaleId, Name) SELECT Id, 1, Name FROM RenewalStrategy;
INSERT INTO AttachmentTypeLocale (AttachmentTypeId, LocaleId, Name) SELECT Id, 1, Name FROM AttachmentType;

INSERT INTO RoleLocale (RoleId, LocaleId, Name) VALUES (1, 2, 'Administrador'), (2, 2, 'Corredor'), (3, 2, 'Agente');
INSERT INTO SpaceTypeLocale (SpaceTypeId, LocaleId, Name) VALUES (1, 2, 'Oficina'), (2, 2, 'Comercial'), (3, 2, 'Industrial'), (4, 2, 'Almacén');
INSERT INTO IndustryLocale (IndustryId, LocaleId, Name) VALUES (1, 2, 'Tecnología'), (2, 2, 'Finanzas'), (3, 2, 'Legal'), (4, 2, 'Salud'), (5, 2, 'Comercio'), (6, 2, 'Manufactura'), (7, 2, 'Otra');
INSERT INTO DealTypeLocale (DealTypeId, LocaleId, Name) VALUES (1, 2, 'Nuevo arrendamiento'), (2, 2, 'Renovación'), (3, 2, 'Ampliación'), (4, 2, 'Reubicación');
INSERT INTO DealStageLocale (DealStageId, LocaleId, Name) VALUES (1, 2, 'Nuevo'), (2, 2, 'Visita'), (3, 2, 'Propuesta'), (4, 2, 'Negociación'), (5, 2, 'Carta de intención'), (6, 2, 'Firmado');
INSERT INTO DealDeadStageReasonLocale (DealDeadStageReasonId, LocaleId, Name) VALUES (1, 2, 'Precio'), (2, 2, 'Ubicación'), (3, 2, 'Espacio inadecuado'), (4, 2, 'Plazos'), (5, 2, 'Otro');
INSERT INTO DealDeadStageOutcomeLocale (DealDeadStageOutcomeId, LocaleId, Name) VALUES (1, 2, 'Arrendó en otro lugar'), (2, 2, 'Se quedó en su espacio'), (3, 2, 'Requerimiento cancelado'), (4, 2, 'Desconocido');
INSERT INTO RenewalStrategyLocale (RenewalStrategyId, LocaleId, Name) VALUES (1, 2, 'Renovar'), (2, 2, 'Renegociar'), (3, 2, 'Desocupar'), (4, 2, 'Sin decidir');
INSERT INTO AttachmentTypeLocale (AttachmentTypeId, LocaleId, Name) VALUES (1, 2, 'Contrato de arrendamiento'), (2, 2, 'Enmienda'), (3, 2, 'Plano'), (4, 2, 'Propuesta'), (5, 2, 'Carta de intención'), (6, 2, 'Otro');
