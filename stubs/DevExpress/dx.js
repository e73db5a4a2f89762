// Stand-in for the DevExpress client library: the client objects of the stand-in's controls (named by
// ClientInstanceName), their callbacks (ASP.NET client callbacks returning {html, cp, redirect, error}) and the grid's
// focus, paging, editing and toolbar commands.
var dx = (function () {
    var objects = {};

    function loading(show) {
        document.querySelectorAll('.dx-loading').forEach(function (p) { p.style.display = show ? 'block' : 'none'; });
    }

    function callback(o, parameter) {
        var data = new FormData(document.forms[0]);
        data.set('__CALLBACKID', o.cb);
        data.set('__CALLBACKPARAM', parameter);
        data.delete('__EVENTTARGET');
        data.delete('__EVENTARGUMENT');
        if (o.events.BeginCallback) o.events.BeginCallback(o, {});
        loading(true);
        return fetch(location.href, { method: 'POST', body: new URLSearchParams(data), credentials: 'same-origin' })
            .then(function (r) {
                if (r.redirected) { location.href = r.url; return null; }
                return r.text();
            })
            .then(function (text) {
                loading(false);
                if (text === null) return;
                var m = /^(\d+)\|/.exec(text);
                var r = JSON.parse(m ? text.substr(m[0].length + Number(m[1])) : text.replace(/^s/, ''));
                Object.keys(o).forEach(function (k) { if (/^cp/.test(k)) delete o[k]; });
                Object.keys(r.cp || {}).forEach(function (k) { o[k] = r.cp[k]; });
                if (r.redirect) { location.href = new URL(r.redirect, location.href).href; return; }
                if (r.error) {
                    if (o.events.CallbackError) o.events.CallbackError(o, { message: r.error }); else alert(r.error);
                } else if (r.html !== undefined) {
                    replace(o.el, r.html);
                }
                if (o.events.EndCallback) o.events.EndCallback(o, {});
            });
    }

    function replace(el, html) {
        var box = document.createElement('div');
        box.innerHTML = html;
        var scripts = Array.prototype.slice.call(box.querySelectorAll('script'));
        el.replaceWith.apply(el, Array.prototype.slice.call(box.childNodes));
        scripts.forEach(function (s) { new Function(s.text)(); });
    }

    function gridState(o) {
        return o.el.querySelector('input[type=hidden][name="' + o.cb + '"]');
    }

    function focusRow(o, index) {
        var state = gridState(o), parts = state.value.split('|');
        state.value = index + '|' + parts[1];
        o.el.querySelectorAll('tr[data-vi]').forEach(function (tr) { tr.classList.toggle('dx-focused', Number(tr.dataset.vi) === index); });
        if (o.events.FocusedRowChanged) o.events.FocusedRowChanged(o, { visibleIndex: index });
    }

    function editValues(row) {
        var values = {};
        row.querySelectorAll('[data-field]').forEach(function (input) {
            values[input.dataset.field] = input.type === 'checkbox' ? input.checked : input.value;
        });
        return values;
    }

    function gridCommand(o, command, button) {
        var row = button && button.closest('tr');
        if (command === 'save') {
            var edit = o.el.querySelector('tr.dx-edit');
            return callback(o, edit.dataset.new ? 'insert:' + JSON.stringify(editValues(edit))
                : 'update:' + JSON.stringify({ keys: JSON.parse(edit.dataset.keys), values: editValues(edit) }));
        }
        if (command === 'delete') {
            if (!confirm('هل تريد حذف السجل؟')) return;
            return callback(o, 'delete:' + JSON.stringify({ keys: JSON.parse(row.dataset.keys) }));
        }
        if (command.indexOf('toolbar:') === 0) {
            var e = { item: { name: command.substr(8) }, processOnServer: true };
            if (o.events.ToolbarItemClick) o.events.ToolbarItemClick(o, e);
            if (e.processOnServer) __doPostBack(o.cb, command);
            return;
        }
        return callback(o, command);
    }

    function wireGrid(o) {
        o.el.addEventListener('click', function (e) {
            var button = e.target.closest('[data-cmd]');
            if (button) return gridCommand(o, button.dataset.cmd, button);
            var row = e.target.closest('tr[data-vi]');
            if (row) focusRow(o, Number(row.dataset.vi));
        });
        o.el.addEventListener('dblclick', function (e) {
            var row = e.target.closest('tr[data-vi]');
            if (row && o.events.RowDblClick) o.events.RowDblClick(o, { visibleIndex: Number(row.dataset.vi) });
        });
        o.el.addEventListener('keydown', function (e) {
            if (e.key === 'Enter' && e.target.closest('tr.dx-edit')) { e.preventDefault(); gridCommand(o, 'save'); }
        });
        o.GetFocusedRowIndex = function () { return Number(gridState(o).value.split('|')[0]); };
        o.SetFocusedRowIndex = function (i) { focusRow(o, i); };
        o.AddNewRow = function () { return callback(o, 'addnew'); };
        o.StartEditRow = function (i) { return callback(o, 'edit:' + i); };
        o.UpdateEdit = function () { return gridCommand(o, 'save'); };
        o.CancelEdit = function () { return callback(o, 'cancel'); };
        o.Refresh = function () { return callback(o, 'refresh'); };
        o.PerformCallback = function (p) { return callback(o, 'custom:' + p); };
    }

    function init(id, name, cb, cp, events) {
        var o = objects[id] || (objects[id] = { id: id });
        o.el = document.getElementById(id);
        o.cb = cb;
        o.events = events;
        Object.keys(cp).forEach(function (k) { o[k] = cp[k]; });
        var kind = o.el.dataset.dx;
        if (/GridView$/.test(kind)) wireGrid(o);
        else if (/CallbackPanel$/.test(kind)) o.PerformCallback = function (p) { return callback(o, p); };
        else if (/LoadingPanel$/.test(kind)) {
            o.Show = function () { o.el.style.display = 'block'; };
            o.Hide = function () { o.el.style.display = 'none'; };
        }
        o.GetVisible = function () { return o.el.style.display !== 'none'; };
        o.SetVisible = function (v) { o.el.style.display = v ? '' : 'none'; };
        if (name) window[name] = o;
        if (events.Init) events.Init(o, {});
    }

    return { init: init, callback: callback };
})();
