-- The tables of a sample Sage 300 company database; psql variable org holds its company ID.
\ir system.sql
CREATE TABLE "CSCOM" ("ORGID" char(6) PRIMARY KEY, "AUDTDATE" decimal(9,0) NOT NULL, "AUDTTIME" decimal(9,0) NOT NULL,
  "AUDTUSER" char(8) NOT NULL, "AUDTORG" char(6) NOT NULL, "CONAME" char(60) NOT NULL, "CITY" char(30) NOT NULL, "HOMECUR" char(3) NOT NULL);
CREATE TABLE "GL01" ("OPTIONID" char(6) PRIMARY KEY, "AUDTDATE" decimal(9,0) NOT NULL, "AUDTTIME" decimal(9,0) NOT NULL,
  "AUDTUSER" char(8) NOT NULL, "AUDTORG" char(6) NOT NULL, "COMPANYID" char(6) NOT NULL, "ACCTSEGS" smallint NOT NULL);
CREATE TABLE "CSAUTH" ("USERID" char(8), "COMPANYID" char(6), "AUDTDATE" decimal(9,0) NOT NULL, "AUDTTIME" decimal(9,0) NOT NULL,
  "AUDTUSER" char(8) NOT NULL, "AUDTORG" char(6) NOT NULL, "PROFILEID" char(10) NOT NULL, PRIMARY KEY ("USERID", "COMPANYID"));
INSERT INTO "GL01" VALUES ('GL01', 20250102, 9000000, 'ADMIN', :'org', :'org', 3);
INSERT INTO "CSAUTH" VALUES ('ADMIN', :'org', 20250102, 9000000, 'ADMIN', :'org', 'ALL'),
  ('ADMIN', 'SAMOLD', 20200102, 9000000, 'ADMIN', :'org', 'ALL'), ('JSMITH', :'org', 20250102, 9000000, 'ADMIN', :'org', 'AP');
