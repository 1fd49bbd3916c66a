<%@ Page Language="C#" Inherits="PELLATOR.Web.PELLATORWebPartPageLayout" %>
<%@ Register TagPrefix="SharePointWebControls" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<%@ Register TagPrefix="WebPartPages" Namespace="Microsoft.SharePoint.WebPartPages" Assembly="Microsoft.SharePoint" %>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitle" runat="server"><SharePointWebControls:FieldValue FieldName="Title" runat="server" /></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <h1><SharePointWebControls:FieldValue ID="lblTitle" FieldName="Title" runat="server" /></h1>
    <WebPartPages:WebPartZone ID="Top" runat="server" />
</asp:Content>
