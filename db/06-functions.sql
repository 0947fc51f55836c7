-- The program's own SQL functions.
set search_path = dbo, public;

-- Vietnamese weekday names: myWeekDay(date), mySmallIntWeekDay(Slot.WeekDay, 0 = Sunday).
create or replace function dbo.mysmallintweekday(n integer) returns citext
  language sql immutable as
  $$ select (case when n = 0 then 'Chủ nhật' else 'Thứ ' || (n + 1) end)::citext $$;

create or replace function dbo.myweekday(d timestamp) returns citext
  language sql immutable as 'select dbo.mysmallintweekday(extract(dow from d)::int)';

create or replace function dbo.myquater(d timestamp) returns integer
  language sql immutable as 'select extract(quarter from d)::int';

-- The promotion's discount when it has one, else the section's.
create or replace function dbo.getdiscount(sectiondiscount numeric, promotiondiscount numeric) returns numeric
  language sql immutable as 'select coalesce(promotiondiscount, sectiondiscount)';

-- 1 when that bit is set in the section's PriorityPolicy, else 0.
create or replace function dbo.resolvepolicy(policybit integer, policy integer) returns integer
  language sql immutable as 'select coalesce((policy >> policybit) & 1, 0)';

-- Whether the user holds a right on a resource today (directly or through a group).
create or replace function dbo.hasright(userid uuid, resourcecode text, mask integer) returns boolean
  language sql stable as $$
  select exists (select 1 from dbo.permission p join dbo.resource r on r.id = p.resourceid
                 where r.code = resourcecode and (p.permissiontype & mask) <> 0
                   and current_date between p.validfrom::date and p.validto::date
                   and (p.userid = hasright.userid
                        or p.groupid in (select ug.groupid from dbo.usergroup ug where ug.userid = hasright.userid))) $$;

-- value when the user may see money, else 0: flag 1 (unit prices) is refused to holders of
-- DenyGetPrice, flag 0 (amounts) needs read on FinaceRecordsOfReports; Administrator sees all.
create or replace function dbo.tomoney(userid uuid, sectionorcontractid uuid, value numeric, flag integer) returns numeric
  language sql stable as $$
  select case
    when exists (select 1 from dbo.appuser u where u.id = tomoney.userid and u.username = 'Administrator') then value
    when flag = 1 and not dbo.hasright(tomoney.userid, 'DenyGetPrice', 31) then value
    when flag = 0 and dbo.hasright(tomoney.userid, 'FinaceRecordsOfReports', 2) then value
    else 0 end $$;

-- The rate card: the PriceDetail of the price table for the ad type whose MinDur < duration <= MaxDur;
-- Unit > 0 means the amount is per Unit seconds.
create or replace function dbo.ratecardprice(priceid uuid, adtypeid uuid, duration integer, pricetype integer) returns numeric
  language sql stable as $$
  select coalesce((select case when pd.unit > 0 then pd.amount * duration / pd.unit else pd.amount end
                   from dbo.pricedetail pd join dbo.adtype_price ap on ap.id = pd.adtype_priceid
                   where ap.priceid = ratecardprice.priceid and ap.adtypeid = ratecardprice.adtypeid
                     and pd.pricetype = ratecardprice.pricetype and pd.mindur < duration and duration <= pd.maxdur
                   limit 1), 0) $$;

-- The priority surcharge of a position under a priority policy: AddedValue, or AddedPercent of the price.
create or replace function dbo.prioritysurcharge(policyid uuid, pos text, price numeric) returns numeric
  language sql stable as $$
  select coalesce((select coalesce(nullif(d.addedvalue, 0), d.addedpercent * price / 100)
                   from dbo.prioritypolicydetail d
                   where d.prioritypolicyid = policyid and d.spotpos = pos limit 1), 0) $$;

create or replace function dbo.calpricespot(spotid uuid) returns numeric
  language sql stable as $$
  select dbo.ratecardprice(sl.priceid, t.addtypeid, t.duration, 0)
  from dbo.spot sp join dbo.slot sl on sl.id = sp.slotid
       join dbo.bookscheduler bs on bs.id = sp.bookscheudlerid join dbo.tape t on t.id = bs.tapeid
  where sp.id = spotid $$;

create or replace function dbo.calprioritypricespot(spotid uuid) returns numeric
  language sql stable as $$
  select dbo.prioritysurcharge(sl.prioritypolicyid, sp.position, dbo.calpricespot(sp.id))
  from dbo.spot sp join dbo.slot sl on sl.id = sp.slotid
  where sp.id = spotid $$;
