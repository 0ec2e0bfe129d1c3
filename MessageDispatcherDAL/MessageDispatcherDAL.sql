-- The SQLite database of MessageDispatcherDAL: sqlite3 MessageDispatcher.db < MessageDispatcherDAL.sql
-- Keys of the lookup tables are INT, which System.Data.SQLite reads as Int32 (INTEGER would be Int64).
CREATE TABLE MessageStatuses (
	Id INT NOT NULL PRIMARY KEY,
	Code NVARCHAR NOT NULL
);
CREATE TABLE MessageTypes (
	Id INT NOT NULL PRIMARY KEY,
	Code NVARCHAR NOT NULL
);
CREATE TABLE MessageBodyTypes (
	Id INT NOT NULL PRIMARY KEY,
	Code NVARCHAR NOT NULL
);
CREATE TABLE Messages (
	Id INTEGER PRIMARY KEY AUTOINCREMENT,
	Sender NVARCHAR NOT NULL,
	Receivers NVARCHAR NOT NULL,
	CCReceivers NVARCHAR NULL,
	BCCReceivers NVARCHAR NULL,
	Subject NVARCHAR NULL,
	Body NVARCHAR NULL,
	ProcessResultMessage NVARCHAR NULL,
	DateTimeOfCreation DATETIME NOT NULL,
	DateTimeOfUpdate DATETIME NOT NULL,
	NumberOfFailures SMALLINT NOT NULL,
	MessageStatus_Id INT NOT NULL REFERENCES MessageStatuses (Id),
	MessageType_Id INT NOT NULL REFERENCES MessageTypes (Id),
	MessageBodyType_Id INT NOT NULL REFERENCES MessageBodyTypes (Id)
);
CREATE TABLE PARAM_VALUE_PAIR (
	ID INT NOT NULL PRIMARY KEY,
	PARAM NVARCHAR NULL,
	VALUE NVARCHAR NULL,
	COMPANY_ID INT NULL,
	SERVICE_ID INT NULL,
	DESCRIPTION NVARCHAR NULL
);
INSERT INTO MessageStatuses (Id, Code) VALUES (1, 'NEW'), (2, 'SENT'), (3, 'FAILED'), (4, 'ERROR');
INSERT INTO MessageTypes (Id, Code) VALUES (1, 'email'), (2, 'sms');
INSERT INTO MessageBodyTypes (Id, Code) VALUES (1, 'html'), (2, 'plain');
