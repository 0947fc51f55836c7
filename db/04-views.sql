-- The four views the program's reports read. Column names are unquoted, so they
-- fold to lower case and match the program's mixed-case spellings. Beyond the columns
-- the program reads, each view carries a few more of its own prefix (SP_/S_/BS_, C_/CS_/Cus_/CG_,
-- T_/AT_/STD_, B_/BN_/SB_/BG_); no extra column shares a name with another view's column, so
-- unqualified references in the reports stay unambiguous.
set search_path = dbo, public;

-- One row per spot: Spot -> Slot -> BookScheduler, plus at most one promotion linked to the
-- booking's contract section whose dates cover the spot's BookDate (P_ = Promotion here).
create view dbo.vwbooking as
select
  sp.id                    as sp_id,
  sp.slotid                as sp_slotid,
  sp.bookscheudlerid       as sp_bookscheudlerid,
  sp.bookdate              as sp_bookdate,
  sp.status                as sp_status,
  sp.position              as sp_position,
  sp.ord                   as sp_ord,
  sp.note                  as sp_note,
  sp.pending               as sp_pending,
  sp.isbroadcast           as sp_isbroadcast,
  sp.scheduletime          as sp_scheduletime,
  sp.broadcasttime         as sp_broadcasttime,
  sp.amount                as sp_amount,
  sp.priorityamount        as sp_priorityamount,
  sp.grossamount           as sp_grossamount,
  sp.grosspriorityamount   as sp_grosspriorityamount,
  sp.ispriority            as sp_ispriority,
  sp.priority              as sp_priority,
  sp.gprp                  as sp_gprp,
  sp.policty               as sp_policty,
  sp.spotfree              as spotfree,
  sp.priorityfree          as priorityfree,
  sp.isrepaird             as isrepaird,
  s.id                     as s_id,
  s.subblockid             as s_subblockid,
  s.weekday                as s_weekday,
  s.programid              as s_programid,
  s.priceid                as s_priceid,
  s.prioritypolicyid       as s_prioritypolicyid,
  s.startdate              as s_startdate,
  s.enddate                as s_enddate,
  bs.id                    as bs_id,
  bs.code                  as bs_code,
  bs.name                  as bs_name,
  bs.contractsectionid     as bs_contractsectionid,
  bs.contractid            as bs_contractid,
  bs.tapeid                as bs_tapeid,
  bs.chanelid              as bs_chanelid,
  bs.note                  as bs_note,
  bs.validfrom             as bs_validfrom,
  bs.validto               as bs_validto,
  bs.spotcount             as bs_spotcount,
  bs.status                as bs_status,
  pm.id                    as p_promotionid,
  pm.discount              as p_discount,
  pm.prioritydiscount      as p_prioritydiscount
from dbo.spot sp
join dbo.slot s on sp.slotid = s.id
join dbo.bookscheduler bs on sp.bookscheudlerid = bs.id
left join lateral (
  select p.id, p.discount, p.prioritydiscount
  from dbo.promotionsection ps
  join dbo.promotion p on p.id = ps.promotionid
  where ps.contractsectionid = bs.contractsectionid
    and (p.startdate is null or p.startdate <= sp.bookdate)
    and (p.enddate is null or sp.bookdate <= p.enddate)
  order by p.startdate desc nulls last, p.id
  limit 1
) pm on true;

-- One row per contract section, with its contract, customer, customer group and the contract's
-- type (Contract.ContractTypeID; the section's own type is CS_ContractTypeID).
create view dbo.vwcontract as
select
  c.id                     as c_id,
  c.code                   as c_code,
  c.content                as c_content,
  c.signsource             as c_signsource,
  c.blockid                as c_blockid,
  c.employeeid             as c_employeeid,
  c.ctype                  as c_ctype,
  c.customerid             as c_customerid,
  c.contracttypeid         as c_contracttypeid,
  c.signdate               as c_signdate,
  c.status                 as c_status,
  c.validfrom              as c_validfrom,
  c.validto                as c_validto,
  cs.id                    as cs_id,
  cs.code                  as cs_code,
  cs.contractid            as cs_contractid,
  cs.contracttypeid        as cs_contracttypeid,
  cs.discount              as cs_discount,
  cs.prioritydiscount      as cs_prioritydiscount,
  cs.bonusdiscount         as cs_bonusdiscount,
  cs.bonusdiscounttt       as cs_bonusdiscounttt,
  cs.value                 as cs_value,
  cs.excludevalue          as cs_excludevalue,
  cs.maxbookvalue          as cs_maxbookvalue,
  cs.ctype                 as cs_ctype,
  cs.bookpolicy            as cs_bookpolicy,
  cs.prioritypolicy        as cs_prioritypolicy,
  cs.incomepolicy          as cs_incomepolicy,
  cs.validfrom             as cs_validfrom,
  cs.validto               as cs_validto,
  ct.id                    as ct_id,
  ct.code                  as ct_code,
  ct.name                  as ct_name,
  cus.id                   as cus_id,
  cus.code                 as cus_code,
  cus.name                 as cus_name,
  cus.printedname          as cus_printedname,
  cus.address              as cus_address,
  cus.phone                as cus_phone,
  cus.fax                  as cus_fax,
  cus.taxcode              as cus_taxcode,
  cus.erpcode              as cus_erpcode,
  cg.id                    as cg_id,
  cg.code                  as cg_code,
  cg.name                  as cg_name
from dbo.contractsection cs
join dbo.contract c on cs.contractid = c.id
join dbo.customer cus on c.customerid = cus.id
left join dbo.customergroup cg on cus.customergroupid = cg.id
left join dbo.contracttype ct on c.contracttypeid = ct.id;

-- One row per tape (P_ = Product here), with its ad type and the standard duration whose range
-- MinDur < Duration <= MaxDur holds it.
create view dbo.vwtape as
select
  t.id                     as t_id,
  t.code                   as t_code,
  t.name                   as t_name,
  t.duration               as t_duration,
  t.campaign               as t_campaign,
  t.addtypeid              as t_addtypeid,
  t.productid              as t_productid,
  t.status                 as t_status,
  t.validfrom              as t_validfrom,
  t.validto                as t_validto,
  t.modifiedtime           as t_modifiedtime,
  t.description            as t_description,
  p.id                     as p_id,
  p.code                   as p_code,
  p.name                   as p_name,
  p.productcategoryid      as p_productcategoryid,
  p.advertiser             as p_advertiser,
  p.brandname              as p_brandname,
  at.id                    as at_id,
  at.code                  as at_code,
  at.name                  as at_name,
  at.style                 as at_style,
  at.kind                  as at_kind,
  std.ratio                as std_spot30ratio
from dbo.tape t
join dbo.product p on t.productid = p.id
left join dbo.adtype at on t.addtypeid = at.id
left join dbo.stdduration std on std.mindur < t.duration and t.duration <= std.maxdur;

-- One row per sub-block x BlockNames period of its block (callers add
-- "BookDate between BN_StartDate and BN_EndDate"). BN_BroadcastTime is the period's start time.
-- P_Name is the name of the sub-block's price table (PrintReports reads bl.P_Name).
create view dbo.vwblock as
select
  b.id                     as b_id,
  b.code                   as b_code,
  b.name                   as b_name,
  b.printedname            as b_printedname,
  b.status                 as b_status,
  b.daysessionid           as b_daysessionid,
  b.blockgroupid           as b_blockgroupid,
  b.starttime              as b_starttime,
  b.endtime                as b_endtime,
  b.maxbookduration        as b_maxbookduration,
  bn.id                    as bn_id,
  bn.name                  as bn_name,
  bn.startdate             as bn_startdate,
  bn.enddate               as bn_enddate,
  bn.starttime             as bn_starttime,
  bn.endtime               as bn_endtime,
  to_char(bn.starttime, 'HH24:MI:SS')::citext as bn_broadcasttime,  -- text: the reports rewrite it as "HH:mm:ss"
  sb.id                    as sb_id,
  sb.code                  as sb_code,
  sb.name                  as sb_name,
  sb."order"               as sb_order,
  sb.maxduration           as sb_maxduration,
  sb.printedname           as sb_printedname,
  sb.status                as sb_status,
  sb.starttime             as sb_starttime,
  sb.endtime               as sb_endtime,
  sb.startdate             as sb_startdate,
  sb.enddate               as sb_enddate,
  sb.priceid               as sb_priceid,
  bg.id                    as bg_id,
  bg.code                  as bg_code,
  bg.name                  as bg_name,
  bg.printedname           as bg_printedname,
  pr.name                  as p_name
from dbo.block b
join dbo.blocknames bn on bn.blockid = b.id
join dbo.subblock sb on sb.blockid = b.id
left join dbo.blockgroup bg on b.blockgroupid = bg.id
left join dbo.price pr on sb.priceid = pr.id;
