-- The program's base tables, except the security tables of 03-security.sql
-- (AppUser, Resource, Permission, Group, UserGroup, Audit, Employee).
-- Names are unquoted and lower case; the one exception is Tape."BrandName(BC)",
-- which the program always writes bracketed. SQL Server's types become:
--   uniqueidentifier -> uuid, nvarchar -> citext, int -> integer, smallint -> smallint,
--   bit -> smallint 0/1, decimal/money -> numeric(19,4), datetime -> timestamp, char(1).
-- Time-of-day columns (StartTime, EndTime, ...) are timestamp, not time.
-- The seven tables read by the DT classes with SELECT * (AdType_Price, BlockGroup, BlockNames,
-- Configuration, ContractType, Price, ProductCategory) keep the column order of their DT class:
-- callers read those rows by index. New columns for them go at the end.
-- Foreign keys have no ON DELETE action: deleting a row that is still referenced fails.
-- Columns the program sets to Guid.Empty when "none" is meant (Slot.ProgramID, Customer.
-- CustomerGroupID, ...) have no foreign key.
set search_path = dbo, public;

-- ---------------------------------------------------------------------------------------------
-- Reference tables
-- ---------------------------------------------------------------------------------------------

create table dbo.chanel (                      -- (sic) TV channel; Code is matched case-insensitively
  id uuid primary key,
  code citext not null,
  name citext,
  description citext
);

create table dbo.daysession (                  -- buổi (morning, noon, evening ...)
  id uuid primary key,
  code citext not null,
  name citext,
  starttime timestamp,
  endtime timestamp,
  description citext
);

-- SELECT*-order (BlockGroupDT): ID, Name, Code, PrintedName, Status, Description
create table dbo.blockgroup (
  id uuid primary key,
  name citext,
  code citext not null,
  printedname citext,
  status smallint default 0,
  description citext
);

-- SELECT*-order (ConfigurationDT): ID, Code, Description, Value
create table dbo.configuration (
  id uuid primary key,
  code citext not null,
  description citext,
  value citext
);

-- SELECT*-order (PriceDT): ID, Code, Name, Status, Description
create table dbo.price (                       -- price table (bảng giá)
  id uuid primary key,
  code citext not null,
  name citext,
  status smallint default 0,
  description citext
);

-- SELECT*-order (ProductCategoryDT): ID, Code, Name, Desciption (sic)
create table dbo.productcategory (
  id uuid primary key,
  code citext not null,
  name citext,
  desciption citext
);

create table dbo.adtype (                      -- ad type (loại QC)
  id uuid primary key,
  code citext not null,
  name citext,
  style integer default 0,                     -- 0/4/5/7 normal; 1,2,3 left out of the daily schedule
  kind integer default 0,
  description citext
);

-- SELECT*-order (AdType_PriceDT): ID, Name, Code, AdTypeID, PriceID, Description
create table dbo.adtype_price (
  id uuid primary key,
  name citext,
  code citext not null,
  adtypeid uuid not null references dbo.adtype(id),
  priceid uuid not null references dbo.price(id),
  description citext
);

create table dbo.pricedetail (
  id uuid primary key,
  adtype_priceid uuid not null references dbo.adtype_price(id),
  pricetype smallint default 0,                -- 0 = official, 1 = priority
  unit integer,                                -- price per Unit seconds
  mindur integer,
  maxdur integer,
  amount numeric(19,4)
);

create table dbo.stdduration (                 -- standard durations: a tape of MinDur < d <= MaxDur counts Ratio 30s spots
  id uuid primary key,
  code citext,
  name citext,
  mindur integer,
  maxdur integer,
  ratio numeric(19,4) default 1
);

create table dbo.jobcode (                     -- only counted by GetDailySchedule as placeholder columns
  id uuid primary key,
  code citext,
  name citext,
  description citext
);

-- ---------------------------------------------------------------------------------------------
-- Customers, products, tapes
-- ---------------------------------------------------------------------------------------------

create table dbo.customergroup (               -- parent customer (khách hàng cha)
  id uuid primary key,
  code citext not null,
  name citext,
  description citext
);

create table dbo.customer (
  id uuid primary key,
  code citext not null,
  name citext,
  printedname citext,
  kind smallint default 0,                     -- 0 customer, 1 product owner, 2 product owner with contract
  status smallint default 1,                   -- 0 no longer trading, 1 trading
  address citext,
  phone citext,
  fax citext,
  taxcode citext,
  description citext,
  customergroupid uuid,                        -- Guid.Empty when none: no foreign key
  erpcode citext
);

create table dbo.product (
  id uuid primary key,
  code citext not null,
  name citext,
  productcategoryid uuid,
  advertiser citext,
  brandname citext,
  cpkt numeric(19,4),                          -- production cost share
  thue numeric(19,4),                          -- tax rate (amount / (1 + thue))
  description citext
);

create table dbo.tape (                        -- băng hình
  id uuid primary key,
  code citext not null,
  name citext,
  duration integer default 0,                  -- seconds; read as int ("T/L băng")
  campaign citext,
  status smallint default 0,                   -- 0..3; 4 = not approved
  modifiedtime timestamp,
  validfrom timestamp,
  validto timestamp,
  addtypeid uuid,                              -- (sic) -> AdType.ID
  productid uuid not null references dbo.product(id),
  "BrandName(BC)" citext,
  description citext
);

create table dbo.tape_customer (
  id uuid primary key,
  tapeid uuid not null references dbo.tape(id),
  customerid uuid not null references dbo.customer(id),
  fromdate timestamp,
  todate timestamp
);

-- ---------------------------------------------------------------------------------------------
-- Contracts
-- ---------------------------------------------------------------------------------------------

-- SELECT*-order (ContractTypeDT): ID, Code, Name, ContractSectionID, Description
create table dbo.contracttype (
  id uuid primary key,
  code citext not null,
  name citext,
  contractsectionid uuid not null,
  description citext
);

create table dbo.contract (
  id uuid primary key,
  code citext not null,
  content citext,
  contracttypeid uuid,
  customerid uuid not null references dbo.customer(id),
  employeeid uuid,
  signdate timestamp,
  signsource citext,                           -- signing unit (ĐV ký)
  blockid uuid,                                -- sponsored block, if any
  ctype smallint default 0,
  status smallint default 0,                   -- 0 running, 1 finished
  validfrom timestamp,
  validto timestamp,
  description citext
);

create table dbo.contractsection (             -- điều khoản hợp đồng
  id uuid primary key,
  code citext not null,
  contractid uuid not null references dbo.contract(id),
  contracttypeid uuid references dbo.contracttype(id),
  employeeid uuid,
  ctype smallint default 0,                    -- 1 = GRP, else Spot
  discount numeric(19,4) default 0,            -- percent
  prioritydiscount numeric(19,4) default 0,
  bonusdiscount numeric(19,4) default 0,
  bonusdiscounttt numeric(19,4),               -- tested with IS NULL
  value numeric(19,4) default 0,
  excludevalue numeric(19,4) default 0,
  maxbookvalue numeric(19,4),
  incomepolicy smallint default 0,             -- 0/1/2
  prioritypolicy integer default 0,            -- bit flags (resolvePolicy)
  bookpolicy integer default 0,                -- ReportFilterFrm tests = 2
  validfrom timestamp,
  validto timestamp,
  description citext
);

create table dbo.grp (
  id uuid primary key,
  tapeid uuid references dbo.tape(id),
  contractsectionid uuid references dbo.contractsection(id),
  bookmonth timestamp,
  requestgrp numeric(19,4),
  gprp numeric(19,4),
  maxgrp numeric(19,4),
  maxgrppercent numeric(19,4),
  cprp numeric(19,4),
  note citext,
  purchasegrp numeric(19,4)
);

-- ---------------------------------------------------------------------------------------------
-- Promotions
-- ---------------------------------------------------------------------------------------------

create table dbo.promotion (
  id uuid primary key,
  code citext not null,
  name citext,
  discount numeric(19,4),                      -- percent; NULL = use the section's (GetDiscount)
  prioritydiscount numeric(19,4),
  startdate timestamp,
  enddate timestamp,
  description citext
);

-- ---------------------------------------------------------------------------------------------
-- Blocks, sub-blocks (CUTs), programs, slots
-- ---------------------------------------------------------------------------------------------

create table dbo.block (
  id uuid primary key,
  code citext not null,
  name citext,
  printedname citext,
  status smallint default 0,                   -- 2 = printed in the schedule
  daysessionid uuid,
  blockgroupid uuid,
  starttime timestamp,
  endtime timestamp,
  maxbookduration integer,                     -- seconds
  description citext
);

-- SELECT*-order (BlockNamesDT): ID, Name, Description, BlockID, StartDate, EndDate, StartTime, EndTime
create table dbo.blocknames (                  -- the block's name and air time for a date range
  id uuid primary key,
  name citext,
  description citext,
  blockid uuid not null references dbo.block(id),
  startdate timestamp,
  enddate timestamp,
  starttime timestamp,
  endtime timestamp
);

create table dbo.subblock (                    -- CUT
  id uuid primary key,
  blockid uuid not null references dbo.block(id),
  code citext,
  name citext,
  printedname citext,
  "order" integer default 0,                   -- written [Order] by the program
  status smallint default 0,                   -- 2 = printed in the schedule
  maxduration integer,                         -- seconds; read as int ("T/L tối đa")
  starttime timestamp,
  endtime timestamp,
  startdate timestamp,
  enddate timestamp,
  priceid uuid,
  description citext
);

create table dbo.program (                     -- TV program running in a block, valid StartTime..EndTime
  id uuid primary key,
  code citext not null,
  name citext,
  description citext,
  blockid uuid,
  starttime timestamp,
  endtime timestamp,
  mo smallint default 0,
  tu smallint default 0,
  we smallint default 0,
  th smallint default 0,
  fr smallint default 0,
  sa smallint default 0,
  su smallint default 0
);

create table dbo.promotionsection (
  id uuid primary key,
  promotionid uuid not null references dbo.promotion(id),
  contractsectionid uuid not null references dbo.contractsection(id)
);

create table dbo.promotionprogram (
  id uuid primary key,
  promotionid uuid not null references dbo.promotion(id),
  programid uuid not null references dbo.program(id)
);

create table dbo.prioritypolicy (
  id uuid primary key,
  code citext not null,
  name citext,
  description citext
);

create table dbo.prioritypolicydetail (
  id uuid primary key,
  prioritypolicyid uuid not null references dbo.prioritypolicy(id),
  name citext,
  spotpos char(1),                             -- position letter
  unit integer,
  policytype smallint default 0,
  addedpercent numeric(19,4),
  addedvalue numeric(19,4),
  description citext
);

create table dbo.slot (
  id uuid primary key,
  subblockid uuid not null references dbo.subblock(id),
  weekday smallint,                            -- 0 = Sunday .. 6 = Saturday
  startdate timestamp,
  enddate timestamp,
  priceid uuid,
  programid uuid,                              -- Guid.Empty when none: no foreign key
  prioritypolicyid uuid
);

create table dbo.quota (
  id uuid primary key,
  code citext not null,
  name citext,
  customerid uuid,
  blockid uuid,
  starttime timestamp,
  endtime timestamp,
  goldenpercent numeric(19,4),
  goldenspot integer,
  prioritypercent numeric(19,4),
  priorityspot integer,
  description citext,
  status smallint default 1,                   -- 0 not in force, 1 in force
  discount numeric(19,4),
  goldenpercentbl numeric(19,4),
  prioritypercentbl numeric(19,4)
);

-- ---------------------------------------------------------------------------------------------
-- Bookings
-- ---------------------------------------------------------------------------------------------

create table dbo.bookscheduler (               -- lịch book; Code has the form "prefix:code"
  id uuid primary key,
  code citext not null,
  name citext,
  note citext,
  chanelid uuid references dbo.chanel(id),
  tapeid uuid references dbo.tape(id),
  contractsectionid uuid references dbo.contractsection(id),
  contractid uuid references dbo.contract(id),
  registerdate timestamp,
  validfrom timestamp,
  validto timestamp,
  status smallint default 0,
  spotcount integer default 0,
  gprp numeric(19,4),
  userid uuid
);

create table dbo.spot (
  id uuid primary key,
  slotid uuid not null references dbo.slot(id),
  bookscheudlerid uuid not null references dbo.bookscheduler(id),  -- (sic)
  bookdate timestamp,                          -- date only
  status smallint default 0,                   -- 0,1,4 active; 1 added, 2 cancelled, 3 adjusted
  position char(1) default 'A',                -- 'A' normal, other letters priority
  ord integer default 0,
  note citext,
  pending smallint default 0,
  isbroadcast smallint default 0,
  scheduletime timestamp,
  broadcasttime timestamp,
  amount numeric(19,4),
  priorityamount numeric(19,4),
  grossamount numeric(19,4),
  grosspriorityamount numeric(19,4),
  ispriority integer default 0,                -- summed by reports
  priority integer,
  gprp numeric(19,4),
  policty integer,                             -- (sic) policy flags, e.g. 64
  spotfree integer default 0,                  -- summed by reports
  priorityfree integer default 0,
  isrepaird smallint                           -- (sic) 1 = prepaid; NULL = no
);

create table dbo.dailyschedule (
  id uuid primary key,
  chanelid uuid not null references dbo.chanel(id),
  date timestamp,
  status integer default 0,
  description citext
);

-- Indexes on the join columns the views and reports use
create index on dbo.spot (slotid);
create index on dbo.spot (bookscheudlerid);
create index on dbo.spot (bookdate);
create index on dbo.slot (subblockid);
create index on dbo.subblock (blockid);
create index on dbo.blocknames (blockid);
create index on dbo.contractsection (contractid);
create index on dbo.bookscheduler (contractsectionid);
create index on dbo.promotionsection (contractsectionid);
create index on dbo.promotionsection (promotionid);
create index on dbo.promotionprogram (promotionid);
