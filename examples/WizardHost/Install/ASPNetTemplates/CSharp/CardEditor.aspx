<%@ Page Language="C#" AutoEventWireup="true" CodeFile="$$DALTERIA:CODE_BEHIND_FILE_NAME$$" Inherits="$$DALTERIA:NAMESPACE$$.$$DALTERIA:CLASS_NAME$$" %>
<%@ Register TagPrefix="reptk" Namespace="DalteRia.Toolkit.Web" Assembly="DalteRia.Toolkit.V1" %>
<html>
<head><title>$$DALTERIA:MAIN_CARD_NAME$$: $$DALTERIA:CLASS_NAME$$</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="frmMain" runat="server">
$$FOREACHFIELD$$<div>$$DALTERIA:FIELD_LABEL$$ $$DALTERIA:FIELD_CONTROL$$</div>
$$ENDFOREACHFIELD$$</form>
</body>
</html>
