-- The A/P invoices table of a sample Sage 300 company database.
CREATE TABLE "APOBL" ("IDVEND" char(12), "IDINVC" char(22), "AUDTDATE" decimal(9,0) NOT NULL, "AUDTTIME" decimal(9,0) NOT NULL,
  "AUDTUSER" char(8) NOT NULL, "AUDTORG" char(6) NOT NULL, "DATEINVC" decimal(9,0) NOT NULL, "AMTINVCTC" decimal(19,3) NOT NULL,
  "DESCINVC" char(60) NOT NULL, PRIMARY KEY ("IDVEND", "IDINVC"));
