// Client helpers of the hospital exam screens: their dialogs open as windows (the old modal dialogs), and a dialog
// hands its answer back to the page that opened it.
function openDialog(url, onClose) {
    var w = window.open(url, '_blank', 'width=900,height=650,resizable=yes,scrollbars=yes');
    if (onClose) var t = setInterval(function () { if (!w || w.closed) { clearInterval(t); onClose(w && w.returnValue); } }, 500);
    return w;
}
if (!window.showModalDialog) window.showModalDialog = function (url) { return openDialog(url); };
function $id(id) { return document.getElementById(id); }
