-- T-SQL compatibility prelude: what the program's SQL Server queries need on the
-- PostgreSQL side. Runs as the database owner; the citext extension is created in public beforehand
-- by db/setup.sh (as superuser). No application tables here.

-- Every object lives in schema dbo; dbo. and [dbo]. prefixes then resolve as they are.
create schema if not exists dbo authorization current_user;
do $$ begin
  execute format('alter database %I set search_path = dbo, pg_catalog, public', current_database());
end $$;
set search_path = dbo, pg_catalog, public;

-- String concatenation with +. Resolves for text, varchar, citext and unknown literals;
-- numeric + is untouched. NULL + 'x' is NULL, as in T-SQL.
create or replace function dbo.tsql_concat(text, text) returns text
  language sql immutable as 'select $1 || $2';
do $$ begin
  if not exists (select 1 from pg_operator o join pg_namespace n on n.oid = o.oprnamespace
                 where n.nspname = 'dbo' and o.oprname = '+'
                   and o.oprleft = 'text'::regtype and o.oprright = 'text'::regtype) then
    create operator dbo.+ (leftarg = text, rightarg = text, function = dbo.tsql_concat);
  end if;
end $$;

-- ISNULL(a, b).
create or replace function dbo.isnull(anycompatible, anycompatible) returns anycompatible
  language sql immutable as 'select coalesce($1, $2)';

-- LEN ignores trailing blanks.
create or replace function dbo.len(text) returns int
  language sql immutable strict as 'select length(rtrim($1))';

-- CHARINDEX(find, in): 1-based position, 0 when absent.
create or replace function dbo.charindex(text, text) returns int
  language sql immutable strict as 'select strpos($2, $1)';

-- DAY/MONTH/YEAR.
create or replace function dbo.day(timestamp) returns int
  language sql immutable strict as 'select extract(day from $1)::int';
create or replace function dbo.month(timestamp) returns int
  language sql immutable strict as 'select extract(month from $1)::int';
create or replace function dbo.year(timestamp) returns int
  language sql immutable strict as 'select extract(year from $1)::int';

-- DATEADD/DATEDIFF/DATEPART; the translator turns the datepart keyword into a string.
create or replace function dbo.dateadd(part text, n int, d timestamp) returns timestamp
  language plpgsql immutable strict as $$
begin
  case lower(part)
    when 'yy', 'yyyy', 'year' then return d + make_interval(years => n);
    when 'q', 'qq', 'quarter' then return d + make_interval(months => 3 * n);
    when 'm', 'mm', 'month' then return d + make_interval(months => n);
    when 'd', 'dd', 'day', 'dy', 'y', 'dayofyear', 'dw', 'w', 'weekday' then return d + make_interval(days => n);
    when 'wk', 'ww', 'week' then return d + make_interval(weeks => n);
    when 'hh', 'hour' then return d + make_interval(hours => n);
    when 'mi', 'n', 'minute' then return d + make_interval(mins => n);
    when 'ss', 's', 'second' then return d + make_interval(secs => n);
    when 'ms', 'millisecond' then return d + n * interval '1 millisecond';
    else raise exception 'dateadd: unknown datepart %', part;
  end case;
end $$;

-- Differences count the boundaries crossed, as T-SQL does (weeks start on Sunday).
create or replace function dbo.datediff(part text, a timestamp, b timestamp) returns int
  language plpgsql immutable strict as $$
begin
  case lower(part)
    when 'yy', 'yyyy', 'year' then
      return extract(year from b)::int - extract(year from a)::int;
    when 'q', 'qq', 'quarter' then
      return (extract(year from b)::int * 4 + extract(quarter from b)::int)
           - (extract(year from a)::int * 4 + extract(quarter from a)::int);
    when 'm', 'mm', 'month' then
      return (extract(year from b)::int * 12 + extract(month from b)::int)
           - (extract(year from a)::int * 12 + extract(month from a)::int);
    when 'd', 'dd', 'day', 'dy', 'y', 'dayofyear' then
      return b::date - a::date;
    when 'wk', 'ww', 'week' then
      return ((b::date - extract(dow from b)::int) - (a::date - extract(dow from a)::int)) / 7;
    when 'hh', 'hour' then
      return ((extract(epoch from date_trunc('hour', b)) - extract(epoch from date_trunc('hour', a))) / 3600)::int;
    when 'mi', 'n', 'minute' then
      return ((extract(epoch from date_trunc('minute', b)) - extract(epoch from date_trunc('minute', a))) / 60)::int;
    when 'ss', 's', 'second' then
      return (extract(epoch from date_trunc('second', b)) - extract(epoch from date_trunc('second', a)))::int;
    when 'ms', 'millisecond' then
      return ((extract(epoch from date_trunc('milliseconds', b)) - extract(epoch from date_trunc('milliseconds', a))) * 1000)::int;
    else raise exception 'datediff: unknown datepart %', part;
  end case;
end $$;

-- dw follows @@DATEFIRST = 7: Sunday = 1 ... Saturday = 7.
create or replace function dbo.datepart(part text, d timestamp) returns int
  language plpgsql immutable strict as $$
begin
  case lower(part)
    when 'yy', 'yyyy', 'year' then return extract(year from d)::int;
    when 'q', 'qq', 'quarter' then return extract(quarter from d)::int;
    when 'm', 'mm', 'month' then return extract(month from d)::int;
    when 'dy', 'y', 'dayofyear' then return extract(doy from d)::int;
    when 'd', 'dd', 'day' then return extract(day from d)::int;
    when 'wk', 'ww', 'week' then
      return (extract(doy from d)::int - 1 + extract(dow from date_trunc('year', d))::int) / 7 + 1;
    when 'dw', 'w', 'weekday' then return extract(dow from d)::int + 1;
    when 'hh', 'hour' then return extract(hour from d)::int;
    when 'mi', 'n', 'minute' then return extract(minute from d)::int;
    when 'ss', 's', 'second' then return floor(extract(second from d))::int;
    when 'ms', 'millisecond' then return floor(extract(milliseconds from d))::int % 1000;
    else raise exception 'datepart: unknown datepart %', part;
  end case;
end $$;

-- CONVERT(varchar(n), v, style) arrives as convert_varchar(n, v, style).
create or replace function dbo.convert_varchar(len int, v timestamp, style int) returns text
  language plpgsql stable strict as $$
declare fmt text;
begin
  case style
    when 14, 114 then fmt := 'HH24:MI:SS:MS';
    when 108 then fmt := 'HH24:MI:SS';
    when 103 then fmt := 'DD/MM/YYYY';
    when 120 then fmt := 'YYYY-MM-DD HH24:MI:SS';
    when 112 then fmt := 'YYYYMMDD';
    else raise exception 'convert: unsupported style %', style;
  end case;
  return left(to_char(v, fmt), len);
end $$;

-- master..spt_values (the translator makes it master.spt_values) as a numbers table.
create schema if not exists master authorization current_user;
create or replace view master.spt_values as
  select null::varchar(35) as name, g as number, 'P'::char(3) as type
  from generate_series(0, 2047) as g;

-- Numeric division: T-SQL bounds the scale of a quotient (decimal(38, s)), PostgreSQL lets it
-- grow until a result no longer fits in System.Decimal. Found before pg_catalog's operator, as
-- dbo comes first in the search_path; integer division is untouched.
create or replace function dbo.tsql_divide(numeric, numeric) returns numeric
  language sql immutable strict as 'select round(pg_catalog.numeric_div($1, $2), 12)';
do $$ begin
  if not exists (select 1 from pg_operator o join pg_namespace n on n.oid = o.oprnamespace
                 where n.nspname = 'dbo' and o.oprname = '/'
                   and o.oprleft = 'numeric'::regtype and o.oprright = 'numeric'::regtype) then
    create operator dbo./ (leftarg = numeric, rightarg = numeric, function = dbo.tsql_divide);
  end if;
end $$;
