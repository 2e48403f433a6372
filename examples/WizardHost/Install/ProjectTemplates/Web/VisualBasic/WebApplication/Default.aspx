<%@ Page Language="VB" %>
<html><body></body></html>
