-- Schema and seed of the insurance database, loaded into PostgreSQL (NHibernate) and SQLite (Entity Framework).
CREATE TABLE People (
    Id INTEGER PRIMARY KEY,
    Name VARCHAR(100) NOT NULL
);

CREATE TABLE Policies (
    Id INTEGER PRIMARY KEY,
    Number BIGINT NOT NULL,
    PersonID INTEGER NOT NULL REFERENCES People (Id),
    PolicyType VARCHAR(20) NOT NULL,
    PlateNo VARCHAR(20)
);

INSERT INTO People (Id, Name) VALUES (1, 'Name1'), (2, 'Name2'), (3, 'Name3');

INSERT INTO Policies (Id, Number, PersonID, PolicyType, PlateNo) VALUES
    (1, 1, 1, 'Policy', NULL),
    (2, 2, 3, 'MotorPolicy', 'PlateNo2'),
    (3, 3, 2, 'MotorPolicy', 'PlateNo3');
