// Draws the CPR report's charts: the points of each hidden textarea "{i}t" ({x: ms since the start, y}) as a line on
// the canvas "{i}c"; charts i and i + 1 cover the 30 seconds from i / 2 * 30 s.
window.onload = function () {
    var areas = document.getElementsByTagName("textarea");
    for (var k = 0; k < areas.length; k++) {
        var i = parseInt(areas[k].id, 10);
        var points = JSON.parse(areas[k].value);
        var canvas = document.getElementById(i + "c");
        canvas.width = 900;
        canvas.height = 200;
        var start = Math.floor(i / 2) * 30000;
        var low = 0, high = 1;
        points.forEach(function (point) {
            low = Math.min(low, point.y);
            high = Math.max(high, point.y);
        });
        var context = canvas.getContext("2d");
        context.strokeRect(0, 0, canvas.width, canvas.height);
        context.beginPath();
        points.forEach(function (point, n) {
            var x = (point.x - start) / 30000 * canvas.width;
            var y = (high - point.y) / (high - low) * canvas.height;
            if (n === 0) {
                context.moveTo(x, y);
            } else {
                context.lineTo(x, y);
            }
        });
        context.stroke();
    }
};
