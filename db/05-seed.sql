-- What a first start needs: the Administrator account (its initial password is in the README).
set search_path = dbo, public;

insert into dbo.appuser (id, username, password, kind, validfromdate, validtodate)
values ('00000000-0000-0000-0000-000000000001', 'Administrator', '6G94qKPK8LYNjnTllCqm2G3BUM08AzOK7yW30tfjrMc=', 2,
        '2000-01-01', '9999-12-31');

-- The secured resources the manage screens audit under (SecurityManager.Audit); code = name.
insert into dbo.resource (id, code, name) values
  ('00000000-0000-0000-0001-000000000001', 'ContractType', 'ContractType'),
  ('00000000-0000-0000-0001-000000000002', 'DaySession', 'DaySession'),
  ('00000000-0000-0000-0001-000000000003', 'Promotion', 'Promotion'),
  ('00000000-0000-0000-0001-000000000004', 'Slot', 'Slot'),
  ('00000000-0000-0000-0001-000000000005', 'BookScheduler', 'BookScheduler'),
  ('00000000-0000-0000-0001-000000000006', 'Customer', 'Customer'),
  ('00000000-0000-0000-0001-000000000007', 'Quota', 'Quota');
