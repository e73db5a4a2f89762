<%@ Control Language="C#" Inherits="userControls_inv_check_edit" %>
<script>
    // the count reconciliation's client side: panel callbacks (post the differences 1, print 5, branch or sheet range 7)
    function inv_check_cb(p) { inv_check_panel.PerformCallback(p); }

    function inv_check_end(s) {
        if (s.cp_redirect) window.open(s.cp_redirect_url, '_blank');
    }
</script>
<dx:BootstrapCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="inv_check_panel" OnCallback="ASPxCallbackPanel1_Callback">
    <ClientSideEvents EndCallback="inv_check_end" />
    <ContentCollection><dx:PanelContent>
        <dx:ASPxHiddenField ID="hf" runat="server" ClientInstanceName="hf" />
        <dx:ASPxHiddenField ID="h_item_id" runat="server" ClientInstanceName="h_item_id" />
        <dx:BootstrapTextBox ID="tr_id" runat="server" ClientVisible="false" />
        <dx:BootstrapTextBox ID="h_comp_id" runat="server" ClientVisible="false" />
        <dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server" OnLayoutItemDataBound="ASPxFormLayout1_LayoutItemDataBound">
            <Items>
                <dx:BootstrapLayoutGroup Name="form_title" Caption="ترحيل فروقات الجرد" ColCount="4">
                    <Items>
                        <dx:BootstrapLayoutItem Caption="الفرع">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="br_name" runat="server" DataSourceID="SqlDataSource_branches" TextField="name" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { inv_check_cb('7'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="من جرد رقم">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="f_bill_no" runat="server" DataSourceID="SqlDataSource_inv_no" TextField="bill_no2" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { inv_check_cb('7'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="إلى جرد رقم">
                            <ContentCollection><dx:ContentControl>
                                <dx:BootstrapComboBox ID="t_bill_no" runat="server" DataSourceID="SqlDataSource_inv_no" TextField="bill_no2" ValueField="id" ValueType="System.Int32">
                                    <ClientSideEvents ValueChanged="function () { inv_check_cb('7'); }" />
                                </dx:BootstrapComboBox>
                            </dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                        <dx:BootstrapLayoutItem Caption="تاريخ الجرد">
                            <ContentCollection><dx:ContentControl><dx:BootstrapDateEdit ID="date_" runat="server" /></dx:ContentControl></ContentCollection>
                        </dx:BootstrapLayoutItem>
                    </Items>
                </dx:BootstrapLayoutGroup>
                <dx:BootstrapLayoutItem ShowCaption="false">
                    <ContentCollection><dx:ContentControl>
                        <dx:BootstrapButton ID="btn_add" runat="server" Text="ترحيل الفروقات" AutoPostBack="false">
                            <ClientSideEvents Click="function () { if (confirm('ترحيل فروقات الجرد كتسويات مخزنية؟')) inv_check_cb('1'); }" />
                        </dx:BootstrapButton>
                        <dx:BootstrapButton ID="btn_print" runat="server" Text="طباعة" AutoPostBack="false"><ClientSideEvents Click="function () { inv_check_cb('5'); }" /></dx:BootstrapButton>
                        <dx:ASPxLabel ID="error_label" runat="server" />
                    </dx:ContentControl></ContentCollection>
                </dx:BootstrapLayoutItem>
            </Items>
        </dx:BootstrapFormLayout>
        <dx:BootstrapGridView ID="ASPxGridView1" runat="server" ClientInstanceName="inv_check_grid" KeyFieldName="_id" AutoGenerateColumns="False"
            OnCustomColumnDisplayText="ASPxGridView1_CustomColumnDisplayText">
            <SettingsPager Mode="ShowAllRecords" />
            <Columns>
                <dx:BootstrapGridViewTextColumn FieldName="item_name" Caption="الصنف" />
                <dx:BootstrapGridViewTextColumn FieldName="unit_item" Caption="الوحدة" />
                <dx:BootstrapGridViewTextColumn FieldName="inv_qty" Caption="الكمية المجرودة" />
                <dx:BootstrapGridViewTextColumn FieldName="br_qty" Caption="رصيد الفرع" />
                <dx:BootstrapGridViewTextColumn FieldName="diff_qty" Caption="الفرق" />
                <dx:BootstrapGridViewTextColumn FieldName="e_date" Caption="تاريخ الصلاحية" Visible="false" />
            </Columns>
        </dx:BootstrapGridView>
    </dx:PanelContent></ContentCollection>
</dx:BootstrapCallbackPanel>

<asp:SqlDataSource ID="SqlDataSource_inv_no" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, bill_no2 FROM bills2 WHERE tr_type = 7 AND comp_id = ? ORDER BY id DESC">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource_branches" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, name FROM branches WHERE comp_id = ? ORDER BY id">
    <SelectParameters><asp:SessionParameter Name="comp_id" SessionField="comp_id" /></SelectParameters>
</asp:SqlDataSource>
