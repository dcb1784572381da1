-- The QUASAREN Platform's tables and seed rows; the program runs this file when its tables are
-- missing. Columns are named as the data class members.

CREATE TABLE testobj (
    UID serial PRIMARY KEY,
    Name text NOT NULL,
    orgUID int NOT NULL,
    Enabled boolean NOT NULL
);

CREATE TABLE product (
    UID serial PRIMARY KEY,
    Guid uuid NOT NULL UNIQUE,
    Name text NOT NULL
);

-- The products that the code names: the roles of RoleTypes are theirs.
INSERT INTO product (Guid, Name) VALUES
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a01', 'QUASAREN Platform'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a02', 'NMC'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a03', 'Dragon Medical'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a04', 'SpeechAnywhere'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a05', 'DMMR'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a06', 'TurboRecorder'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a07', 'Reporting'),
    ('5f0e4d2a-6a1b-4c41-9a55-2f1c7e0b9a08', 'MTCollection');

-- UID is the RoleTypes value.
CREATE TABLE role (
    UID int PRIMARY KEY,
    Name text NOT NULL
);

INSERT INTO role (UID, Name) VALUES
    (0, 'Unknown'), (1, 'NMCAdministrator'), (2, 'DragonMedicalAuthor'), (3, 'SpeechAnywhere'),
    (4, 'DMMR'), (5, 'TurboRecorder'), (6, 'Reporting'), (7, 'MTCollection'), (20, 'User'), (50, 'CLU');

CREATE TABLE partner (
    UID serial PRIMARY KEY,
    Guid uuid NOT NULL UNIQUE,
    Name text NOT NULL,
    OrganizationUID int
);

CREATE TABLE organization (
    UID serial PRIMARY KEY,
    Name text NOT NULL,
    Address1 text,
    Address2 text,
    Address3 text,
    City text,
    State text,
    ZipCode text,
    CountryCode text,
    ContactName text,
    Email text NOT NULL,
    Id text NOT NULL,
    NPI text,
    LicensingMode text NOT NULL DEFAULT 'ByAccount',
    InstitutionCode text,
    ActiveDirectoryConnectionString text,
    PurgeAuditDays int NOT NULL DEFAULT 0,
    PurgeMessagesDays int NOT NULL DEFAULT 0,
    DefaultSiteUID int,
    OnPremiseQUASARENRecorders text,
    Disabled boolean NOT NULL DEFAULT false,
    OnPremiseNMSPS360 text,
    NMCInactivityTimeOutMinutes int NOT NULL DEFAULT 0,
    ChangePasswordOnFirstLogin boolean NOT NULL DEFAULT false,
    PasswordExpireDays int NOT NULL DEFAULT 0,
    NotifyUserPasswordExpireDays smallint NOT NULL DEFAULT 0,
    PasswordMinimumLength smallint NOT NULL DEFAULT 0,
    PasswordHasBothUpperLower boolean NOT NULL DEFAULT false,
    PasswordHasOneNumericalChar boolean NOT NULL DEFAULT false,
    PasswordHasOneSpecialChar boolean NOT NULL DEFAULT false,
    OnPremiseQUASARENSpeechAnywhere text,
    CreatingPartnerUID int REFERENCES partner ON DELETE SET NULL,
    DevelopmentPartnerUID int REFERENCES partner ON DELETE SET NULL,
    DateDisabled timestamp,
    PasswordEnforceHistory smallint NOT NULL DEFAULT 0,
    PasswordMaxAgeDays smallint NOT NULL DEFAULT 0,
    PasswordMinAgeDays smallint NOT NULL DEFAULT 0,
    PasswordMinLength smallint NOT NULL DEFAULT 0,
    PasswordMustMeetComplexityRequirements boolean NOT NULL DEFAULT false,
    PasswordResetLinkExpiresAfterHours smallint NOT NULL DEFAULT 0,
    PasswordLockoutAfterHowManyAttempts smallint NOT NULL DEFAULT 0,
    PasswordLockoutDurationMinutes smallint NOT NULL DEFAULT 0,
    NSADevelopmentMode boolean NOT NULL DEFAULT false
);

ALTER TABLE partner ADD FOREIGN KEY (OrganizationUID) REFERENCES organization ON DELETE SET NULL;

CREATE TABLE site (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    Name text NOT NULL,
    SiteID int NOT NULL,
    Address1 text,
    Address2 text,
    City text,
    State text,
    ZipCode text,
    NPI text,
    UNIQUE (OrganizationUID, SiteID)
);

CREATE TABLE users (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    SiteUID int REFERENCES site ON DELETE SET NULL,
    Login text NOT NULL,
    PasswordHash text NOT NULL,
    PasswordSalt text NOT NULL,
    FirstName text,
    LastName text,
    EmailAddress text,
    NPI text,
    NHID text,
    Disabled boolean NOT NULL DEFAULT false,
    PasswordChanged timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'utc'),
    MustChangePassword boolean NOT NULL DEFAULT true,
    FailedPasswordCount int NOT NULL DEFAULT 0,
    LockoutDate timestamp
);

CREATE UNIQUE INDEX users_login ON users (lower(Login));

-- The system's own organization and its administrator, whose first password is Quasaren1!
INSERT INTO organization (Name, Email, Id) VALUES ('QUASAREN', 'admin@localhost', 'QUASAREN');
INSERT INTO users (OrganizationUID, Login, PasswordHash, PasswordSalt, FirstName, LastName, MustChangePassword)
    VALUES (1, 'admin', 'n0Dy9wYF34dlnTbUDV7ZsZu+Z7qMf1jcjWmYVUHmN+Y=', 'cXVhc2FyZW4tYWRtaW4tMQ==', 'System', 'Administrator', false);

-- A user's earlier passwords, for the organization's PasswordEnforceHistory.
CREATE TABLE passwordhistory (
    UID serial PRIMARY KEY,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    PasswordHash text NOT NULL,
    PasswordSalt text NOT NULL,
    Changed timestamp NOT NULL
);

CREATE TABLE session (
    UID serial PRIMARY KEY,
    SessionToken text NOT NULL UNIQUE,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    ProductGuid uuid,
    Location text,
    Created timestamp NOT NULL,
    Expires timestamp NOT NULL,
    Closed boolean NOT NULL DEFAULT false
);

CREATE TABLE groups (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    Name text NOT NULL,
    RoleUID int NOT NULL REFERENCES role,
    Description text
);

CREATE TABLE groupenrollment (
    UID serial PRIMARY KEY,
    GroupUID int NOT NULL REFERENCES groups ON DELETE CASCADE,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    Sequence int NOT NULL DEFAULT 0,
    UNIQUE (GroupUID, UserUID)
);

-- Settings at each enumSettingLevel level; ObjectId names the organization, site, group, user or
-- product (0 at System level). A user's profile is its User-level settings.
CREATE TABLE setting (
    UID serial PRIMARY KEY,
    Level text NOT NULL,
    ObjectId int NOT NULL,
    Name text NOT NULL,
    Value text,
    UNIQUE (Level, ObjectId, Name)
);

-- PlatformSettings are System-level settings; the password reset mail is one too: its link is
-- the anchor whose id is nmsresetpwdlink, and its href gets NMCBaseURL and the key.
INSERT INTO setting (Level, ObjectId, Name, Value) VALUES
    ('System', 0, 'SMTPHost', 'localhost'),
    ('System', 0, 'SMTPPort', '25'),
    ('System', 0, 'SMTPDefaultFromAccount', 'quasaren@localhost'),
    ('System', 0, 'NMCBaseURL', 'http://localhost/NMC/'),
    ('System', 0, 'PasswordResetEmail', '<html><body><p>To choose a new QUASAREN password, follow <a id="nmsresetpwdlink" href="">this link</a>.</p></body></html>');

CREATE TABLE message (
    UID serial PRIMARY KEY,
    SenderUserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    RecipientUserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    SubjectText text,
    MessageText text NOT NULL,
    DateSent timestamp NOT NULL,
    DateAcknowledged timestamp
);

-- Mail as it is stored and sent; State is an SMTPMessageState.
CREATE TABLE email (
    UID serial PRIMARY KEY,
    RecipientEmails text NOT NULL,
    SubjectText text,
    MessageText text,
    State int NOT NULL,
    Created timestamp NOT NULL,
    DateSent timestamp
);

CREATE TABLE passwordresetkey (
    UID serial PRIMARY KEY,
    ResetKey text NOT NULL UNIQUE,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    EmailUID int NOT NULL REFERENCES email,
    EmailAddress text NOT NULL,
    Expires timestamp NOT NULL,
    Used boolean NOT NULL DEFAULT false
);

CREATE TABLE grantdefinition (
    UID serial PRIMARY KEY,
    Guid uuid NOT NULL UNIQUE,
    Name text NOT NULL,
    Description text
);

INSERT INTO grantdefinition (Guid, Name, Description) VALUES
    ('8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f01', 'Modify', 'May modify the object'),
    ('8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f02', 'Delete', 'May delete the object'),
    ('8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f03', 'CreateUser', 'May create and enroll users in the group');

-- ObjectType: 0 Global (ObjectUID 0), 1 Organization, 2 Site, 3 Group.
CREATE TABLE grants (
    UID serial PRIMARY KEY,
    GrantGuid uuid NOT NULL REFERENCES grantdefinition (Guid),
    ObjectType smallint NOT NULL,
    ObjectUID int NOT NULL,
    UserUID int REFERENCES users ON DELETE CASCADE,
    GroupUID int REFERENCES groups ON DELETE CASCADE,
    CHECK ((UserUID IS NULL) <> (GroupUID IS NULL)),
    UNIQUE NULLS NOT DISTINCT (GrantGuid, ObjectType, ObjectUID, UserUID, GroupUID)
);

CREATE TABLE privilegedefinition (
    ID uuid PRIMARY KEY,
    Name text NOT NULL,
    fkProduct int NOT NULL REFERENCES product
);

INSERT INTO privilegedefinition (ID, Name, fkProduct) VALUES
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c01', 'ManageOrganizations', 2),
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c02', 'ManageUsers', 2),
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c03', 'ManageLicenses', 2),
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c04', 'ViewReports', 7),
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c05', 'Dictate', 3);

-- Role is a RoleTypes value.
CREATE TABLE roleprivilegemap (
    PrivilegeDefinition uuid NOT NULL REFERENCES privilegedefinition,
    Role int NOT NULL REFERENCES role,
    PRIMARY KEY (PrivilegeDefinition, Role)
);

INSERT INTO roleprivilegemap (PrivilegeDefinition, Role) VALUES
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c01', 1), ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c02', 1),
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c03', 1), ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c04', 6),
    ('3d6f0b7a-1c2e-4a5b-8d9c-0e1f2a3b4c05', 2);

CREATE TABLE privilege (
    UID serial PRIMARY KEY,
    fkPrivilegeDefinitionID uuid NOT NULL REFERENCES privilegedefinition,
    fkGroup int NOT NULL REFERENCES groups ON DELETE CASCADE
);

-- The administrator holds every grant globally, and through the Administrators group the
-- privileges of its role.
INSERT INTO grants (GrantGuid, ObjectType, ObjectUID, UserUID) SELECT Guid, 0, 0, 1 FROM grantdefinition;
INSERT INTO groups (OrganizationUID, Name, RoleUID) VALUES (1, 'Administrators', 1);
INSERT INTO groupenrollment (GroupUID, UserUID) VALUES (1, 1);
INSERT INTO privilege (fkPrivilegeDefinitionID, fkGroup) SELECT PrivilegeDefinition, 1 FROM roleprivilegemap WHERE Role = 1;

CREATE TABLE domain (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    Name text NOT NULL,
    UNIQUE (OrganizationUID, Name)
);

CREATE TABLE authenticationtoken (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    TokenGuid uuid NOT NULL UNIQUE,
    Name text,
    Email text,
    DomainUID int REFERENCES domain ON DELETE SET NULL
);

CREATE TABLE credentialntlm (
    UID serial PRIMARY KEY,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    DomainUID int NOT NULL REFERENCES domain ON DELETE CASCADE,
    Username text NOT NULL
);

CREATE UNIQUE INDEX credentialntlm_account ON credentialntlm (DomainUID, lower(Username));

CREATE TABLE credentialtoken (
    UID serial PRIMARY KEY,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    Token text NOT NULL UNIQUE
);

CREATE TABLE autoprovisioning (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    ProductGuid uuid NOT NULL,
    GroupUID int NOT NULL REFERENCES groups ON DELETE CASCADE,
    UNIQUE (OrganizationUID, ProductGuid)
);

-- The license types of LicenseTypeGuids.
CREATE TABLE licensetype (
    UID serial PRIMARY KEY,
    Guid uuid NOT NULL UNIQUE,
    Name text NOT NULL,
    ProductUID int NOT NULL REFERENCES product
);

INSERT INTO licensetype (Guid, Name, ProductUID) VALUES
    ('acc22faf-3183-4ba7-bbad-3a0380ae1a68', 'Author', 3),
    ('d9ce4a1e-a0c7-4dfc-a6ae-4eb5d964a14d', 'NASAdministrator', 2),
    ('6654de3f-2d28-4172-8b3c-c1aa44121e70', 'NonPhysicianAuthor', 3),
    ('61185477-1d51-4005-b38b-15f684feb0bf', 'StreamingSpeech', 4),
    ('38c51b7b-84e1-4340-8a28-91296a32ab74', 'DMMR', 5),
    ('674115f5-a951-4987-a551-26237c3bd146', 'CAPD', 1),
    ('ecff908f-20ff-47f2-9f99-2068683ea61d', 'CLU', 1),
    ('80664f44-caba-4acd-8de2-30a027fadeea', 'TurboRecorder', 6),
    ('989be20c-587c-4d18-a6d1-84767deccc1d', 'QuantimCAC', 1),
    ('b46123e9-b90b-4fda-b2a3-d7c0459fad7a', 'DMicMobile', 1),
    ('239e7bd3-1a05-483f-90b3-9e9c7f48c63f', 'DragonMedicalWorkflowEdition', 1),
    ('7227c96a-ec09-48d3-8409-68d7f248245b', 'CaptureServicesForMobile', 1),
    ('bea373fc-72f2-473d-aee8-583a1d1a1a8f', 'CaptureServicesForDesktop', 1),
    ('df98429d-7ef1-4e11-ab5b-14fe58b2b98d', 'PhysicianQualityReportingSystem', 1),
    ('799016bf-366d-4e47-81ba-bdb5009f3a16', 'ClinicalGuidelines', 1),
    ('dcd39c48-56e2-4b21-bf63-4e3e02fade5f', 'DragonCorporateEditionTypeA', 1),
    ('f9dc2b47-fa75-4831-a969-089777f2d17b', 'DragonCorporateEditionTypeB', 1),
    ('15ef51a2-0403-49bb-a509-3c488b4c4508', 'DragonCorporateEditionTypeC', 1),
    ('f23401a8-d424-46eb-8103-297c4e0693ec', 'DragonCorporateEditionTypeD', 1),
    ('f36d0980-31ae-405d-8480-a74efcb6a8d3', 'DragonMedicalAdvisor', 1),
    ('a83f6bdc-ef6f-43ac-924f-3e1f7841717e', 'SearchICD', 1),
    ('597f490f-cbc6-4297-93ab-10362fe189af', 'DPISubscriptionLegal', 1),
    ('4847823e-10fe-4291-ace1-28d130376316', 'DragonPublicSafety', 1),
    ('54b1095a-0b9b-4f9c-a26e-7e4bf91d8c03', 'DragonNaturallySpeakingF', 1),
    ('78246b69-6c31-45d0-8f6d-a44b171ee167', 'DragonNaturallySpeakingG', 1),
    ('874adcb6-9487-4df2-b733-fa743b0714aa', 'CLUAdminServices', 1),
    ('c6fbc53b-990d-452f-9805-96157c72ae55', 'CLUPurgeServices', 1),
    ('66d2a163-1c86-44e1-be0d-91503f4cee1b', 'HCCContentPack', 1),
    ('1d092fc7-8a42-4daf-b359-e957c0f91d83', 'CAPDContentPackB', 1),
    ('2d1d4dad-f8d1-4de2-98b0-78aad6337b6e', 'CAPDContentPackC', 1),
    ('200632d1-b5fd-4239-b9d0-6addfa02466d', 'CAPDContentPackD', 1),
    ('9d3b46f1-be70-49bf-81cf-6151e56e52bf', 'CAPDContentPackE', 1);

-- The secret that signs license keys, made with the database.
CREATE TABLE licensekeysecret (
    Secret text NOT NULL
);

INSERT INTO licensekeysecret (Secret) VALUES (gen_random_uuid()::text || gen_random_uuid()::text);

-- EntityMode is an EntityModes value; LicenseKey is the imported key, once.
CREATE TABLE license (
    UID serial PRIMARY KEY,
    OrganizationUID int NOT NULL REFERENCES organization ON DELETE CASCADE,
    LicenseTypeUID int NOT NULL REFERENCES licensetype ON DELETE CASCADE,
    PartnerUID int REFERENCES partner ON DELETE CASCADE,
    EntityMode int NOT NULL,
    Count int NOT NULL,
    ExpiresOn timestamp NOT NULL,
    LicenseKey text UNIQUE
);

-- A seat of a licence: for a user, a site or (neither) the whole organization.
CREATE TABLE licensegrant (
    UID serial PRIMARY KEY,
    LicenseUID int NOT NULL REFERENCES license ON DELETE CASCADE,
    UserUID int REFERENCES users ON DELETE CASCADE,
    SiteUID int REFERENCES site ON DELETE CASCADE
);

-- Stored files (transfers, logs) are in the file folder, named by their Guid.
CREATE TABLE clientlog (
    LogGuid uuid PRIMARY KEY,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    ProductGuid uuid NOT NULL,
    DeviceName text,
    Filename text,
    UploadDateTime timestamp NOT NULL
);

CREATE TABLE serverlog (
    UID serial PRIMARY KEY,
    LogGuid uuid NOT NULL UNIQUE,
    ProductGuid uuid,
    OrganizationUID int,
    DeviceName text,
    OriginalFilename text,
    DateLogStart timestamp NOT NULL,
    DateLogEnd timestamp NOT NULL,
    Type int,
    TaskID int
);

CREATE TABLE auditframework (
    EventId int PRIMARY KEY,
    FormatString text NOT NULL
);

-- Formats of the PlatformAuditEventCode events that the program records.
INSERT INTO auditframework (EventId, FormatString) VALUES
    (1, '{0} signed in.'),
    (2, '{0} closed a session.'),
    (3, 'Sign-in refused for {0}: {1}'),
    (4, 'A session of {0} expired.'),
    (5, '{0} {1} updated.'),
    (7, '{0} {1} created.'),
    (9, '{0} {1} deleted.'),
    (13, 'The password of {0} changed ({1}).');

CREATE TABLE auditevent (
    UID serial PRIMARY KEY,
    EventId int NOT NULL,
    EventDate timestamp NOT NULL,
    UserUID int,
    Logon text,
    Arguments text[] NOT NULL
);

CREATE TABLE clientversion (
    UID serial PRIMARY KEY,
    UserUID int NOT NULL REFERENCES users ON DELETE CASCADE,
    ProductGuid uuid NOT NULL,
    DeviceName text NOT NULL,
    Version text NOT NULL,
    DateSubmitted timestamp NOT NULL
);

CREATE TABLE node (
    UID serial PRIMARY KEY,
    NodeHostName text NOT NULL UNIQUE,
    DateLastStarted timestamp NOT NULL,
    DateLastCheckin timestamp NOT NULL
);

-- InProgress is a NASScheduleInProgressTypes value. The scheduled events that the code names:
-- EventType 1 purges messages (PurgeUnreadMessageThreshold, PurgeMessagesDays), 2 purges audit
-- events (PurgeAuditDays), 3 backs up the database (DatabaseBackupTypesEnum), 4 retries and
-- retires mail (SMTPMessageFailureRetry, SMTPMessageRetention), 5 disables old organizations
-- (DisableOrgsOlderThanDays).
CREATE TABLE schedulerentry (
    UID serial PRIMARY KEY,
    EventType smallint NOT NULL,
    LastDateStarted timestamp,
    LastDateCompleted timestamp,
    WillRunNextAt timestamp,
    InProgress smallint NOT NULL DEFAULT 0,
    InProgressOnNASSystem text,
    TargetNode text
);

INSERT INTO schedulerentry (EventType, WillRunNextAt)
    SELECT e, date_trunc('day', now() AT TIME ZONE 'utc') + interval '1 day' FROM generate_series(1, 5) e;
