-- The tables and columns behind the entities of CloudDAL.Adapter54 (PostgreSQL).
CREATE TABLE server (
    serverid serial PRIMARY KEY,
    name text,
    ipaddress text,
    active boolean NOT NULL DEFAULT false
);

CREATE TABLE customer (
    customerid serial PRIMARY KEY,
    domainname text,
    mainnumber text,
    serverid integer REFERENCES server
);

CREATE TABLE "user" (
    userid serial PRIMARY KEY,
    uuid uuid NOT NULL,
    extension text,
    customerid integer NOT NULL REFERENCES customer,
    mobilenumber text,
    email text,
    enabled boolean NOT NULL DEFAULT true,
    effectivecalleridnumber text,
    effectivecalleridname text,
    displayfullname text
);

CREATE TABLE reasonphrase (
    reasonphraseid serial PRIMARY KEY
);

CREATE TABLE reason (
    reasonid serial PRIMARY KEY,
    reasonphraseid integer REFERENCES reasonphrase
);

-- Times are local; a recurring diversion has an RRULE in recurrencerule and its excluded
-- occurrences, comma-separated yyyyMMddTHHmmssZ (UTC), in recurrenceexdate. An exception
-- instance of a recurring diversion has its id in recurrenceid.
CREATE TABLE diversion (
    diversionid serial PRIMARY KEY,
    userid integer NOT NULL REFERENCES "user",
    datetimefrom timestamp NOT NULL,
    datetimeto timestamp NOT NULL,
    allday boolean NOT NULL DEFAULT false,
    recurrence boolean NOT NULL DEFAULT false,
    recurrenceid integer REFERENCES diversion,
    recurrencerule text,
    recurrenceexdate text,
    reasonid integer REFERENCES reason
);

CREATE TABLE setting (
    settingid serial PRIMARY KEY,
    uuid uuid,
    userid integer,
    customerid integer,
    datakey text,
    data text
);

CREATE TABLE callcenteragent (
    callcenteragentid serial PRIMARY KEY,
    contact text
);

CREATE TABLE callcenterqueue (
    callcenterqueueid serial PRIMARY KEY
);

CREATE TABLE inboundrule (
    inboundruleid serial PRIMARY KEY,
    customerid integer NOT NULL REFERENCES customer,
    transfertype text,
    number text,
    incomingnumber text
);
