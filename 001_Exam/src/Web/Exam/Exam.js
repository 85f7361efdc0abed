// Client helpers of the hospital exam screens: their dialogs open as windows (the old modal dialogs), and a dialog
// hands its answer back to the page that opened it.
function openDialog(url, onClose) {
    var w = window.open(url, '_blank', 'width=900,height=650,resizable=yes,scrollbars=yes');
    if (onClose) var t = setInterval(function () { if (!w || w.closed) { clearInterval(t); onClose(w && w.returnValue); } }, 500);
    return w;
}
if (!window.showModalDialog) window.showModalDialog = function (url) { return openDialog(url); };
function $id(id) { return document.getElementById(id); }
// The row of the table that the clicked element (the current event's target) stands in.
function eventRow() { var e = window.event.target || window.event.srcElement; while (e && e.tagName != 'TR') e = e.parentNode; return e; }
// Hides the PACS (source LAB) or the LIS (source EXAM) fields of a mapping page, marked by the classes "pacs" and "lis".
function hideColumns(source) {
    var hide = source == 'LAB' ? 'pacs' : source == 'EXAM' ? 'lis' : '', l = hide ? document.getElementsByClassName(hide) : [];
    for (var i = 0; i < l.length; i++) l[i].style.display = 'none';
}
// Posts the fields to a handler and returns its text answer.
function postHandler(url, fields) {
    var x = new XMLHttpRequest(), a = [];
    for (var k in fields) a.push(encodeURIComponent(k) + '=' + encodeURIComponent(fields[k]));
    x.open('POST', url, false); x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded'); x.send(a.join('&'));
    return x.responseText;
}
// A completion box's OnClientItemSelected: the chosen entry's id into the hidden field that the page reads.
function fillHidden(id) { return function (s, e) { $id(id).value = e.get_value(); }; }
