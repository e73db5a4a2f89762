-- Mohaseb database: the tables, views and functions the code reaches (PostgreSQL 15).
create extension if not exists pgcrypto;

-- organisation and security
create table companies (id serial primary key, name text not null, gsm text, address text, tax_no text, logo bytea, param1 text, param2 text);
create table branches (id serial primary key, name text not null, comp_id int not null references companies);
create table roles (id serial primary key, name text not null, comp_id int);
-- users.id is the user id of the session; pwd holds a crypt() hash
create table users (id bigserial primary key, name text not null unique, pwd text not null, role_id int references roles,
  br_id int references branches, comp_id int references companies, is_active int not null default 1, all_br int not null default 0);
create table page_group (id int primary key, name text not null);
create table pages (id int primary key, name text not null, p_g_id int not null references page_group);
create table privileges (id int primary key, name text not null);
create table page_privilege (id serial primary key, page_id int not null references pages, priv_id int not null references privileges, unique (page_id, priv_id));
create table role_privilege (role_id int not null references roles, page_priv_id int not null references page_privilege, primary key (role_id, page_priv_id));

-- system
create table sys_conf (id int primary key, name text, value_ text);
create table logs (id serial primary key, name text, date_ timestamp not null default now());
create table app_notif (id int primary key, app_id int, ver text, url text, remarks text, action_type int, action_det text, date_ date);

-- stock reference
create table units (id serial primary key, name text not null unique check (name <> ''), code text);
