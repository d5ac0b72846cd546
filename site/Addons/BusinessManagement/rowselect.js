// The business management grids: the rows ticked are kept in a hidden field as their row numbers
// (the header is row 0), ';'-separated, for the page's save button.
function UpdateHdn(row, grid, hdn) {
    var field = document.getElementById(hdn);
    var rows = field.value.split(';').filter(function (r) { return r !== ''; });
    var at = rows.indexOf(String(row));
    if (at < 0) rows.push(String(row)); else rows.splice(at, 1);
    field.value = rows.join(';');
}
function SelectRow(row, grid, hdn) {
    var box = document.getElementById(grid).rows[row].getElementsByTagName('input')[0];
    if (box) box.checked = !box.checked;
    UpdateHdn(row, grid, hdn);
}
function LWShowTooltip(text, width) { window.status = text; }
function LWHideTooltip() { window.status = ''; }
