// Stand-in for the DevExpress client library: the client objects of the stand-in's controls (named by
// ClientInstanceName), their callbacks (ASP.NET client callbacks returning {html, cp, redirect, error, also}), the
// editors' values and events, and the grid's focus, paging, editing, batch editing and toolbar commands.
var dx = (function () {
    var objects = {}, added = 0;

    function loading(show) {
        document.querySelectorAll('.dx-loading').forEach(function (p) { p.style.display = show ? 'block' : 'none'; });
    }

    // every batch grid's pending changes go with each callback and postback
    function syncBatches() {
        Object.keys(objects).forEach(function (id) { var o = objects[id]; if (o.syncBatch && document.body.contains(o.el)) o.syncBatch(); });
    }

    function callback(o, parameter, files) {
        syncBatches();
        var data = new FormData(document.forms[0]);
        data.set('__CALLBACKID', o.cb);
        data.set('__CALLBACKPARAM', o.field ? 'editor:' + JSON.stringify({ field: o.field, keys: rowKeys(o.el), value: o.GetValue(), param: parameter }) : parameter);
        data.delete('__EVENTTARGET');
        data.delete('__EVENTARGUMENT');
        var edit = /^custom:/.test(parameter) && /GridView$/.test(o.el.dataset.dx) && o.el.querySelector('tr.dx-edit');
        if (edit && edit.closest('[data-dx]') === o.el) data.set(o.cb + '$edit', JSON.stringify({ keys: edit.dataset.new ? null : JSON.parse(edit.dataset.keys), values: editValues(edit) }));
        if (!files) document.querySelectorAll('input[type=file]').forEach(function (f) { data.delete(f.name); });
        if (o.events.BeginCallback) o.events.BeginCallback(o, {});
        loading(true);
        return fetch(location.href, { method: 'POST', body: files ? data : new URLSearchParams(data), credentials: 'same-origin' })
            .then(function (r) {
                if (r.redirected) { location.href = r.url; return null; }
                return r.text();
            })
            .then(function (text) {
                loading(false);
                if (text === null) return null;
                var m = /^(\d+)\|/.exec(text);
                var r = JSON.parse(m ? text.substr(m[0].length + Number(m[1])) : text.replace(/^s/, ''));
                Object.keys(o).forEach(function (k) { if (/^cp/.test(k)) delete o[k]; });
                Object.keys(r.cp || {}).forEach(function (k) { o[k] = r.cp[k]; });
                if (r.redirect) { location.href = new URL(r.redirect, location.href).href; return r; }
                if (r.error) {
                    if (o.events.CallbackError) o.events.CallbackError(o, { message: r.error }); else alert(r.error);
                } else if (r.html !== undefined) {
                    // an editor of a row added on the client comes back under the new-row template's ids: give it its row's
                    var row = o.field && /_DXEditor(n\d+)_/.exec(o.id);
                    replace(o.el, row ? r.html.replace(/_DXEditornew_/g, '_DXEditor' + row[1] + '_') : r.html);
                }
                Object.keys(r.also || {}).forEach(function (id) { var el = document.getElementById(id); if (el) replace(el, r.also[id]); });
                // EndCallback gets the control as it was rendered again (its cp values, its element in the page)
                var now = objects[o.id] && document.body.contains(objects[o.id].el) ? objects[o.id] : o;
                if (now.events.EndCallback) now.events.EndCallback(now, {});
                return r;
            });
    }

    function replace(el, html) {
        var box = document.createElement(/^\s*<tr/i.test(html) ? 'tbody' : 'div');
        box.innerHTML = html;
        var scripts = Array.prototype.slice.call(box.querySelectorAll('script'));
        el.replaceWith.apply(el, Array.prototype.slice.call(box.childNodes));
        scripts.forEach(function (s) { new Function(s.text)(); });
    }

    function rowKeys(el) {
        var row = el.closest('tr');
        return row && row.dataset.keys ? JSON.parse(row.dataset.keys) : null;
    }

    function fire(o, name, e) {
        e = e || {};
        if (o.events[name]) o.events[name](o, e);
        return e;
    }

    function postBack(o, argument) {
        syncBatches();
        __doPostBack(o.cb, argument || '');
    }

    // ---- editors ----

    function input(o) { return o.el.querySelector('#' + CSS.escape(o.id + '_I')); }

    function wireEditor(o) {
        var i = input(o), kind = o.el.dataset.dx;
        o.GetInputElement = function () { return input(o); };
        o.Focus = function () { var x = input(o); if (x) x.focus(); };
        o.GetEnabled = function () { var x = input(o); return !x || !x.disabled; };
        o.SetEnabled = function (v) { o.el.querySelectorAll('input,select,button,textarea').forEach(function (x) { x.disabled = !v; }); };
        if (/CheckBox$/.test(kind)) {
            o.GetChecked = function () { return input(o).checked; };
            o.SetChecked = function (v) { input(o).checked = !!v; };
            o.GetValue = o.GetChecked;
            o.SetValue = o.SetChecked;
        } else if (/RadioButtonList$/.test(kind)) {
            var radios = function () { return Array.prototype.slice.call(o.el.querySelectorAll('input[type=radio]')); };
            o.GetValue = function () { var c = radios().filter(function (r) { return r.checked; })[0]; return c ? c.value : null; };
            o.SetValue = function (v) { radios().forEach(function (r) { r.checked = r.value === String(v); }); };
            o.GetSelectedIndex = function () { return radios().findIndex(function (r) { return r.checked; }); };
            o.SetSelectedIndex = function (n) { radios().forEach(function (r, k) { r.checked = k === n; }); };
        } else if (/ComboBox$/.test(kind)) {
            var select = function () { return input(o); }, filter = function () { return o.el.querySelector('.dx-combo-filter'); };
            var options = function () { return Array.prototype.slice.call(select().options).filter(function (x) { return x.value !== ''; }); };
            o.GetValue = function () { var v = select().value; return v === '' ? (filter() && filter().value !== '' ? filter().value : null) : v; };
            o.SetValue = function (v) { select().value = v === null || v === undefined ? '' : String(v); };
            o.GetText = function () { var s = select(); return s.selectedIndex > 0 || s.value !== '' ? s.options[s.selectedIndex].text : (filter() ? filter().value : ''); };
            o.SetText = function (t) { var x = options().filter(function (p) { return p.text === t; })[0]; select().value = x ? x.value : ''; if (filter()) filter().value = x ? '' : t; };
            o.GetSelectedIndex = function () { return options().indexOf(select().options[select().selectedIndex]); };
            o.SetSelectedIndex = function (n) { var x = options()[n]; select().value = x ? x.value : ''; };
            o.GetItemCount = function () { return options().length; };
            o.GetItem = function (n) { var x = options()[n]; return x ? { text: x.text, value: x.value, index: n } : null; };
            o.GetSelectedItem = function () { return o.GetItem(o.GetSelectedIndex()); };
            o.FindItemByValue = function (v) { var n = options().findIndex(function (x) { return x.value === String(v); }); return o.GetItem(n); };
            o.ClearItems = function () { options().forEach(function (x) { x.remove(); }); };
            o.AddItem = function (text, value) { var x = document.createElement('option'); x.text = text; x.value = value === undefined ? text : value; select().add(x); };
            o.PerformCallback = function (p) { return callback(o, p); };
            var f = filter(), timer;
            if (f) f.addEventListener('input', function () {
                clearTimeout(timer);
                timer = setTimeout(function () {
                    var text = f.value;
                    callback(o, 'filter:' + text).then(function () {
                        var again = objects[o.id].el.querySelector('.dx-combo-filter'), list = objects[o.id].el.querySelector('select');
                        if (again) { again.focus(); again.setSelectionRange(text.length, text.length); }
                        // the typed text that names an item selects it, as the incremental filtering does
                        var same = list && Array.prototype.filter.call(list.options, function (x) { return x.value !== '' && x.text.trim() === text.trim(); })[0];
                        if (same && list.value === '') { list.value = same.value; list.dispatchEvent(new Event('change', { bubbles: true })); }
                    });
                }, 300);
            });
        } else if (/(Label|HyperLink)$/.test(kind)) {
            var target = function () { return o.el.querySelector('a') || o.el; };
            o.GetText = function () { return target().textContent; };
            o.SetText = function (t) { target().textContent = t; };
            o.GetValue = o.GetText;
            o.SetValue = o.SetText;
            o.SetNavigateUrl = function (u) { target().href = u; };
        } else {
            o.GetValue = function () { var x = input(o); return x && x.value !== '' ? (x.type === 'number' ? Number(x.value) : x.value) : null; };
            o.SetValue = function (v) { var x = input(o); x.value = v === null || v === undefined ? '' : (v instanceof Date ? v.toISOString().substr(0, x.type === 'date' ? 10 : 16) : v); };
            o.GetDate = function () { var v = o.GetValue(); return v ? new Date(v) : null; };
            o.SetDate = o.SetValue;
            o.GetNumber = o.GetValue;
            o.SetNumber = o.SetValue;
        }
        if (!o.GetText) { o.GetText = function () { var v = o.GetValue(); return v === null ? '' : String(v); }; o.SetText = o.SetValue; }
        var changed = function (e) {
            var ev = fire(o, 'ValueChanged', { htmlEvent: e, processOnServer: o.el.dataset.apb === '1' });
            ['SelectedIndexChanged', 'CheckedChanged', 'TextChanged', 'DateChanged', 'NumberChanged'].forEach(function (n) { fire(o, n, { htmlEvent: e }); });
            if (ev.processOnServer) postBack(o);
        };
        o.el.addEventListener('change', function (e) { if (!e.target.classList.contains('dx-combo-filter')) changed(e); });
        o.el.addEventListener('keydown', function (e) { fire(o, 'KeyDown', { htmlEvent: e }); });
        o.el.addEventListener('keypress', function (e) { fire(o, 'KeyPress', { htmlEvent: e }); });
        o.el.addEventListener('keyup', function (e) { fire(o, 'KeyUp', { htmlEvent: e }); });
        o.el.addEventListener('focusin', function (e) { if (o.name && o.field) window[o.name] = o; fire(o, 'GotFocus', { htmlEvent: e }); });
        o.el.addEventListener('focusout', function (e) { fire(o, 'LostFocus', { htmlEvent: e }); });
        o.el.addEventListener('click', function (e) {
            var b = e.target.closest('[data-btn]');
            if (!b) return;
            var ev = fire(o, 'ButtonClick', { buttonIndex: Number(b.dataset.btn), processOnServer: !o.events.ButtonClick });
            if (ev.processOnServer) postBack(o, 'btn:' + b.dataset.btn);
        });
    }

    // ---- containers and the rest ----

    function wireButton(o) {
        var b = function () { return o.el.querySelector('button'); };
        o.el.addEventListener('click', function (e) {
            if (!e.target.closest('button')) return;
            var ev = fire(o, 'Click', { htmlEvent: e, processOnServer: b().dataset.postback === '1' });
            if (ev.processOnServer) postBack(o);
        });
        o.DoClick = function () { b().click(); };
        o.SetText = function (t) { b().textContent = t; };
        o.GetText = function () { return b().textContent; };
        o.SetEnabled = function (v) { b().disabled = !v; };
        o.GetEnabled = function () { return !b().disabled; };
    }

    function wireHiddenField(o) {
        var field = function () { return o.el.querySelector('input'); };
        var values = function () { return JSON.parse(field().value || '{}'); };
        o.Get = function (k) { var v = values()[k]; return v === undefined ? null : v; };
        o.Set = function (k, v) { var all = values(); all[k] = v; field().value = JSON.stringify(all); };
        o.Add = o.Set;
        o.Contains = function (k) { return values().hasOwnProperty(k); };
        o.Remove = function (k) { var all = values(); delete all[k]; field().value = JSON.stringify(all); };
        o.Clear = function () { field().value = '{}'; };
    }

    function wirePopup(o) {
        o.Show = function () { o.el.style.display = 'block'; fire(o, 'Shown'); };
        o.ShowAtPos = o.Show;
        o.Hide = function () { fire(o, 'Closing'); o.el.style.display = 'none'; fire(o, 'CloseUp'); };
        o.IsVisible = function () { return o.el.style.display !== 'none'; };
        o.SetHeaderText = function (t) { var h = o.el.querySelector('.dx-popup-header span'); if (h) h.textContent = t; };
        o.el.addEventListener('click', function (e) { if (e.target.closest('[data-close]') && e.target.closest('.dx-popup') === o.el) o.Hide(); });
    }

    function wirePageControl(o) {
        var state = function () { return o.el.querySelector('input[type=hidden]'); };
        o.GetActiveTabIndex = function () { return Number(state().value); };
        o.SetActiveTabIndex = function (n) {
            state().value = n;
            o.el.querySelectorAll('.nav-link[data-tab]').forEach(function (a) { a.classList.toggle('active', Number(a.dataset.tab) === n); });
            o.el.querySelectorAll('.dx-tab').forEach(function (d) { d.style.display = Number(d.dataset.tab) === n ? '' : 'none'; });
            fire(o, 'ActiveTabChanged', { tab: { index: n } });
        };
        o.GetActiveTab = function () { return { index: o.GetActiveTabIndex() }; };
        o.el.addEventListener('click', function (e) {
            var a = e.target.closest('.nav-link[data-tab]');
            if (!a || a.closest('[data-dx]') !== o.el) return;
            e.preventDefault();
            if (!a.classList.contains('disabled')) o.SetActiveTabIndex(Number(a.dataset.tab));
        });
    }

    function wireUpload(o) {
        o.Upload = function () {
            fire(o, 'FilesUploadStart');
            return callback(o, 'upload', true).then(function (r) {
                if (!r) return;
                fire(o, 'FileUploadComplete', { callbackData: r.callbackData, isValid: r.isValid, errorText: r.errorText });
                fire(o, 'FilesUploadComplete', { callbackData: r.callbackData, errorText: r.errorText });
            });
        };
        o.el.addEventListener('click', function (e) { if (e.target.closest('[data-upload]')) o.Upload(); });
        o.el.addEventListener('change', function () { fire(o, 'TextChanged'); });
    }

    // a node's toggle shows or hides its children, which the callback expand:<name> loads the first time
    function wireTree(o) {
        o.el.addEventListener('click', function (e) {
            var li = e.target.closest('li[data-name]'), toggle = e.target.closest('a.dx-tree-toggle'), node = e.target.closest('a.dx-tree-node');
            if (!li || li.closest('[data-dx]') !== o.el || !(toggle || node)) return;
            if (node) {
                if (node.getAttribute('href') === '#') e.preventDefault();
                var text = node.textContent;
                return fire(o, 'NodeClick', { node: { name: li.dataset.name, text: text, GetText: function () { return text; } }, htmlEvent: e });
            }
            e.preventDefault();
            var list = li.querySelector(':scope > ul');
            toggle.textContent = toggle.textContent === '+' ? '−' : '+';
            if (list) list.style.display = list.style.display === 'none' ? '' : 'none';
            else callback(o, 'expand:' + li.dataset.name).then(function (r) { if (r && r.nodes) li.insertAdjacentHTML('beforeend', r.nodes); });
        });
    }

    // ---- grid ----

    function gridState(o) {
        return o.el.querySelector('input[type=hidden][name="' + o.cb + '"]');
    }

    function focusRow(o, index) {
        var state = gridState(o), parts = state.value.split('|');
        parts[0] = index;
        state.value = parts.join('|');
        o.el.querySelectorAll('tr[data-vi]').forEach(function (tr) { if (tr.closest('[data-dx]') === o.el) tr.classList.toggle('dx-focused', Number(tr.dataset.vi) === index); });
        if (o.events.FocusedRowChanged) o.events.FocusedRowChanged(o, { visibleIndex: index });
    }

    function editValues(row) {
        var values = {};
        row.querySelectorAll('[data-field]').forEach(function (x) {
            if (x.closest('tr') !== row) return;
            values[x.dataset.field] = x.type === 'checkbox' ? x.checked : x.type === 'radio' ? (x.checked ? x.value : values[x.dataset.field]) : x.dataset.value !== undefined ? x.dataset.value
                : x.tagName === 'SELECT' && x.value === '' ? typed(x) : x.value;
        });
        return values;
    }

    // a combo of a row with no item chosen sends the text typed into it
    function typed(select) {
        var f = select.parentNode.querySelector('.dx-combo-filter');
        return f ? f.value : '';
    }

    function batchRows(o) {
        return Array.prototype.slice.call(o.el.querySelectorAll('tr.dx-batch, tr.dx-batch-added')).filter(function (tr) { return tr.closest('[data-dx]') === o.el; });
    }

    function batchChanges(o) {
        var changes = { insert: [], update: [], delete: [] };
        batchRows(o).forEach(function (tr) {
            if (tr.classList.contains('dx-batch-added')) { if (!tr.classList.contains('dx-deleted')) changes.insert.push(editValues(tr)); return; }
            var keys = JSON.parse(tr.dataset.keys), now = editValues(tr);
            if (tr.classList.contains('dx-deleted')) changes.delete.push({ keys: keys, values: JSON.parse(tr.dataset.orig) });
            else if (JSON.stringify(now) !== tr.dataset.orig) changes.update.push({ keys: keys, values: now });
        });
        return changes;
    }

    function batchRow(o, index) {
        return batchRows(o).filter(function (tr) { return Number(tr.dataset.vi) === index; })[0];
    }

    function addBatchRow(o) {
        var template = o.el.querySelector('tr.dx-batch-new');
        if (!template) return;
        added++;
        var html = template.outerHTML.replace(/DXEditornew/g, 'DXEditorn' + added).replace('data-vi="-1"', 'data-vi="-' + (added + 1) + '"');
        var marker = document.createElement('tr');
        template.after(marker);
        replace(marker, html);
        var row = template.nextElementSibling;
        row.className = 'dx-batch-added';
        row.style.display = '';
        var first = row && row.querySelector('input:not([type=hidden]),select');
        if (first) first.focus();
        fire(o, 'BatchEditRowInserting', { visibleIndex: -(added + 1) });
        return -(added + 1);
    }

    function gridCommand(o, command, button) {
        var row = button && button.closest('tr');
        if (command === 'save') {
            if (batchRows(o).length || o.el.querySelector('tr.dx-batch-new')) return callback(o, 'batch:' + JSON.stringify(batchChanges(o)));
            var edit = o.el.querySelector('tr.dx-edit');
            return callback(o, edit.dataset.new ? 'insert:' + JSON.stringify(editValues(edit))
                : 'update:' + JSON.stringify({ keys: JSON.parse(edit.dataset.keys), values: editValues(edit) }));
        }
        if (command === 'delete') {
            if (!confirm('هل تريد حذف السجل؟')) return;
            return callback(o, 'delete:' + JSON.stringify({ keys: JSON.parse(row.dataset.keys) }));
        }
        if (command === 'batchdelete') {
            fire(o, 'BatchEditRowDeleting', { visibleIndex: Number(row.dataset.vi) });
            row.classList.add('dx-deleted');
            row.style.display = 'none';
            return;
        }
        if (command === 'addnew' && o.el.querySelector('tr.dx-batch-new')) return addBatchRow(o);
        if (command.indexOf('toolbar:') === 0) {
            var e = { item: { name: command.substr(8) }, processOnServer: true };
            if (o.events.ToolbarItemClick) o.events.ToolbarItemClick(o, e);
            if (e.processOnServer) postBack(o, command);
            return;
        }
        return callback(o, command);
    }

    function wireGrid(o) {
        batchRows(o).forEach(function (tr) { tr.dataset.orig = JSON.stringify(editValues(tr)); });
        o.el.addEventListener('click', function (e) {
            if (e.target.closest('[data-dx]') !== o.el && !e.target.closest('[data-cmd]')) return;
            var custom = e.target.closest('[data-custom]');
            if (custom) return fire(o, 'CustomButtonClick', { buttonID: custom.dataset.custom, visibleIndex: Number(custom.closest('tr').dataset.vi) });
            var button = e.target.closest('[data-cmd]');
            if (button && button.closest('[data-dx*="GridView"]') === o.el) return gridCommand(o, button.dataset.cmd, button);
            var row = e.target.closest('tr[data-vi]');
            if (row && row.closest('[data-dx]') === o.el) { focusRow(o, Number(row.dataset.vi)); fire(o, 'RowClick', { visibleIndex: Number(row.dataset.vi), htmlEvent: e }); }
        });
        o.el.addEventListener('dblclick', function (e) {
            var row = e.target.closest('tr[data-vi]');
            if (row && row.closest('[data-dx]') === o.el && o.events.RowDblClick) o.events.RowDblClick(o, { visibleIndex: Number(row.dataset.vi) });
        });
        o.el.addEventListener('keydown', function (e) {
            if (e.key === 'Enter' && e.target.closest('tr.dx-edit') && !e.defaultPrevented) { e.preventDefault(); gridCommand(o, 'save'); }
        });
        o.GetFocusedRowIndex = function () { return Number(gridState(o).value.split('|')[0]); };
        o.SetFocusedRowIndex = function (i) { focusRow(o, i); };
        o.GetVisibleRowsOnPage = function () { return o.el.querySelectorAll('tr[data-vi]:not(.dx-batch-new)').length; };
        o.AddNewRow = function () { return gridCommand(o, 'addnew'); };
        o.StartEditRow = function (i) { return callback(o, 'edit:' + i); };
        o.DeleteRow = function (i) {
            var tr = batchRow(o, i), row = o.el.querySelector('tr[data-vi="' + i + '"]');
            if (tr) { tr.classList.add('dx-deleted'); tr.style.display = 'none'; }
            else if (row && row.dataset.keys) return callback(o, 'delete:' + JSON.stringify({ keys: JSON.parse(row.dataset.keys) }));
        };
        o.UpdateEdit = function () { return gridCommand(o, 'save'); };
        o.CancelEdit = function () { return callback(o, 'cancel'); };
        o.Refresh = function () { return callback(o, 'refresh'); };
        o.PerformCallback = function (p) { return callback(o, 'custom:' + p); };
        o.GetRowKey = function (i) { var tr = o.el.querySelector('tr[data-vi="' + i + '"]'); if (!tr || !tr.dataset.keys) return null; var k = JSON.parse(tr.dataset.keys), v = Object.keys(k).map(function (n) { return k[n]; }); return v.length === 1 ? v[0] : v.join('|'); };
        o.IsEditing = function () { return !!o.el.querySelector('tr.dx-edit'); };
        o.syncBatch = function () {
            var field = o.el.querySelector('input[type=hidden][name="' + o.cb + '$batch"]');
            if (field) { var c = batchChanges(o); field.value = c.insert.length + c.update.length + c.delete.length ? JSON.stringify(c) : ''; }
        };
        o.batchEditApi = {
            GetCellValue: function (i, field) { var tr = batchRow(o, i); return tr ? editValues(tr)[field] : null; },
            SetCellValue: function (i, field, value) {
                var tr = batchRow(o, i), x = tr && tr.querySelector('[data-field="' + field + '"]');
                if (!x) return;
                if (x.type === 'checkbox') x.checked = !!value; else if (x.dataset.value !== undefined) { x.dataset.value = value; x.textContent = value; } else x.value = value === null ? '' : value;
            },
            GetRowVisibleIndices: function () { return batchRows(o).filter(function (tr) { return !tr.classList.contains('dx-deleted'); }).map(function (tr) { return Number(tr.dataset.vi); }); },
            HasChanges: function () { var c = batchChanges(o); return c.insert.length + c.update.length + c.delete.length > 0; },
            AddNewRow: function () { return addBatchRow(o); },
            DeleteRow: function (i) { o.DeleteRow(i); }
        };
    }

    function init(id, name, cb, cp, events, field) {
        var o = objects[id] = { id: id, name: name, field: field };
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
        else if (/Button$/.test(kind)) wireButton(o);
        else if (/HiddenField$/.test(kind)) wireHiddenField(o);
        else if (/PopupControl$/.test(kind)) wirePopup(o);
        else if (/PageControl$/.test(kind)) wirePageControl(o);
        else if (/UploadControl$/.test(kind)) wireUpload(o);
        else if (/TreeView$/.test(kind)) wireTree(o);
        else if (/(TextBox|ComboBox|SpinEdit|DateEdit|CheckBox|RadioButtonList|ButtonEdit|Label|HyperLink|Calendar)$/.test(kind)) wireEditor(o);
        o.GetVisible = function () { return o.el.style.display !== 'none'; };
        o.SetVisible = function (v) { o.el.style.display = v ? '' : 'none'; };
        o.GetMainElement = function () { return o.el; };
        var named = name && window[name];
        if (name && (!field || !named || named.id === id || !document.body.contains(named.el))) window[name] = o;
        if (events.Init) events.Init(o, {});
    }

    document.addEventListener('submit', syncBatches, true);

    return { init: init, callback: callback, get: function (id) { return objects[id]; } };
})();
