-- Mohaseb reference rows: one company with two branches, the pages and their privileges, the administrator (user 0, role 0),
-- the reference types, the local and one foreign currency, the chart of accounts with the system accounts the code and the ledger use.
insert into companies (id, name, address, tax_no) values (1, 'شركة محاسب', 'الرياض', '300000000000003');
insert into branches (id, name, comp_id) values (1, 'الفرع الرئيسي', 1), (2, 'الفرع الثاني', 1);
insert into roles (id, name, comp_id) values (0, 'مدير النظام', 1);
insert into users (id, name, pwd, role_id, br_id, comp_id, all_br) values (0, 'admin', crypt('admin', gen_salt('bf')), 0, 1, 1, 1);
select setval('companies_id_seq', 1), setval('branches_id_seq', 2);

insert into privileges (id, name) values (1, 'عرض'), (2, 'إضافة'), (3, 'تعديل'), (4, 'حذف');
-- the page groups follow the order of the top menu items
insert into page_group (id, name) values (1, 'الحسابات'), (2, 'المخزون'), (3, 'المبيعات والمشتريات'), (4, 'التقارير'), (5, 'الإعدادات');
insert into pages (id, name, p_g_id) values
 (1, 'الحسابات', 1), (2, 'السندات', 1), (3, 'القيود اليومية', 1), (4, 'الأرصدة الإفتتاحية', 1), (6, 'التحويل المخزني', 2),
 (7, 'التسويات', 2), (8, 'الجرد', 2), (9, 'الأصناف', 2), (10, 'أسعار البيع', 2), (11, 'وحدات القياس', 2), (12, 'وحدات الصنف', 2),
 (13, 'عروض الأسعار وطلبات الشراء', 3), (14, 'العملات', 1), (15, 'المبيعات', 3), (16, 'المشتريات', 3), (17, 'حركة الصندوق', 4),
 (18, 'حركة الصنف', 4), (19, 'ميزان المراجعة', 4), (20, 'قائمة الدخل', 4), (21, 'الميزانية العمومية', 4), (22, 'المستخدمون', 5),
 (23, 'إعدادات أخرى', 5), (25, 'تقارير أخرى', 4), (27, 'مراكز التكلفة', 1), (28, 'توريد مخزني', 2), (29, 'صرف مخزني', 2);
-- the reports (17-21, 25) are only viewed: they have no add, edit or delete privilege
insert into page_privilege (page_id, priv_id) select p.id, v.id from pages p, privileges v where v.id = 1 or p.id not in (17, 18, 19, 20, 21, 25);
insert into role_privilege (role_id, page_priv_id) select 0, id from page_privilege;

insert into sys_conf (id, name, value_) values
 (1, 'الصندوق الافتراضي', '-3'), (7, 'السماح بالكميات السالبة', '1'), (8, 'ملاحظة الفاتورة', ''), (9, 'الطابعة', ''),
 (10, 'طريقة الطباعة', '0'), (11, 'طريقة حساب التكلفة', '0'), (12, 'ملاحظة كشف الحساب', ''), (13, 'إظهار التكلفة', '0'),
 (14, 'منع الرصيد السالب', '1'), (15, 'منع تعديل السعر', '1'), (16, 'إظهار المدفوع', '0'), (17, 'نوع الفاتورة', '1'),
 (18, 'الفاتورة الضريبية المبسطة', '0'), (19, 'الطباعة التلقائية', '0'), (20, 'آخر بصمة فاتورة', ''), (21, 'مراكز التكلفة', '0'),
 (22, 'آخر نسخة احتياطية', ''), (23, 'المظهر', 'Default'), (24, 'البنك الافتراضي', '-20'), (25, 'تاريخ الصلاحية', '0');
insert into app_notif (id, app_id, ver, url, action_type, action_det, remarks) values
 (1, 1, '1.0001', '/pages/under.aspx', 1, 'الإصدار 1.0001 متاح', 'الإصدار الحالي: تحسينات في التقارير والطباعة');

-- reference types (the names complete titles such as 'فاتورة ' || name and 'سند' || ' ' || name)
insert into tran_type (id, name) values (0, 'رصيد أول المدة'), (1, 'مبيعات'), (2, 'مشتريات'), (3, 'تحويل مخزني'), (4, 'تسوية مخزنية'),
 (5, 'قبض'), (6, 'صرف'), (7, 'جرد'), (8, 'عرض سعر'), (9, 'طلب شراء'), (11, 'صرف مخزني'), (21, 'توريد مخزني'), (42, 'أمر إنتاج'),
 (-1, 'رصيد افتتاحي'), (-2, 'قيد يومي'), (-3, 'سند');
insert into bill_type (id, name) values (0, '-'), (1, 'نقدي'), (2, 'آجل');
insert into adj_type (id, name) values (1, 'عجز جرد'), (2, 'زيادة جرد'), (3, 'تالف'), (4, 'إضافة');
insert into tax_type (id, name) values (1, 'مضافة على السعر'), (-1, 'شاملة في السعر');
insert into discount_type (id, name) values (0, 'نسبة %'), (1, 'مبلغ');
insert into tax (id, name, per, is_default, tax_type_id) values (-1, 'بدون ضريبة', 0, 0, 1), (1, 'ضريبة القيمة المضافة 15%', 15, 1, 1);
select setval('tax_id_seq', 1);

insert into currency (id, name, code_name) values (0, 'ريال سعودي', 'SAR'), (1, 'دولار أمريكي', 'USD');
insert into currency_price (curr_id, f_date, price) values (1, '2000-01-01', 3.75);

-- chart of accounts: 1 assets and 2 liabilities and equity (balance sheet), 3 revenues and 4 expenses (profit and loss)
insert into account_tree (id, name, parent_id, admin) values
 (1, 'الأصول', 0, 1), (11, 'الأصول الثابتة', 1, 1), (12, 'الأصول المتداولة', 1, 1), (121, 'النقدية والبنوك', 12, 1),
 (122, 'العملاء', 12, 1), (123, 'المخزون', 12, 1), (2, 'الخصوم وحقوق الملكية', 0, 1), (21, 'حقوق الملكية', 2, 1),
 (211, 'رأس المال والأرصدة الافتتاحية', 21, 1), (22, 'الخصوم المتداولة', 2, 1), (221, 'الموردون', 22, 1), (222, 'الضرائب', 22, 1),
 (3, 'الإيرادات', 0, 1), (31, 'المبيعات', 3, 1), (32, 'إيرادات أخرى', 3, 1), (4, 'المصروفات', 0, 1), (41, 'المشتريات', 4, 1),
 (42, 'المصروفات العامة', 4, 1);
-- system accounts: -3 cash (sys_conf 1), -20 bank (sys_conf 24), -13 opening-balance counter account, -14 stock (left out of the
-- balance sheet, which shows the stock value instead), -24 other costs of a bill; the ledger legs of bills go to -4 .. -8
insert into customers (id, acc_no, name, acc_p_id, comp_id) values
 (-3, 121001, 'الصندوق', 121, 1), (-20, 121002, 'البنك', 121, 1), (-13, 211001, 'الأرصدة الافتتاحية', 211, 1),
 (-14, 123001, 'المخزون', 123, 1), (-24, 42001, 'مصاريف أخرى', 42, 1), (-4, 31001, 'المبيعات', 31, 1), (-5, 41001, 'المشتريات', 41, 1),
 (-6, 222001, 'ضريبة القيمة المضافة', 222, 1), (-7, 42002, 'الخصم المسموح به', 42, 1), (-8, 32001, 'الخصم المكتسب', 32, 1);
insert into cc_account_tree (id, name, parent_id, admin, comp_id) values (1, 'مراكز التكلفة', 0, 1, 1);

insert into units (name, code) values ('حبة', '.'), ('كرتون', 'CTN'), ('كيلو', 'KG');
insert into item_type (name, comp_id) values ('عام', 1);
