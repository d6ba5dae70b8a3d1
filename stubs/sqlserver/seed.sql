-- Sample database for the SQL Server stand-in (server.py --init NAV seed.sql). SQLite statements.
-- Object columns: Type, Company Name, ID, Name, Modified, Compiled, BLOB Reference, BLOB Size, DBM Table No_,
-- Date, Time, Version List. Types: 0 TableData, 1 Table, 2 Form, 3 Report, 5 Codeunit.
insert into Company values ('Alpha Trading');
insert into Company values ('Beta Services');
insert into Object values (1, '', 3, 'Payment Terms', 0, 1, X'0A0B0C0D', 4, 3, '2020-05-04 00:00:00.000', '1754-01-01 08:15:00.000', 'NAVW15.00');
insert into Object values (1, '', 50000, 'Stub Setup', 1, 1, randomblob(2500), 2500, 50000, '2024-03-01 00:00:00.000', '1754-01-01 10:30:00.000', 'STUB1.00');
insert into Object values (0, 'Alpha Trading', 3, 'Payment Terms', 0, 1, null, 0, 3, '2020-05-04 00:00:00.000', '1754-01-01 08:15:00.000', '');
insert into Object values (0, 'Beta Services', 3, 'Payment Terms', 1, 1, null, 0, 3, '2024-03-02 00:00:00.000', '1754-01-01 09:00:00.000', '');
insert into Object values (2, '', 21, 'Customer Card', 0, 1, X'2122', 2, 0, '2020-05-04 00:00:00.000', '1754-01-01 08:15:00.000', 'NAVW15.00');
insert into Object values (3, '', 50000, 'Stub Report', 1, 0, X'3132', 2, 0, '2024-03-03 00:00:00.000', '1754-01-01 11:45:30.000', 'STUB1.00');
insert into Object values (5, '', 1, 'ApplicationManagement', 1, 1, X'51525354', 4, 0, '2024-03-04 00:00:00.000', '1754-01-01 12:00:00.000', 'NAVW15.00,STUB1.00');
insert into Object values (5, '', 50000, 'Stub Functions', 0, 1, X'5556', 2, 0, '2020-05-04 00:00:00.000', '1754-01-01 14:30:05.000', 'STUB1.00');
