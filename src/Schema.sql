-- The QUASAREN Platform's tables and seed rows; the program runs this file when its tables are
-- missing. Columns are named as the data class members.

CREATE TABLE testobj (
    UID serial PRIMARY KEY,
    Name text NOT NULL,
    orgUID int NOT NULL,
    Enabled boolean NOT NULL
);
