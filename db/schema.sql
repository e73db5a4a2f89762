-- Mohaseb database: the tables, views and functions the code reaches (PostgreSQL 15).
-- Ids the code assigns itself (max(id)+1) have no sequence; money is numeric, flags int 0/1, dates date.
create extension if not exists pgcrypto;

-- organisation and security
create table companies (id serial primary key, name text not null, gsm text, address text, tax_no text, logo bytea, param1 text, param2 text);
create table branches (id serial primary key, name text not null, comp_id int not null references companies, is_active int not null default 1);
create table roles (id serial primary key, name text not null, comp_id int);
-- users.id is the user id of the session (0 = the administrator); pwd holds a crypt() hash
create table users (id bigserial primary key, name text not null unique, pwd text not null, role_id int references roles,
  br_id int references branches, comp_id int references companies, is_active int not null default 1, all_br int not null default 0);
create table page_group (id int primary key, name text not null);
create table pages (id int primary key, name text not null, p_g_id int not null references page_group);
create table privileges (id int primary key, name text not null);
create table page_privilege (id serial primary key, page_id int not null references pages, priv_id int not null references privileges, unique (page_id, priv_id));
create table role_privilege (role_id int not null references roles, page_priv_id int not null references page_privilege, primary key (role_id, page_priv_id));

-- system, licence and per-session work tables
create table sys_conf (id int primary key, name text, value_ text);
create table logs (id serial primary key, name text, date_ timestamp not null default now());
create table app_notif (id int primary key, app_id int, ver text, url text, remarks text, action_type int, action_det text, date_ date);
create table hd_valid (f1 text, f2 text, f3 text);
create table hd_exclude (f1 text);
create table thr_bills (id serial primary key, user_id int, session_id text, json_ text, file_name int);
create table excel_log (id serial primary key, f1 text, f2 text, f3 text, f4 text, f5 text, f6 text, f7 text, f8 text,
  user_id integer, error text, f9 text, f10 text);

-- reference types: transaction, bill (0 none, 1 cash, 2 credit), adjustment (2, 4 add stock), tax (1 added, -1 included), discount (0 %, 1 amount)
create table tran_type (id int primary key, name text not null);
create table bill_type (id int primary key, name text not null);
create table adj_type (id int primary key, name text not null);
create table tax_type (id int primary key, name text not null);
create table discount_type (id int primary key, name text not null);
create table tax (id serial primary key, name text not null, per numeric not null default 0, is_default int not null default 0,
  tax_type_id int not null default 1, is_active int not null default 1);

-- currencies: id 0 is the local currency; a price is the local value of one unit from f_date to t_date (null = open)
create table currency (id int primary key, name text not null, code_name text);
create table currency_price (id serial primary key, curr_id int not null, f_date date not null, t_date date, price numeric not null);

-- chart of accounts: main accounts (shared, id = parent id || n), leaf accounts per company (negative ids = system accounts)
create table account_tree (id int primary key, name text not null, parent_id int not null default 0, p int default 1, admin int not null default 0);
create table customers (id bigserial, id_no serial primary key, acc_no bigint, name text not null, acc_p_id int, comp_id int not null,
  gsm text, email text, address text, vat_no text, acc_type_tax int, unique (id, comp_id));
-- the accounts screens key main accounts by account_tree.id and sub-accounts by id_no in one grid: numbered apart
alter sequence customers_id_no_seq restart with 1000001;

-- cost centres: tree per company, leaves, and one row per ledger line that carries a cost centre
create table cc_account_tree (id int not null, name text not null, parent_id int not null default 0, p int default 1, admin int not null default 0,
  comp_id int not null, primary key (id, comp_id));
create table cc_customers (id bigserial, id_no serial primary key, acc_no bigint, name text not null, acc_p_id int, comp_id int not null,
  gsm text, email text, address text, acc_type_tax int, unique (id, comp_id));
alter sequence cc_customers_id_no_seq restart with 1000001;
create table cc_transactions (id serial primary key, tr_id bigint not null, comp_id int, cc_cus_id int, cc_t_cus_id int);

-- general ledger: a row is a leg of cus_id ("in" 1 debit, -1 credit) or, with t_cus_id, cus_id debit / t_cus_id credit; bill_id -1 opening, -2 journal, -3 voucher, >0 a bill's legs
create table transactions (id bigserial primary key, p_id numeric, p_amount numeric, p_remarks text, p_ref_no numeric, p_date date,
  p_curr_id int default 0, p_curr_price numeric default 0, p_cc_cus_id int, date_ date, cus_id bigint, t_cus_id bigint, fund_id bigint,
  cash_id bigint, out numeric not null default 0, "in" int not null default 1, curr_id int default 0, curr_price numeric default 0,
  curr_mod int default 0, bill_id int, tr_type int, remarks text, param1 text, param2 text, user_id int, r_user_id int, comp_id int,
  cc_cus_id int, pay_id int default 0, cheque_no text, cheque_date date);
create index transactions_cus on transactions (cus_id);
create index transactions_t_cus on transactions (t_cus_id);
create index transactions_bill on transactions (bill_id);
-- voucher and journal lines while they are edited (same columns as transactions, in_ for "in")
create table tr_p_temps (no_ serial primary key, p_id numeric, p_amount numeric, p_remarks text, p_ref_no numeric, p_date date,
  p_curr_id int default 0, p_curr_price numeric default 0, p_cc_cus_id int, date_ date, cus_id bigint, t_cus_id bigint, out numeric,
  in_ int, curr_id int default 0, curr_price numeric default 0, curr_mod int default 0, bill_id int, tr_type int, cash_id bigint,
  remarks text, param1 text, param2 text, cc_cus_id int, pay_id int default 0, cheque_no text, cheque_date date, session_id text, user_id int);

-- items and their units (unit_item u_val = base units in one unit; the base unit has a row with u_val 1), sale prices per base unit
create table units (id serial primary key, name text not null unique check (name <> ''), code text);
create table item_type (id serial primary key, name text not null, comp_id int);
create table items (id serial primary key, name text not null, item_type_id int, is_active int not null default 1, unit_id int,
  u_val numeric not null default 1, o_qty numeric default 0, o_cost numeric default 0, o_date date, o_br_id int, e_date date,
  remarks text, barcode text, comp_id int, curr_id int default 0);
create table unit_item (id serial primary key, item_id int not null, unit_id int, u_val numeric not null default 1, barcode text);
create table item_price (id serial primary key, item_id int not null, unit_id int, sls_u_price numeric not null default 0,
  date_ date default current_date, curr_id int default 0);

-- stock documents that move stock and post: 1 sale, 2 purchase (is_back 1 = return), 3 transfer, 4 adjustment, 11 store issue, 21 store receipt
create table bills (id int primary key, tr_type int not null, date_ date, due_date date, time_ text, amount numeric default 0,
  discount_id int default 0, d_val numeric default 0, d_amount numeric default 0, tax_amount numeric default 0, cost2 numeric default 0,
  cost_id bigint default -24, cus_id bigint, param2 text, cash_id bigint, cc_cus_id int, paid_amount numeric default 0, tran_status int,
  bill_type int default 0, bill_no2 numeric, bill_no bigint default 0, is_back int not null default 0, br_id int, to_br_id int,
  adj_id int default 0, curr_id int default 0, curr_price numeric default 1, comp_id int, user_id int, r_user_id int, remarks text, xml_file text);
-- bill lines: prices per base unit (cost_price on the buying side, sls_u_price on the selling side), d_val/t_val/u_cost2 per line
create table bill_transactions (id serial primary key, bill_id int not null, item_id int, item_type_id int, qty numeric, qty_t numeric,
  qty_pr numeric, cost_price numeric default 0, sls_u_price numeric default 0, curr_id int default 0, remark text, unit_id int,
  u_val numeric default 1, base_unit int, tax_id int default -1, t_val numeric default 0, tax_type_id int default 1, discount_id int default 0,
  d_val numeric default 0, d_amount numeric default 0, u_cost2 numeric default 0, e_date date);
create index bill_transactions_bill on bill_transactions (bill_id);
-- documents that do not move stock: 7 count sheet, 8 sales quotation, 9 purchase request
create table bills2 (id int primary key, tr_type int not null, date_ date, due_date date, time_ text, amount numeric default 0,
  discount_id int default 0, d_val numeric default 0, d_amount numeric default 0, tax_amount numeric default 0, cost2 numeric default 0,
  cost_id bigint, cus_id bigint, param2 text, cash_id bigint, cc_cus_id int, paid_amount numeric default 0, tran_status int,
  bill_type int default 0, bill_no2 numeric, bill_no bigint default 0, is_back int not null default 0, br_id int, to_br_id int,
  adj_id int default 0, curr_id int default 0, curr_price numeric default 1, comp_id int, user_id int, r_user_id int, remarks text, xml_file text);
create table bill_transactions2 (id serial primary key, bill_id int not null, item_id int, item_type_id int, qty numeric, qty_t numeric,
  qty_pr numeric, cost_price numeric default 0, sls_u_price numeric default 0, curr_id int default 0, remark text, unit_id int,
  u_val numeric default 1, base_unit int, tax_id int default -1, t_val numeric default 0, tax_type_id int default 1, discount_id int default 0,
  d_val numeric default 0, d_amount numeric default 0, u_cost2 numeric default 0, e_date date);
-- production orders (42), read when a store receipt is filled from one
create table bills3 (id int primary key, tr_type int not null default 42, date_ date, bill_no2 numeric, comp_id int, br_id1 int,
  curr_id int default 0, cost_t numeric default 0, remarks text);
create table bill_transactions3 (id serial primary key, bill_id int not null, item_id int, item_type_id int, qty numeric, qty_pr numeric,
  cost_price numeric default 0, remark text, unit_id int, u_val numeric default 1, base_unit int);
-- bill, quotation, count and transfer lines while they are edited
create table items_temp (no_ serial primary key, item_id int, item_type_id int, qty numeric, qty_t numeric, qty_pr numeric,
  price numeric default 0, curr_id int default 0, remark text, unit_id int, u_val numeric default 1, base_unit int, tax_id int default -1,
  t_val numeric default 0, tax_type_id int default 1, discount_id int default 0, d_val numeric default 0, e_date date,
  u_cost2 numeric default 0, session_id text, user_id int);

-- stock ledger (rebuilt, rowid in time order): i_/o_ quantity and unit value in/out, n_q branch quantity, n_u average cost, n_t value, r_u cost of a sales return
create table items_cost_calc (rowid bigserial primary key, item_id int, br_id int, bill_id int, bill_no2 numeric, tr_type int,
  is_back int default 0, adj_id int default 0, date_ date, e_date date, i_q numeric default 0, o_q numeric default 0,
  i_u numeric default 0, o_u numeric default 0, n_q numeric default 0, n_u numeric default 0, n_t numeric default 0,
  r_u numeric default 0, name text, line_id int);
create index items_cost_calc_item on items_cost_calc (item_id, br_id);

-- views the code reads: documents and lines as stored, c_val = 1 (no further unit conversion)
create view bills_v as select * from bills;
create view bill_transactions_v as select a.*, 1::numeric c_val from bill_transactions a;
create view bill_transactions2_v as select a.*, 1::numeric c_val from bill_transactions2 a;
create view bill_transactions3_v as select a.*, 1::numeric c_val from bill_transactions3 a;
create view items_v as select * from items;
-- ledger rows with out_ = the amount in local currency
create view transactions_v as
select a.*, a.out * (case when coalesce(a.curr_price, 0) = 0 then 1 else a.curr_price end) out_ from transactions a;
-- one row per account and ledger row it takes part in (a_id null: an account without rows); f_ its main account, d_ the currency
create view cus_tr_curr_view as
select a.id a_id, b.id b_id, b.name b_name, b.acc_p_id f_id, f.name f_name, a.curr_id d_id, d.name d_name, a.curr_id, b.comp_id,
  a.date_, a.cus_id, a.t_cus_id, a.out, a.out * (case when coalesce(a.curr_price, 0) = 0 then 1 else a.curr_price end) out_, a."in",
  a.bill_id, a.p_id, a.tr_type, a.remarks, a.cc_cus_id
from customers b left join transactions a on (a.cus_id = b.id or a.t_cus_id = b.id) and a.comp_id = b.comp_id
  left join account_tree f on f.id = b.acc_p_id left join currency d on d.id = a.curr_id;
-- stock movements of the bills per line and branch: q signed base quantity, u net local unit value (less included tax and discount, plus other costs when buying)
create view items_moves_v as
select a.id bill_id, b.id line_id, a.tr_type, a.is_back, a.adj_id, a.date_, a.bill_no2, a.bill_no, a.comp_id, m.br_id, b.item_id, b.e_date,
  m.dir * coalesce(b.qty_pr, 0) * coalesce(b.u_val, 1) q,
  ((coalesce(b.cost_price, 0) + coalesce(b.sls_u_price, 0)) * coalesce(b.qty_pr, 0) * coalesce(b.u_val, 1)
    - (case when b.tax_type_id = -1 then coalesce(b.t_val, 0) else 0 end) - coalesce(b.d_val, 0)
    + (case when a.tr_type in (2, 21) then coalesce(b.u_cost2, 0) else 0 end))
    / nullif(coalesce(b.qty_pr, 0) * coalesce(b.u_val, 1), 0) * (case when coalesce(a.curr_price, 0) = 0 then 1 else a.curr_price end) u,
  m.sub, m.name
from bills a join bill_transactions b on b.bill_id = a.id
  cross join lateral (values
    (a.br_id, (case when a.tr_type = 4 then (case when a.adj_id in (2, 4) then 1 else -1 end) when a.tr_type in (2, 21) then 1 else -1 end)
      * (case when a.is_back = 1 and a.tr_type <> 4 then -1 else 1 end), 0,
      (case when a.tr_type = 3 then (select name from branches where id = a.to_br_id)
        else coalesce((select name from customers where id = a.cus_id and comp_id = a.comp_id), a.param2, '') end)),
    (a.to_br_id, 1, 1, (select name from branches where id = a.br_id))) m (br_id, dir, sub, name)
where a.tr_type in (1, 2, 3, 4, 11, 21) and (m.sub = 0 or a.tr_type = 3);

-- report date parameters: '%' (or empty) means open
create function rep_date(p text) returns date language plpgsql immutable as $$
begin
  if p is null or trim(p) in ('%', '') then return null; end if;
  return trim(p)::date;
end $$;
-- the local value of one unit of a currency on a date (1 for the local currency, null when no price is set)
create function curr_rate(p_curr int, p_date date) returns numeric language sql stable as $$
  select case when coalesce(p_curr, 0) = 0 then 1::numeric else
    (select price from currency_price where curr_id = p_curr and coalesce(p_date, current_date) between f_date and coalesce(t_date, coalesce(p_date, current_date))
     order by f_date desc limit 1) end $$;

-- may the user act on a row owned by another user: own or unowned rows, and the administrator (user 0 or role 0) on all
create function check_user(p_owner bigint, p_user bigint) returns boolean language sql stable as $$
  select p_owner is null or p_owner = p_user or p_user = 0 or exists (select 1 from users where id = p_user and role_id = 0) $$;
-- next account number under a main account (parent * 1000 + n)
create function get_acc_no(p_parent int, p_comp int) returns bigint language sql stable as $$
  select coalesce(max(acc_no), p_parent::bigint * 1000) + 1 from customers where acc_p_id = p_parent and comp_id = p_comp $$;
create function get_acc_no_cc(p_parent int, p_comp int) returns bigint language sql stable as $$
  select coalesce(max(acc_no), p_parent::bigint * 1000) + 1 from cc_customers where acc_p_id = p_parent and comp_id = p_comp $$;

-- line prices: per base unit, tax of a line amount (added on top or included), discount (0 percent of the base, 1 the amount itself)
create function get_item_base_price(p_item int, p_unit text, p_price numeric) returns numeric language sql stable as $$
  select p_price / coalesce((select nullif(a.u_val, 0) from unit_item a join units b on b.id = a.unit_id
    where a.item_id = p_item and b.name = p_unit limit 1), 1) $$;
create function get_tax_value(p_tax int, p_amount numeric) returns numeric language sql stable as $$
  select coalesce((select round(case when tax_type_id = -1 then p_amount * per / (100 + per) else p_amount * per / 100 end, 6)
    from tax where id = p_tax), 0) $$;
create function get_disc_value(p_type int, p_value numeric, p_base numeric) returns numeric language sql immutable as $$
  select case when p_type = 0 then (case when p_value <= 100 then round(p_base * p_value / 100, 6) else 0 end) else coalesce(p_value, 0) end $$;
-- remember a sale price (per base unit) as the item's price in that unit
create function update_item_price(p_item int, p_unit text, p_curr int, p_price numeric) returns void language sql as $$
  delete from item_price where item_id = p_item and unit_id is not distinct from (select id from units where name = p_unit);
  insert into item_price (item_id, unit_id, sls_u_price, date_, curr_id)
    values (p_item, (select id from units where name = p_unit), get_item_base_price(p_item, p_unit, p_price), current_date, coalesce(p_curr, 0)) $$;
-- default line price in the unit and currency: a return the original bill's, selling (1, 8) the sale price, buying (2, 9, 21) the last purchase, else the average cost
create function get_item_price(p_item int, p_curr int, p_tr_type int, p_is_back boolean, p_r_tr_id int, p_org_tr_type int, p_unit text)
returns numeric language plpgsql stable as $$
declare u numeric; p numeric; c int; d date := current_date;
begin
  u := coalesce((select nullif(a.u_val, 0) from unit_item a join units b on b.id = a.unit_id where a.item_id = p_item and b.name = p_unit limit 1), 1);
  if p_is_back and coalesce(p_r_tr_id, 0) > 0 then
    select b.cost_price + b.sls_u_price, a.curr_id, a.date_ into p, c, d from bills a join bill_transactions b on b.bill_id = a.id
      where a.id = p_r_tr_id and b.item_id = p_item order by b.id limit 1;
  elsif p_tr_type in (1, 8) then
    select sls_u_price, curr_id into p, c from item_price where item_id = p_item
      order by (unit_id = (select id from units where name = p_unit)) desc nulls last, unit_id is null desc, date_ desc, id desc limit 1;
  end if;
  if p is null and p_tr_type not in (1, 8) then
    if p_tr_type not in (2, 9, 21) then
      select n_u, 0 into p, c from items_cost_calc where item_id = p_item order by rowid desc limit 1;
    end if;
    if p is null then
      select b.cost_price, a.curr_id, a.date_ into p, c, d from bills a join bill_transactions b on b.bill_id = a.id
        where a.tr_type in (2, 21) and a.is_back = 0 and b.item_id = p_item order by a.date_ desc, a.id desc limit 1;
    end if;
    if p is null then select o_cost, curr_id, o_date into p, c, d from items where id = p_item; end if;
  end if;
  return coalesce(round(p * u * coalesce(curr_rate(c, d), 1) / coalesce(nullif(curr_rate(p_curr, current_date), 0), 1), 4), 0);
end $$;

-- available base quantity per branch and item (item_name = item id) without the bill being edited; for a return against bill p_tr_id (p_bill_edit) what may still come back
create function get_item_qty(p_tr_id int, p_item int, p_br int, p_tr_type int, p_is_back boolean, p_bill_edit boolean, p_user int, p_session text)
returns table (br_id int, item_name int, item_qty numeric) language sql stable as $$
  select m.br_id, m.item_id, sum(m.q) from (
    select br_id, item_id, q from items_moves_v where not p_bill_edit and bill_id <> coalesce(p_tr_id, 0)
    union all select coalesce(o_br_id, (select min(id) from branches where comp_id = items.comp_id)), id, o_qty from items
      where not p_bill_edit and coalesce(o_qty, 0) <> 0
    union all select br_id, item_id, (case when p_tr_type = 1 then -q else q end) from items_moves_v
      where p_bill_edit and (bill_id = p_tr_id or (bill_no = p_tr_id and is_back = 1 and tr_type = p_tr_type))) m
  where p_item = 0 or m.item_id = p_item group by m.br_id, m.item_id $$;
create function get_item_qty_e_date(p_tr_id int, p_item int, p_br int, p_tr_type int, p_is_back boolean, p_bill_edit boolean, p_user int, p_session text)
returns table (br_id int, item_name int, item_qty numeric, item_date date) language sql stable as $$
  select m.br_id, m.item_id, sum(m.q), m.e_date from (
    select br_id, item_id, q, e_date from items_moves_v where not p_bill_edit and bill_id <> coalesce(p_tr_id, 0)
    union all select coalesce(o_br_id, (select min(id) from branches where comp_id = items.comp_id)), id, o_qty, e_date from items
      where not p_bill_edit and coalesce(o_qty, 0) <> 0
    union all select br_id, item_id, (case when p_tr_type = 1 then -q else q end), e_date from items_moves_v
      where p_bill_edit and (bill_id = p_tr_id or (bill_no = p_tr_id and is_back = 1 and tr_type = p_tr_type))) m
  where p_item = 0 or m.item_id = p_item group by m.br_id, m.item_id, m.e_date $$;

-- stock ledger: _2 rebuilds items_cost_calc and runs the moving average per branch, _1 per item over all branches (sys_conf 11 = 0 runs both)
create function items_cost_run(p_by_branch boolean) returns void language plpgsql as $$
declare r record; qm jsonb := '{}'; am jsonb := '{}'; tm jsonb := '{}'; cm jsonb := '{}';
  kq text; ka text; q numeric; a numeric; t numeric; c numeric; iu numeric; ou numeric; ru numeric;
begin
  for r in select * from items_cost_calc order by rowid loop
    kq := r.item_id || ':' || r.br_id;
    ka := case when p_by_branch then kq else r.item_id::text end;
    q := coalesce((qm ->> kq)::numeric, 0); a := coalesce((am ->> ka)::numeric, 0); t := coalesce((tm ->> ka)::numeric, 0);
    iu := r.i_u; ou := r.o_u; ru := 0;
    if r.tr_type = 3 then
      if r.o_q <> 0 then
        ou := a; cm := cm || jsonb_build_object(r.line_id::text, a);
        if p_by_branch then t := t - r.o_q; end if;
        q := q - r.o_q;
      else
        iu := coalesce((cm ->> r.line_id::text)::numeric, a);
        if p_by_branch then
          a := case when t > 0 and t + r.i_q > 0 then round((t * a + r.i_q * iu) / (t + r.i_q), 6) else iu end;
          t := t + r.i_q;
        end if;
        q := q + r.i_q;
      end if;
    elsif r.i_q <> 0 then
      c := r.i_u;
      if r.tr_type = 1 then
        c := coalesce((select d.n_u from items_cost_calc d where d.item_id = r.item_id and d.tr_type = 1 and d.is_back = 0 and d.rowid < r.rowid
          and d.bill_id = (select bill_no from bills where id = r.bill_id) order by d.rowid desc limit 1), a);
        ru := c;
      end if;
      a := case when t > 0 and t + r.i_q > 0 then round((t * a + r.i_q * c) / (t + r.i_q), 6) else c end;
      t := t + r.i_q; q := q + r.i_q;
    else
      if r.tr_type = 2 and t - r.o_q > 0 then a := round((t * a - r.o_q * r.o_u) / (t - r.o_q), 6); end if;
      t := t - r.o_q; q := q - r.o_q;
    end if;
    update items_cost_calc set n_q = q, n_u = a, n_t = q * a, r_u = ru, i_u = iu, o_u = ou where rowid = r.rowid;
    qm := qm || jsonb_build_object(kq, q); am := am || jsonb_build_object(ka, a); tm := tm || jsonb_build_object(ka, t);
  end loop;
end $$;
create function recreate_items_cost_calc_2() returns void language plpgsql as $$
begin
  lock table items_cost_calc in exclusive mode;
  delete from items_cost_calc;
  insert into items_cost_calc (item_id, br_id, bill_id, bill_no2, tr_type, is_back, adj_id, date_, e_date, i_q, o_q, i_u, o_u, name, line_id)
  select item_id, br_id, bill_id, bill_no2, tr_type, is_back, adj_id, date_, e_date, greatest(q, 0), greatest(-q, 0),
    (case when q > 0 then coalesce(u, 0) else 0 end), (case when q < 0 then coalesce(u, 0) else 0 end), name, line_id
  from (select item_id, br_id, bill_id, bill_no2, tr_type, is_back, adj_id, date_, e_date, q, u, name, line_id, sub from items_moves_v
    union all select id, coalesce(o_br_id, (select min(id) from branches where comp_id = items.comp_id)), 0, 0, 0, 0, 0,
      coalesce(o_date, date '1900-01-01'), e_date, o_qty, o_cost * coalesce(curr_rate(curr_id, o_date), 1), '', 0, 0
    from items where coalesce(o_qty, 0) <> 0) m
  where q <> 0 and br_id is not null
  order by date_, tr_type <> 0, bill_id, line_id, sub;
  perform items_cost_run(true);
end $$;
create function recreate_items_cost_calc_1() returns void language plpgsql as $$
begin
  lock table items_cost_calc in exclusive mode;
  perform items_cost_run(false);
end $$;

-- stock value on a date ('%' = now): per branch, or at the item's average over all branches when sys_conf 11 = 0
create function get_items_cost_total(p_t text, p_comp int) returns numeric language sql stable as $$
  with last_ as (select c.* from items_cost_calc c join items i on i.id = c.item_id and i.comp_id = p_comp
    where c.rowid in (select max(rowid) from items_cost_calc where rep_date(p_t) is null or date_ <= rep_date(p_t) group by item_id, br_id))
  select coalesce(case when (select value_ from sys_conf where id = 11) = '0' then
      (select sum(q.n_q * (select n_u from last_ l where l.item_id = q.item_id order by l.rowid desc limit 1)) from last_ q)
    else (select sum(n_t) from last_) end, 0) $$;
-- stock per branch and item over a period: f3 before it, f2 in, f4 out, f5 at its end, f6 average cost, f8 value; f10 base unit
create function get_items_det(p_comp int, p_f text, p_t text)
returns table (_id text, f1 text, f2 numeric, f3 numeric, f4 numeric, f5 numeric, f6 numeric, f7 text, f8 numeric, f9 text, f10 text, br_id int, id int)
language sql stable as $$
  select b.name, i.name, sum(case when rep_date(p_f) is null or c.date_ >= rep_date(p_f) then c.i_q else 0 end),
    sum(case when c.date_ < rep_date(p_f) then c.i_q - c.o_q else 0 end),
    sum(case when rep_date(p_f) is null or c.date_ >= rep_date(p_f) then c.o_q else 0 end), sum(c.i_q - c.o_q),
    (select d.n_u from items_cost_calc d where d.item_id = i.id and (d.br_id = b.id or (select value_ from sys_conf where id = 11) = '0')
      and (rep_date(p_t) is null or d.date_ <= rep_date(p_t)) order by d.rowid desc limit 1),
    (select code from units where id = i.unit_id),
    sum(c.i_q - c.o_q) * (select d.n_u from items_cost_calc d where d.item_id = i.id and (d.br_id = b.id or (select value_ from sys_conf where id = 11) = '0')
      and (rep_date(p_t) is null or d.date_ <= rep_date(p_t)) order by d.rowid desc limit 1),
    (select name from item_type where id = i.item_type_id), (select name from units where id = i.unit_id), b.id, i.id
  from items_cost_calc c join items i on i.id = c.item_id join branches b on b.id = c.br_id
  where i.comp_id = p_comp and (rep_date(p_t) is null or c.date_ <= rep_date(p_t))
  group by b.id, b.name, i.id, i.name, i.unit_id, i.item_type_id order by b.id, i.name $$;
-- the same per expiry date (f11, '' when none)
create function get_items_det_e_date(p_comp int, p_f text, p_t text)
returns table (_id text, f1 text, f2 numeric, f3 numeric, f4 numeric, f5 numeric, f6 numeric, f7 text, f8 numeric, f9 text, f10 text, f11 text, br_id int, id int)
language sql stable as $$
  select b.name, i.name, sum(case when rep_date(p_f) is null or c.date_ >= rep_date(p_f) then c.i_q else 0 end),
    sum(case when c.date_ < rep_date(p_f) then c.i_q - c.o_q else 0 end),
    sum(case when rep_date(p_f) is null or c.date_ >= rep_date(p_f) then c.o_q else 0 end), sum(c.i_q - c.o_q),
    (select d.n_u from items_cost_calc d where d.item_id = i.id and (d.br_id = b.id or (select value_ from sys_conf where id = 11) = '0')
      and (rep_date(p_t) is null or d.date_ <= rep_date(p_t)) order by d.rowid desc limit 1),
    (select code from units where id = i.unit_id),
    sum(c.i_q - c.o_q) * (select d.n_u from items_cost_calc d where d.item_id = i.id and (d.br_id = b.id or (select value_ from sys_conf where id = 11) = '0')
      and (rep_date(p_t) is null or d.date_ <= rep_date(p_t)) order by d.rowid desc limit 1),
    (select name from item_type where id = i.item_type_id), (select name from units where id = i.unit_id), coalesce(c.e_date::text, ''), b.id, i.id
  from items_cost_calc c join items i on i.id = c.item_id join branches b on b.id = c.br_id
  where i.comp_id = p_comp and (rep_date(p_t) is null or c.date_ <= rep_date(p_t))
  group by b.id, b.name, i.id, i.name, i.unit_id, i.item_type_id, coalesce(c.e_date::text, '') order by b.id, i.name, 11 $$;

-- the label of a ledger row in statements (as report 10 builds it) and its document number
create function tr_doc_type(a transactions) returns text language sql stable as $$
  select case when a.bill_id > 0 then (select (case when aa.is_back = 1 then 'مرتجع ' else '' end) || cc.name || ' ' || bb.name
      from bills aa, bill_type bb, tran_type cc where aa.id = a.bill_id and aa.bill_type = bb.id and aa.tr_type = cc.id)
      || (case when length(a.remarks) > 0 then '#' || a.remarks else (select '#' || bill_no2 from bills where id = a.bill_id) end)
    when a.bill_id in (-1, -2) then (select name from tran_type where id = a.bill_id)
      || (case when length(a.remarks) > 0 then '#' || a.remarks else '#' || coalesce(a.p_ref_no, a.id) end)
    when a.bill_id = -3 then (select dd.name || ' ' || cc.name from tran_type cc, tran_type dd where cc.id = a.tr_type and dd.id = a.bill_id)
      || (case when length(a.remarks) > 0 then '#' || a.remarks else '#' || a.p_ref_no end)
    else '' end $$;
create function tr_doc_no(a transactions) returns text language sql immutable as $$
  select case when a.bill_id > 0 then a.p_ref_no::text when a.p_id = 0 then '0' || a.id::text
    when a.p_ref_no is null then coalesce(a.p_id, a.id)::text else a.p_ref_no::text end $$;
-- account statement per currency: the balance before the period (bill_id 0), then its rows; cr debit, db credit, bal running balance
-- (debit positive); bill_tr_type the bill's type, else the row's (the voucher type that opens the voucher)
create function get_account_det(p_cus bigint, p_comp int, p_f text, p_t text)
returns table (id bigint, date_ date, p_id text, doc_type text, org_remarks text, cr numeric, db numeric, bal numeric, curr_name text,
  curr_id int, bill_id int, tr_type int, bill_tr_type int, org_p_id numeric, cc_name text)
language sql stable as $$
  with legs as (select a, case when a.t_cus_id = p_cus then -a.out else a."in" * a.out end v from transactions a
      where (a.cus_id = p_cus or a.t_cus_id = p_cus) and a.comp_id = p_comp and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))),
    r as (select 0 ord, null::bigint id, rep_date(p_f) date_, ''::text p_id, 'رصيد سابق'::text doc_type, 'رصيد سابق'::text org_remarks,
        sum(v) v, (l.a).curr_id, 0 bill_id, 0 tr_type, null::numeric org_p_id, null::int cc_id
      from legs l where (l.a).date_ < rep_date(p_f) group by (l.a).curr_id
      union all select 1, (l.a).id, (l.a).date_, tr_doc_no(l.a), tr_doc_type(l.a), (l.a).remarks, l.v, (l.a).curr_id, (l.a).bill_id,
        coalesce((l.a).tr_type, 0), (l.a).p_id, (l.a).cc_cus_id
      from legs l where rep_date(p_f) is null or (l.a).date_ >= rep_date(p_f))
  select r.id, r.date_, r.p_id, r.doc_type, r.org_remarks, greatest(r.v, 0), greatest(-r.v, 0),
    sum(r.v) over (partition by r.curr_id order by r.ord, r.date_, r.id), c.name, r.curr_id, r.bill_id, r.tr_type,
    coalesce((select tr_type from bills where bills.id = r.bill_id), r.tr_type), r.org_p_id, (select name from cc_customers where cc_customers.id = r.cc_id and comp_id = p_comp)
  from r left join currency c on c.id = r.curr_id order by r.curr_id, r.ord, r.date_, r.id $$;
-- cost-centre statement: the ledger rows carrying the cost centre (cr when "in" = 1); p_id of an opening row is its cc_transactions id
create function get_cc_account_det(p_cc bigint, p_comp int, p_f text, p_t text)
returns table (id bigint, date_ date, p_id text, doc_type text, org_remarks text, cr numeric, db numeric, bal numeric, curr_name text,
  curr_id int, bill_id int, tr_type int, bill_tr_type int, org_p_id numeric, cc_name text)
language sql stable as $$
  with legs as (select a, a."in" * a.out v, t.id cc_tr_id from transactions a join cc_transactions t on t.tr_id = a.id
      where t.cc_cus_id = p_cc and a.comp_id = p_comp and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))),
    r as (select 0 ord, null::bigint id, rep_date(p_f) date_, ''::text p_id, 'رصيد سابق'::text doc_type, 'رصيد سابق'::text org_remarks,
        sum(v) v, (l.a).curr_id, 0 bill_id, 0 tr_type, null::numeric org_p_id
      from legs l where (l.a).date_ < rep_date(p_f) group by (l.a).curr_id
      union all select 1, (l.a).id, (l.a).date_, (case when (l.a).bill_id = -1 then l.cc_tr_id::text else tr_doc_no(l.a) end),
        tr_doc_type(l.a), (l.a).remarks, l.v, (l.a).curr_id, (l.a).bill_id, coalesce((l.a).tr_type, 0), (l.a).p_id
      from legs l where rep_date(p_f) is null or (l.a).date_ >= rep_date(p_f))
  select r.id, r.date_, r.p_id, r.doc_type, r.org_remarks, greatest(r.v, 0), greatest(-r.v, 0),
    sum(r.v) over (partition by r.curr_id order by r.ord, r.date_, r.id), c.name, r.curr_id, r.bill_id, r.tr_type,
    coalesce((select tr_type from bills where bills.id = r.bill_id), r.tr_type), r.org_p_id, (select name from cc_customers where cc_customers.id = p_cc and comp_id = p_comp)
  from r left join currency c on c.id = r.curr_id order by r.curr_id, r.ord, r.date_, r.id $$;
-- account summary per account and currency: cr1/db1 balance before the period, cr/db its debits and credits, balance = cr - db
create function get_total_accounts_report2(p_comp int, p_f text, p_t text)
returns table (id_no int, id bigint, name text, curr text, balance numeric, cr1 numeric, db1 numeric, cr numeric, db numeric)
language sql stable as $$
  select b.id_no, b.id, b.name, d.name, sum(case when rep_date(p_f) is null or a.date_ >= rep_date(p_f) then l.v else 0 end),
    greatest(sum(case when a.date_ < rep_date(p_f) then l.v else 0 end), 0), greatest(-sum(case when a.date_ < rep_date(p_f) then l.v else 0 end), 0),
    sum(case when (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and l.v > 0 then l.v else 0 end),
    sum(case when (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and l.v < 0 then -l.v else 0 end)
  from customers b join transactions a on (a.cus_id = b.id or a.t_cus_id = b.id) and a.comp_id = b.comp_id
    cross join lateral (select case when a.t_cus_id = b.id then -a.out else a."in" * a.out end v) l
    left join currency d on d.id = a.curr_id
  where b.comp_id = p_comp and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))
  group by b.id_no, b.id, b.name, d.id, d.name order by b.id_no, d.id $$;
-- the same per cost centre (cost_list), over the ledger rows carrying it (debit when "in" = 1)
create function get_cc_total_accounts_report2(p_comp int, p_f text, p_t text)
returns table (id_no int, id bigint, name text, curr text, balance numeric, cr1 numeric, db1 numeric, cr numeric, db numeric)
language sql stable as $$
  select b.id_no, b.id, b.name, d.name, sum(case when rep_date(p_f) is null or a.date_ >= rep_date(p_f) then l.v else 0 end),
    greatest(sum(case when a.date_ < rep_date(p_f) then l.v else 0 end), 0), greatest(-sum(case when a.date_ < rep_date(p_f) then l.v else 0 end), 0),
    sum(case when (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and l.v > 0 then l.v else 0 end),
    sum(case when (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and l.v < 0 then -l.v else 0 end)
  from cc_customers b join cc_transactions t on t.cc_cus_id = b.id and t.comp_id = b.comp_id join transactions a on a.id = t.tr_id
    cross join lateral (select a."in" * a.out v) l
    left join currency d on d.id = a.curr_id
  where b.comp_id = p_comp and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))
  group by b.id_no, b.id, b.name, d.id, d.name order by b.id_no, d.id $$;
-- trial balance of a period: each main account (f5 1) and its accounts (f5 2) with their net movement as debit cr_ or credit db_,
-- in local currency (_l) and in the foreign currencies' own amounts (_f)
create function get_trail_balance(p_comp int, p_f text, p_t text)
returns table (id bigint, f1 text, f5 int, cr_l numeric, db_l numeric, cr_f numeric, db_f numeric, acc_no text)
language sql stable as $$
  with l as (select b.id, b.name, b.acc_no, coalesce(b.acc_p_id, 0) p,
      sum(case when a.t_cus_id = b.id then -a.out_ else a."in" * a.out_ end) v,
      sum(case when coalesce(a.curr_id, 0) = 0 then 0 when a.t_cus_id = b.id then -a.out else a."in" * a.out end) vf
    from customers b join transactions_v a on (a.cus_id = b.id or a.t_cus_id = b.id) and a.comp_id = b.comp_id
    where b.comp_id = p_comp and (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))
    group by b.id, b.name, b.acc_no, b.acc_p_id),
  r as (select l.p::bigint id, coalesce(t.name, '-') f1, 1 f5, sum(l.v) v, sum(l.vf) vf, l.p, ''::text acc_no
      from l left join account_tree t on t.id = l.p group by l.p, t.name
    union all select l.id, l.name, 2, l.v, l.vf, l.p, l.acc_no::text from l)
  select id, f1, f5, greatest(v, 0), greatest(-v, 0), greatest(vf, 0), greatest(-vf, 0), acc_no from r order by p::text, f5, acc_no $$;
-- income statement of a period: main accounts (f5 1) and accounts (f5 2) outside groups 1 and 2 with their net credit as db_l (else cr_l),
-- and the goods: stock account -14 with the change of the stock value (f5 3: opening and closing stock); net profit = sum over f5 1 of db_l - cr_l
create function get_total_accounts(p_comp int, p_f text, p_t text)
returns table (id bigint, f1 text, f5 int, cr_l numeric, db_l numeric)
language sql stable as $$
  with l as (select b.id, b.name, b.acc_no, coalesce(b.acc_p_id, 0) p, sum(case when a.t_cus_id = b.id then a.out_ else -a."in" * a.out_ end) v
    from customers b join transactions_v a on (a.cus_id = b.id or a.t_cus_id = b.id) and a.comp_id = b.comp_id
    where b.comp_id = p_comp and (b.id = -14 or not (coalesce(b.acc_p_id::text, '') like '1%' or coalesce(b.acc_p_id::text, '') like '2%'))
      and (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))
    group by b.id, b.name, b.acc_no, b.acc_p_id),
  s as (select get_items_cost_total(p_t, p_comp) closing, (case when rep_date(p_f) is null then 0 else get_items_cost_total((rep_date(p_f) - 1)::text, p_comp) end) opening),
  r as (select l.p::bigint id, coalesce(t.name, '-') f1, 1 f5, sum(l.v) v, l.p::text k, ''::text acc_no
      from l left join account_tree t on t.id = l.p where l.id <> -14 group by l.p, t.name
    union all select l.id, l.name, 2, l.v, l.p::text, l.acc_no::text from l where l.id <> -14
    union all select 123, 'حركة المخزون', 1, coalesce((select v from l where id = -14), 0) + s.closing - s.opening, '9', '' from s
    union all select id, name, 2, v, '9', '1' from l where id = -14
    union all select 0, 'بضاعة أول المدة', 3, -s.opening, '9', '0' from s
    union all select 0, 'بضاعة آخر المدة', 3, s.closing, '9', '2' from s)
  select id, f1, f5, round(greatest(-v, 0), 3), round(greatest(v, 0), 3) from r order by k, f5 <> 1, acc_no $$;
-- profit of a period (local currency): credit balance of the accounts outside 1 and 2 and of stock account -14, plus the change of the stock value
create function get_accounts_total_report(p_comp int, p_f text, p_t text) returns numeric language sql stable as $$
  select coalesce((select sum(case when a.t_cus_id = b.id then a.out_ else -a."in" * a.out_ end)
      from customers b join transactions_v a on (a.cus_id = b.id or a.t_cus_id = b.id) and a.comp_id = b.comp_id
      where b.comp_id = p_comp and (b.id = -14 or not (coalesce(b.acc_p_id::text, '') like '1%' or coalesce(b.acc_p_id::text, '') like '2%'))
        and (rep_date(p_f) is null or a.date_ >= rep_date(p_f)) and (rep_date(p_t) is null or a.date_ <= rep_date(p_t))), 0)
    + get_items_cost_total(p_t, p_comp) - (case when rep_date(p_f) is null then 0 else get_items_cost_total((rep_date(p_f) - 1)::text, p_comp) end) $$;

-- after price changes: each price period runs until the next starts (the last stays open); rates again for ledger rows without one, lines being edited and bills
create function update_curr_trs() returns void language plpgsql as $$
begin
  update currency_price p set t_date = n.next_f - 1 from (select id, lead(f_date) over (partition by curr_id order by f_date) next_f from currency_price) n
    where p.id = n.id and p.t_date is distinct from n.next_f - 1;
  update transactions set curr_price = coalesce(curr_rate(curr_id, date_), 0) where curr_id <> 0 and coalesce(curr_price, 0) = 0;
  update transactions set p_curr_price = coalesce(curr_rate(p_curr_id, coalesce(p_date, date_)), 0) where p_curr_id <> 0 and coalesce(p_curr_price, 0) = 0;
  update tr_p_temps set curr_price = coalesce(curr_rate(curr_id, date_), 0) where coalesce(curr_mod, 0) = 0 and curr_id <> 0;
  update tr_p_temps set p_curr_price = coalesce(curr_rate(p_curr_id, coalesce(p_date, date_)), 0) where coalesce(curr_mod, 0) = 0 and p_curr_id <> 0;
  update bills set curr_price = coalesce(curr_rate(curr_id, date_), 1) where curr_id <> 0;
end $$;

-- Excel import of items (f1 name, f2 unit (one of units), f3 opening qty, f4 opening cost, f5 type, f6 barcode, f7 sale price, f8 remarks): '0' = imported, else rows in error
create function validate_excel(p_comp int, p_user int) returns text language plpgsql as $$
declare r record; n int; it int; un int; new_id int;
begin
  update excel_log set error = null where user_id = p_user;
  update excel_log set error = 'اسم الصنف مطلوب' where user_id = p_user and coalesce(trim(f1), '') = '';
  update excel_log set error = 'الوحدة مطلوبة' where user_id = p_user and error is null and coalesce(trim(f2), '') = '';
  update excel_log e set error = 'الوحدة غير معرفة' where user_id = p_user and error is null
    and not exists (select 1 from units u where u.name = trim(e.f2));
  update excel_log set error = 'الكمية والتكلفة والسعر أرقام' where user_id = p_user and error is null
    and not (coalesce(nullif(trim(f3), ''), '0') ~ '^-?[0-9]+(\.[0-9]+)?$' and coalesce(nullif(trim(f4), ''), '0') ~ '^-?[0-9]+(\.[0-9]+)?$'
      and coalesce(nullif(trim(f7), ''), '0') ~ '^-?[0-9]+(\.[0-9]+)?$');
  update excel_log e set error = 'الصنف موجود' where user_id = p_user and error is null
    and exists (select 1 from items i where i.name = trim(e.f1) and i.comp_id = p_comp);
  update excel_log e set error = 'الصنف مكرر في الملف' where user_id = p_user and error is null
    and exists (select 1 from excel_log d where d.user_id = p_user and trim(d.f1) = trim(e.f1) and d.id < e.id);
  select count(*) into n from excel_log where user_id = p_user and error is not null;
  if n > 0 then return n::text; end if;
  for r in select * from excel_log where user_id = p_user order by id loop
    select id into un from units where name = trim(r.f2);
    it := null;
    if coalesce(trim(r.f5), '') <> '' then
      insert into item_type (name, comp_id) select trim(r.f5), p_comp where not exists (select 1 from item_type where name = trim(r.f5) and comp_id = p_comp);
      select id into it from item_type where name = trim(r.f5) and comp_id = p_comp order by id limit 1;
    end if;
    insert into items (name, item_type_id, is_active, unit_id, o_qty, o_cost, o_date, o_br_id, remarks, barcode, comp_id)
      values (trim(r.f1), coalesce(it, (select min(id) from item_type where comp_id = p_comp)), 1, un,
        coalesce(nullif(trim(r.f3), ''), '0')::numeric, coalesce(nullif(trim(r.f4), ''), '0')::numeric, current_date,
        (select min(id) from branches where comp_id = p_comp and id >= 0), r.f8, nullif(trim(r.f6), ''), p_comp)
      returning id into new_id;
    if coalesce(nullif(trim(r.f7), ''), '0')::numeric <> 0 then
      insert into item_price (item_id, unit_id, sls_u_price, date_, curr_id) values (new_id, un, abs(trim(r.f7)::numeric), current_date, 0);
    end if;
  end loop;
  return '0';
end $$;
-- Excel import of accounts (f1 name, f2 main account, f3 phone, f4 opening debit, f5 opening credit, f6 VAT no.), opening balances against -13
create function validate_excel_account(p_comp int, p_user int) returns text language plpgsql as $$
declare r record; n int; par int; new_id bigint;
begin
  update excel_log set error = null where user_id = p_user;
  update excel_log set error = 'اسم الحساب مطلوب' where user_id = p_user and coalesce(trim(f1), '') = '';
  update excel_log e set error = 'الحساب الرئيسي غير موجود' where user_id = p_user and error is null
    and not exists (select 1 from account_tree t where t.id::text = trim(e.f2) or t.name = trim(e.f2));
  update excel_log set error = 'الرصيد رقم' where user_id = p_user and error is null
    and not (coalesce(nullif(trim(f4), ''), '0') ~ '^-?[0-9]+(\.[0-9]+)?$' and coalesce(nullif(trim(f5), ''), '0') ~ '^-?[0-9]+(\.[0-9]+)?$');
  update excel_log e set error = 'الحساب موجود' where user_id = p_user and error is null
    and exists (select 1 from customers c where c.name = trim(e.f1) and c.comp_id = p_comp);
  update excel_log e set error = 'الحساب مكرر في الملف' where user_id = p_user and error is null
    and exists (select 1 from excel_log d where d.user_id = p_user and trim(d.f1) = trim(e.f1) and d.id < e.id);
  select count(*) into n from excel_log where user_id = p_user and error is not null;
  if n > 0 then return n::text; end if;
  for r in select * from excel_log where user_id = p_user order by id loop
    select id into par from account_tree where id::text = trim(r.f2) or name = trim(r.f2) order by (id::text = trim(r.f2)) desc limit 1;
    insert into customers (name, acc_p_id, comp_id, acc_no, gsm, vat_no) values (trim(r.f1), par, p_comp, get_acc_no(par, p_comp), r.f3, r.f6)
      returning id into new_id;
    insert into transactions (cus_id, date_, "in", out, remarks, bill_id, fund_id, curr_id, r_user_id, user_id, comp_id)
      select new_id, current_date, v.d, abs(v.amount), 'رصيد افتتاحي', -1, -13, 0, p_user, p_user, p_comp
      from (values (1, coalesce(nullif(trim(r.f4), ''), '0')::numeric), (-1, coalesce(nullif(trim(r.f5), ''), '0')::numeric)) v (d, amount)
      where v.amount <> 0;
  end loop;
  return '0';
end $$;

-- triggers: what the code leaves to the database
-- an item's base unit has a unit_item row with u_val 1 (the lines read u_val from unit_item by unit name)
create function items_unit_trg() returns trigger language plpgsql as $$
begin
  if tg_op = 'UPDATE' and old.unit_id is distinct from new.unit_id then
    delete from unit_item where item_id = new.id and unit_id = old.unit_id and u_val = 1;
  end if;
  if coalesce(new.unit_id, 0) > 0 and not exists (select 1 from unit_item where item_id = new.id and unit_id = new.unit_id) then
    insert into unit_item (item_id, unit_id, u_val, barcode) values (new.id, new.unit_id, 1, new.barcode);
  end if;
  return null;
end $$;
create trigger items_unit after insert or update on items for each row execute function items_unit_trg();

-- a currency price without an end runs until the next one starts; a new price closes the open one before it
create function currency_price_trg() returns trigger language plpgsql as $$
begin
  if tg_when = 'BEFORE' then
    if new.t_date is null then
      new.t_date := (select min(f_date) - 1 from currency_price where curr_id = new.curr_id and f_date > new.f_date and id <> new.id);
    end if;
    return new;
  end if;
  update currency_price set t_date = new.f_date - 1
    where curr_id = new.curr_id and id <> new.id and f_date < new.f_date and (t_date is null or t_date >= new.f_date);
  return null;
end $$;
create trigger currency_price_dates before insert or update on currency_price for each row execute function currency_price_trg();
create trigger currency_price_close after insert or update of f_date on currency_price for each row execute function currency_price_trg();

-- lines in a foreign currency take the rate of their date when none is set (the editors set 0 to ask for it again)
create function tr_rate_trg() returns trigger language plpgsql as $$
begin
  if coalesce(new.curr_id, 0) <> 0 and coalesce(new.curr_price, 0) = 0 then
    new.curr_price := coalesce(curr_rate(new.curr_id, coalesce(new.date_, new.p_date)), 0);
  end if;
  if coalesce(new.p_curr_id, 0) <> 0 and coalesce(new.p_curr_price, 0) = 0 then
    new.p_curr_price := coalesce(curr_rate(new.p_curr_id, coalesce(new.p_date, new.date_)), 0);
  end if;
  return new;
end $$;
create trigger tr_p_temps_rate before insert or update on tr_p_temps for each row execute function tr_rate_trg();
-- an opening leg against fund_id becomes cus_id debit / t_cus_id credit, as the opening editor's update writes it; rates as above (tr_rate_trg)
create function transactions_trg() returns trigger language plpgsql as $$
begin
  if tg_op = 'INSERT' and new.bill_id = -1 and new.t_cus_id is null and new.fund_id is not null and new.cus_id is distinct from new.fund_id then
    if new."in" = -1 then
      new.t_cus_id := new.cus_id; new.cus_id := new.fund_id;
    else
      new.t_cus_id := new.fund_id;
    end if;
    new."in" := 1;
  end if;
  return new;
end $$;
create trigger transactions_before before insert or update on transactions for each row execute function transactions_trg();
create trigger transactions_rate before insert or update on transactions for each row execute function tr_rate_trg();
-- every ledger row with a cost centre (its own, or the document's on a voucher's cash leg) has a cc_transactions row
create function transactions_cc_trg() returns trigger language plpgsql as $$
begin
  if tg_op <> 'INSERT' then delete from cc_transactions where tr_id = old.id; end if;
  if tg_op <> 'DELETE' and coalesce(new.cc_cus_id, new.p_cc_cus_id) is not null then
    insert into cc_transactions (tr_id, comp_id, cc_cus_id, cc_t_cus_id)
      values (new.id, new.comp_id, coalesce(new.cc_cus_id, new.p_cc_cus_id), coalesce(new.p_cc_cus_id, new.cc_cus_id));
  end if;
  return null;
end $$;
create trigger transactions_cc after insert or update or delete on transactions for each row execute function transactions_cc_trg();

-- a bill line keeps its discount per base unit (d_amount) and the type of its tax
create function bill_line_trg() returns trigger language plpgsql as $$
begin
  new.d_amount := coalesce(coalesce(new.d_val, 0) / nullif(coalesce(new.qty_pr, 0) * coalesce(new.u_val, 1), 0), 0);
  if new.tax_type_id is null then new.tax_type_id := coalesce((select tax_type_id from tax where id = new.tax_id), 1); end if;
  return new;
end $$;
create trigger bill_transactions_line before insert or update on bill_transactions for each row execute function bill_line_trg();
create trigger bill_transactions2_line before insert or update on bill_transactions2 for each row execute function bill_line_trg();
-- a bill keeps the rate of its currency on its date
create function bills_rate_trg() returns trigger language plpgsql as $$
begin
  new.curr_price := case when coalesce(new.curr_id, 0) = 0 then 1 else coalesce(curr_rate(new.curr_id, new.date_), 1) end;
  return new;
end $$;
create trigger bills_rate before insert or update on bills for each row execute function bills_rate_trg();
-- ledger legs of a bill (1, 2, 11, 21), reposted on change: selling debits the party (cash fund or customer) and discount -7, credits goods (-4, -14), tax -6, cost_id;
-- buying (goods -5, -14; discount -8) the other way round, a return reverses; a credit bill's paid part moves cash <- customer
create function bills_post_trg() returns trigger language plpgsql as $$
declare b bills; s int; party bigint; cash bigint; g numeric;
begin
  if tg_op <> 'INSERT' then delete from transactions where bill_id = old.id; end if;
  if tg_op = 'DELETE' then return null; end if;
  b := new;
  if b.tr_type not in (1, 2, 11, 21) then return null; end if;
  s := (case when b.tr_type in (1, 11) then 1 else -1 end) * (case when b.is_back = 1 then -1 else 1 end);
  cash := coalesce(b.cash_id, (select id from customers where comp_id = b.comp_id
    and id = (select nullif(value_, '')::bigint from sys_conf where id = 1)), -3);
  party := case when b.bill_type = 1 then cash else coalesce(b.cus_id, cash) end;
  g := coalesce(b.amount, 0) - coalesce(b.tax_amount, 0) + coalesce(b.d_amount, 0) - coalesce(b.cost2, 0);
  insert into transactions (p_amount, p_remarks, p_ref_no, p_date, p_curr_id, p_curr_price, date_, cus_id, cash_id, out, "in",
    curr_id, curr_price, curr_mod, bill_id, tr_type, remarks, user_id, r_user_id, comp_id, cc_cus_id)
  select b.amount, b.remarks, b.bill_no2, b.date_, b.curr_id, b.curr_price, b.date_, l.acc, b.cash_id, abs(l.v), sign(l.v),
    b.curr_id, b.curr_price, 1, b.id, b.tr_type, b.remarks, b.user_id, b.r_user_id, b.comp_id, l.cc
  from (values (party, s * coalesce(b.amount, 0), null::int),
      ((case b.tr_type when 1 then -4 when 2 then -5 else -14 end)::bigint, -s * g, b.cc_cus_id),
      (-6::bigint, -s * coalesce(b.tax_amount, 0), null),
      ((case when b.tr_type in (1, 11) then -7 else -8 end)::bigint, s * coalesce(b.d_amount, 0), null),
      (coalesce(b.cost_id, -24), -s * coalesce(b.cost2, 0), null),
      (cash, (case when b.bill_type = 2 and b.cus_id is not null then s * coalesce(b.paid_amount, 0) else 0 end), null),
      (b.cus_id, (case when b.bill_type = 2 then -s * coalesce(b.paid_amount, 0) else 0 end), null)) l (acc, v, cc)
  where l.v <> 0 and l.acc is not null;
  return null;
end $$;
create trigger bills_post after insert or update or delete on bills for each row execute function bills_post_trg();
