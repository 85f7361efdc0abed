// Shows a paper's questions (m/ajax/question.aspx) in #questions, counts down to the deadline and hands the answers in
// (q<question id> = the chosen letters or the typed text) to ajax/save_answer.aspx, then goes to the done page.
function startPaper(apppath, activeid, newid, during, done) {
    var box = document.getElementById("questions"), chosen = { "单选题": "radio", "判断题": "radio", "多选题": "checkbox" };
    fetch(apppath + "Exam/m/ajax/question.aspx?activeid=" + activeid).then(function (r) { return r.json(); }).then(function (list) {
        list.forEach(function (q, i) {
            var div = document.createElement("div");
            div.innerHTML = "<p>" + (i + 1) + ". [" + q.typesname + "] " + q.subject + " (" + q.points + "分)</p>";
            (q.options || []).forEach(function (o) {
                var l = document.createElement("label"), input = document.createElement("input");
                input.type = chosen[q.typesname]; input.name = "q" + q.id; input.value = o.alpha;
                l.appendChild(input); l.insertAdjacentHTML("beforeend", o.alpha + ". " + o.options + " ");
                div.appendChild(l);
            });
            if (!q.options) div.insertAdjacentHTML("beforeend", "<input type='text' name='q" + q.id + "' />");
            box.appendChild(div);
        });
    });
    var end = new Date(during.replace(" ", "T")), timer = setInterval(function () {
        var s = Math.max(0, Math.floor((end - new Date()) / 1000));
        document.getElementById("countdown").textContent = Math.floor(s / 60) + ":" + ("0" + s % 60).slice(-2);
        if (s == 0) submitPaper();
    }, 1000);
    window.submitPaper = function () {
        clearInterval(timer);
        var data = new URLSearchParams({ id: newid });
        box.querySelectorAll("input").forEach(function (i) { if ((i.type != "radio" && i.type != "checkbox") || i.checked) data.append(i.name, i.value); });
        fetch(apppath + "Exam/Exam/ajax/save_answer.aspx", { method: "POST", body: data }).then(function () {
            location.href = done;
        });
    };
}
