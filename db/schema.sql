-- Mohaseb database: the tables, views and functions the code reaches (PostgreSQL 15).
-- Ids the code assigns itself (max(id)+1) have no sequence; money is numeric, flags int 0/1, dates date.
create extension if not exists pgcrypto;

-- organisation and security
create table companies (id serial primary key, name text not null, gsm text, address text, tax_no text, logo bytea, param1 text, param2 text);
create table branches (id serial primary key, name text not null, comp_id int not null references companies);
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

-- cost centres: tree per company, leaves, and one row per ledger line that carries a cost centre
create table cc_account_tree (id int not null, name text not null, parent_id int not null default 0, p int default 1, admin int not null default 0,
  comp_id int not null, primary key (id, comp_id));
create table cc_customers (id bigserial, id_no serial primary key, acc_no bigint, name text not null, acc_p_id int, comp_id int not null,
  gsm text, email text, address text, acc_type_tax int, unique (id, comp_id));
create table cc_transactions (id serial primary key, tr_id bigint not null, comp_id int, cc_cus_id int, cc_t_cus_id int);

-- the general ledger: one row is one leg ("in" 1 debit, -1 credit, of out) or, with t_cus_id, a debit of cus_id and a credit of t_cus_id;
-- bill_id: -1 opening, -2 journal, -3 voucher, >0 the legs a stored bill posts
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

-- stock ledger rebuilt by recreate_items_cost_calc_*: one row per movement and branch in time order (rowid);
-- i_/o_ quantity and unit value in/out (base units, local currency), n_q running quantity in the branch, n_u average cost, n_t value,
-- r_u cost of goods coming back on a sales return, name the customer (or other branch)
create table items_cost_calc (rowid bigserial primary key, item_id int, br_id int, bill_id int, bill_no2 numeric, tr_type int,
  is_back int default 0, adj_id int default 0, date_ date, e_date date, i_q numeric default 0, o_q numeric default 0,
  i_u numeric default 0, o_u numeric default 0, n_q numeric default 0, n_u numeric default 0, n_t numeric default 0,
  r_u numeric default 0, name text, line_id int);
create index items_cost_calc_item on items_cost_calc (item_id, br_id);
