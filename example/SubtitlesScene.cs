// The host's part: the `Subtitles` scene, the end credits that scroll up (E returns to the menu).
using TMPro;
using UnityEngine;

static class SubtitlesScene
{
    public static void Build()
    {
        GameObject canvas = Util.Obj("Canvas");
        GameObject credits = Util.Obj("Credits", canvas.transform, 0, -10);
        Util.Add<TextMeshProUGUI>(credits, ("text", "Konec\n\nDěkujeme za hraní!\n\nStiskni E pro návrat do menu."));
        Util.Add<SubtitlesController>(canvas, ("speed", 2f), ("parent", credits), ("endPos", Util.Obj("End", canvas.transform, 0, 30).transform), ("start", true));
    }
}
