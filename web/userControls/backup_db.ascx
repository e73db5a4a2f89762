<%@ Control Language="C#" Inherits="userControls_backup_db" %>
<dx:BootstrapFormLayout ID="ASPxFormLayout1" runat="server">
    <Items>
        <dx:BootstrapLayoutItem Caption="نسخة احتياطية من قاعدة البيانات">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapButton ID="btn_save" runat="server" Text="تنزيل نسخة احتياطية" OnClick="btn_save_Click" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem Caption="استعادة نسخة احتياطية (تستبدل البيانات الحالية)">
            <ContentCollection><dx:ContentControl>
                <dx:BootstrapUploadControl ID="ASPxUploadControl2" runat="server" ShowUploadButton="true" OnFileUploadComplete="ASPxUploadControl2_FileUploadComplete"
                    ClientSideEvents-FileUploadComplete="function(s, e) { result_out.SetText(e.isValid ? e.callbackData : e.errorText); }">
                    <ValidationSettings AllowedFileExtensions=".backup,.bak" />
                </dx:BootstrapUploadControl>
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
        <dx:BootstrapLayoutItem ShowCaption="false">
            <ContentCollection><dx:ContentControl>
                <dx:ASPxLabel ID="result_out" runat="server" ClientInstanceName="result_out" />
            </dx:ContentControl></ContentCollection>
        </dx:BootstrapLayoutItem>
    </Items>
</dx:BootstrapFormLayout>
