<script type="text/javascript">
// Row selection of the DataGridGInst '{0}': the selected row takes the SelectedItem style.
function {0}_SelectRow(row) {{
  var tbl = row.parentNode;
  while (tbl && tbl.tagName != 'TABLE') tbl = tbl.parentNode;
  if (!tbl) return;
  for (var i = 0; i < tbl.rows.length; i++) {{
    var r = tbl.rows[i];
    if (r.getAttribute('RowKey') == null) continue;
    r.style.cssText = r.rowIndex % 2 ? tbl.getAttribute('OddItemStyle') : tbl.getAttribute('EvenItemStyle');
  }}
  row.style.cssText = tbl.getAttribute('SelectedItemStyle');
  tbl.setAttribute('CurrentKey', row.getAttribute('RowKey'));
}}
</script>
