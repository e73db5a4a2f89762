<%@ Control Language="C#" Inherits="userControls_items_balance_details" %>
<dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="grid" DataSourceID="SqlDataSource1" KeyFieldName="rowid"
    AutoGenerateColumns="False" OnToolbarItemClick="ASPxGridView1_ToolbarItemClick" OnCustomCallback="ASPxGridView1_CustomCallback"
    OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText" OnSummaryDisplayText="ASPxGridView1_SummaryDisplayText">
    <SettingsBehavior AllowFocusedRow="true" />
    <SettingsPager Mode="ShowAllRecords" />
    <Settings ShowFooter="true" />
    <ClientSideEvents RowDblClick="function(s, e) { s.PerformCallback('1'); }" />
    <Toolbars>
        <dx:GridViewToolbar Name="toolbar">
            <Items>
                <dx:GridViewToolbarItem Name="Edit" Text="فتح المستند" />
                <dx:GridViewToolbarItem Name="ExportToPDF" Text="PDF" />
                <dx:GridViewToolbarItem Name="ExportToXLS" Text="XLS" />
                <dx:GridViewToolbarItem Name="ExportToXLSX" Text="XLSX" />
            </Items>
        </dx:GridViewToolbar>
    </Toolbars>
    <Columns>
        <dx:BootstrapGridViewBandColumn Name="title" Caption="حركة الصنف">
            <Columns>
                <dx:BootstrapGridViewDateColumn FieldName="f2" Caption="التاريخ">
                    <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd" />
                </dx:BootstrapGridViewDateColumn>
                <dx:BootstrapGridViewTextColumn FieldName="f1" Caption="نوع المستند" />
                <dx:BootstrapGridViewTextColumn FieldName="f3" Caption="البيان" />
                <dx:BootstrapGridViewTextColumn FieldName="f4" Caption="الوارد" />
                <dx:BootstrapGridViewTextColumn FieldName="f5" Caption="المنصرف" />
                <dx:BootstrapGridViewTextColumn FieldName="f6" Caption="الرصيد" />
                <dx:BootstrapGridViewTextColumn FieldName="f10" Caption="متوسط التكلفة" />
                <dx:BootstrapGridViewTextColumn FieldName="f8" Caption="قيمة الوارد" />
                <dx:BootstrapGridViewTextColumn FieldName="f9" Caption="قيمة المنصرف" />
                <dx:BootstrapGridViewTextColumn FieldName="f11" Caption="قيمة الرصيد" />
            </Columns>
        </dx:BootstrapGridViewBandColumn>
    </Columns>
    <TotalSummary>
        <dx:ASPxSummaryItem FieldName="f4" SummaryType="Sum" />
        <dx:ASPxSummaryItem FieldName="f5" SummaryType="Sum" />
    </TotalSummary>
</dx:BootstrapGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="select a.rowid, a.bill_id, a.tr_type, (case when a.is_back = 1 then 'مرتجع ' else '' end) || b.name f1, a.date_ f2,
 a.name || '#' || coalesce(a.bill_no2::text, '') f3, round(a.i_q, 3) f4, round(a.o_q, 3) f5, round(a.n_q, 3) f6, a.bill_no2 f7,
 round(a.i_q * (case when a.tr_type = 1 then a.r_u else a.i_u end), 3) f8, round(a.o_q * a.o_u, 3) f9, round(a.n_u, 3) f10, round(a.n_t, 3) f11
 from items_cost_calc a join tran_type b on b.id = a.tr_type join items c on c.id = a.item_id
 where a.item_id = ? and a.br_id = ? and c.comp_id = ? order by a.rowid">
    <SelectParameters>
        <asp:SessionParameter Name="item_id" SessionField="item_details_id" DefaultValue="0" />
        <asp:SessionParameter Name="br_id" SessionField="item_details_br_id" DefaultValue="0" />
        <asp:SessionParameter Name="comp_id" SessionField="comp_id" />
    </SelectParameters>
</asp:SqlDataSource>
