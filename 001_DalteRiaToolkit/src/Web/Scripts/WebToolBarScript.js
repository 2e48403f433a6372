// Hover look of a ToolBar item: its table (id "table_" + the toolbar's unique id) holds the hover
// and enabled styles and classes.
function ToolBar_Set_Focus(toolBarId, item, focused) {
  if (item.getAttribute('State') == 'Disabled') return;
  var bar = document.getElementById('table_' + toolBarId);
  if (!bar) return;
  var kind = focused ? 'Hover' : 'Enabled';
  item.className = bar.getAttribute(kind + 'Class') || '';
  item.style.cssText = bar.getAttribute(kind + 'Style') || '';
}
