<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Jalmetix Barcode</title></head>
<body>
  <form runat="server">
    <jalmetix:BarcodeControl ID="barcode" runat="server" Symbology="EAN13" Number="590123412345" Height="120" />
  </form>
</body>
</html>
