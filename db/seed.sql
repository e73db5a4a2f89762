-- Mohaseb reference rows: one company and branch, the pages and their privileges, an admin with every privilege.
insert into companies (id, name, address, tax_no) values (1, 'شركة محاسب', 'الرياض', '300000000000003');
insert into branches (id, name, comp_id) values (1, 'الفرع الرئيسي', 1);
insert into roles (id, name, comp_id) values (0, 'مدير النظام', 1);
insert into users (id, name, pwd, role_id, br_id, comp_id) values (1, 'admin', crypt('admin', gen_salt('bf')), 0, 1, 1);
select setval('companies_id_seq', 1), setval('branches_id_seq', 1), setval('users_id_seq', 1);

insert into privileges (id, name) values (1, 'عرض'), (2, 'إضافة'), (3, 'تعديل'), (4, 'حذف');
-- the page groups follow the order of the top menu items
insert into page_group (id, name) values (1, 'الحسابات'), (2, 'المخزون'), (3, 'المبيعات والمشتريات'), (4, 'التقارير'), (5, 'الإعدادات');
insert into pages (id, name, p_g_id) values
 (1, 'الحسابات', 1), (2, 'السندات', 1), (3, 'القيود اليومية', 1), (4, 'الأرصدة الإفتتاحية', 1), (6, 'التحويل المخزني', 2),
 (7, 'التسويات', 2), (8, 'الجرد', 2), (9, 'الأصناف', 2), (10, 'أسعار البيع', 2), (11, 'وحدات القياس', 2), (12, 'وحدات الصنف', 2),
 (13, 'عروض الأسعار وطلبات الشراء', 3), (14, 'العملات', 1), (15, 'المبيعات', 3), (16, 'المشتريات', 3), (17, 'حركة الصندوق', 4),
 (18, 'حركة الصنف', 4), (19, 'ميزان المراجعة', 4), (20, 'قائمة الدخل', 4), (21, 'الميزانية العمومية', 4), (22, 'المستخدمون', 5),
 (23, 'إعدادات أخرى', 5), (25, 'تقارير أخرى', 4), (27, 'مراكز التكلفة', 1), (28, 'توريد مخزني', 2), (29, 'صرف مخزني', 2);
insert into page_privilege (page_id, priv_id) select p.id, v.id from pages p, privileges v;
insert into role_privilege (role_id, page_priv_id) select 0, id from page_privilege;

insert into sys_conf (id, name, value_) values
 (1, 'الصندوق الافتراضي', '-3'), (7, 'السماح بالكميات السالبة', '1'), (8, 'ملاحظة الفاتورة', ''), (9, 'الطابعة', ''),
 (10, 'طريقة الطباعة', '0'), (11, 'طريقة حساب التكلفة', '0'), (12, 'ملاحظة كشف الحساب', ''), (13, 'إظهار التكلفة', '0'),
 (14, 'منع الرصيد السالب', '1'), (15, 'منع تعديل السعر', '1'), (16, 'إظهار المدفوع', '0'), (17, 'نوع الفاتورة', '1'),
 (18, 'الفاتورة الضريبية المبسطة', '0'), (19, 'الطباعة التلقائية', '0'), (20, 'آخر بصمة فاتورة', ''), (21, 'مراكز التكلفة', '0'),
 (22, 'آخر نسخة احتياطية', ''), (23, 'المظهر', 'Default'), (24, 'البنك الافتراضي', '-20'), (25, 'تاريخ الصلاحية', '0');
insert into app_notif (id, app_id, ver, action_type, remarks) values (1, 1, '1.0001', 1, 'الإصدار الحالي');

insert into units (name, code) values ('حبة', '.'), ('كرتون', 'CTN'), ('كيلو', 'KG');
