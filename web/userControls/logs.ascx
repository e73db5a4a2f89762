<%@ Control Language="C#" Inherits="userControls_logs" %>
<%-- the rows fun.insert_log writes, newest first --%>
<dx:ASPxGridView ID="ASPxGridView1" runat="server" DataSourceID="SqlDataSource1" KeyFieldName="id" AutoGenerateColumns="False" Caption="سجل الأخطاء">
    <SettingsPager PageSize="20" />
    <Columns>
        <dx:GridViewDataTextColumn FieldName="id" Caption="#" />
        <dx:GridViewDataDateColumn FieldName="date_" Caption="الوقت">
            <PropertiesDateEdit DisplayFormatString="yyyy-MM-dd HH:mm:ss" />
        </dx:GridViewDataDateColumn>
        <dx:GridViewDataTextColumn FieldName="name" Caption="الرسالة" />
    </Columns>
</dx:ASPxGridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT id, date_, name FROM logs ORDER BY id DESC" />
