-- Users, their groups and rights on resources, and the audit trail (SecurityManager).
set search_path = dbo, public;

create table dbo.employee (
  id uuid primary key,
  code citext,
  name citext
);

create table dbo.appuser (
  id uuid primary key,
  username citext not null unique,
  password citext not null,          -- Encrypter.Hash of the password
  kind smallint not null default 0,  -- 2 = super user
  employeeid uuid references dbo.employee(id),
  validfromdate timestamp not null,
  validtodate timestamp not null
);

create table dbo.resource (
  id uuid primary key,
  code citext not null unique,
  name citext
);

create table dbo."group" (
  id uuid primary key,
  code citext not null unique,
  name citext
);

create table dbo.usergroup (
  id uuid primary key,
  userid uuid not null references dbo.appuser(id),
  groupid uuid not null references dbo."group"(id)
);

-- Granted to a user or to a group; PermissionType: 1 create, 2 read, 4 update, 8 delete, 16 reject.
create table dbo.permission (
  id uuid primary key,
  userid uuid references dbo.appuser(id),
  groupid uuid references dbo."group"(id),
  resourceid uuid not null references dbo.resource(id),
  permissiontype integer not null,
  validfrom timestamp not null,
  validto timestamp not null
);

-- Action: 0 create, 1 update, 2 delete.
create table dbo.audit (
  id uuid primary key,
  userid uuid not null,
  resourceid uuid not null,
  objectid uuid,
  "time" timestamp not null,
  accessedobject citext,
  description citext,
  action smallint not null
);
