// Mohaseb's own client functions, named by the editors' ClientSideEvents in the code and the markup.

// Enter in an editor saves the row of the grid that holds it; outside a grid it moves to the next field
function editor_KeyDown(s, e) {
    if (e.htmlEvent.key !== 'Enter') return;
    e.htmlEvent.preventDefault();
    var grid = s.GetMainElement().closest('[data-dx$="GridView"]');
    if (grid && dx.get(grid.id)) return dx.get(grid.id).UpdateEdit();
    var fields = Array.prototype.slice.call(document.querySelectorAll('input:not([type=hidden]),select,textarea'));
    var next = fields[fields.indexOf(e.htmlEvent.target) + 1];
    if (next) next.focus();
}

// the same for the second grid of a screen (branches beside companies, rates beside currencies)
var editor_KeyDown2 = editor_KeyDown;
