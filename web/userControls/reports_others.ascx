<%@ Control Language="C#" Inherits="userControls_reports_others" %>
<dx:BootstrapAccordion ID="ASPxNavBar3_" runat="server" OnItemClick="ASPxNavBar3__ItemClick">
    <Groups>
        <dx:BootstrapAccordionGroup Text="المبيعات والأرباح" Expanded="true">
            <Items>
                <dx:BootstrapAccordionItem Text="أرباح المبيعات حسب الفرع والصنف" NavigateUrl="~/pages/report_other_template.aspx?id=1&amp;name=أرباح المبيعات حسب الفرع والصنف" />
                <dx:BootstrapAccordionItem Text="أرباح المبيعات حسب العميل" NavigateUrl="~/pages/report_other_template.aspx?id=3&amp;name=أرباح المبيعات حسب العميل" />
                <dx:BootstrapAccordionItem Text="إجمالي المبيعات حسب العميل والصنف" NavigateUrl="~/pages/report_other_template.aspx?id=6&amp;name=إجمالي المبيعات حسب العميل والصنف&amp;t=1" />
                <dx:BootstrapAccordionItem Text="إجمالي المشتريات حسب المورد والصنف" NavigateUrl="~/pages/report_other_template.aspx?id=6&amp;name=إجمالي المشتريات حسب المورد والصنف&amp;t=2" />
                <dx:BootstrapAccordionItem Text="فواتير المبيعات" NavigateUrl="~/pages/report_other_template.aspx?id=9&amp;name=فواتير المبيعات&amp;t=1" />
                <dx:BootstrapAccordionItem Text="فواتير المشتريات" NavigateUrl="~/pages/report_other_template.aspx?id=9&amp;name=فواتير المشتريات&amp;t=2" />
            </Items>
        </dx:BootstrapAccordionGroup>
        <dx:BootstrapAccordionGroup Text="الحسابات" Expanded="true">
            <Items>
                <dx:BootstrapAccordionItem Text="أرصدة الحسابات" NavigateUrl="~/pages/report_other_template.aspx?id=16&amp;name=أرصدة الحسابات" />
                <dx:BootstrapAccordionItem Text="صافي الأرصدة" NavigateUrl="~/pages/report_other_template.aspx?id=4&amp;name=صافي الأرصدة" />
                <dx:BootstrapAccordionItem Text="فروق العملة" NavigateUrl="~/pages/report_other_template.aspx?id=5&amp;name=فروق العملة" />
                <dx:BootstrapAccordionItem Text="كل الحركات المالية" NavigateUrl="~/pages/report_other_template.aspx?id=10&amp;name=كل الحركات المالية" />
                <dx:BootstrapAccordionItem Text="القيود اليومية" NavigateUrl="~/pages/report_other_template.aspx?id=11&amp;name=القيود اليومية" />
            </Items>
        </dx:BootstrapAccordionGroup>
        <dx:BootstrapAccordionGroup Text="المخزون" Expanded="true">
            <Items>
                <dx:BootstrapAccordionItem Text="تقييم المخزون" NavigateUrl="~/pages/report_other_template.aspx?id=14&amp;name=تقييم المخزون" />
                <dx:BootstrapAccordionItem Text="المخزون حسب تاريخ الانتهاء" NavigateUrl="~/pages/report_other_template.aspx?id=12&amp;name=المخزون حسب تاريخ الانتهاء" />
                <dx:BootstrapAccordionItem Text="كل حركات الأصناف" NavigateUrl="~/pages/report_other_template.aspx?id=15&amp;name=كل حركات الأصناف" />
            </Items>
        </dx:BootstrapAccordionGroup>
    </Groups>
</dx:BootstrapAccordion>
