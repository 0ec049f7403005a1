// The scene "opening": the opening comic, Unity's first build scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

static class OpeningScene
{
    /// <summary>Cuts on each of the seven pages; page 6 draws them all into the first image.</summary>
    static readonly int[] cuts = { 3, 2, 3, 2, 3, 2, 4 };

    public static void Build()
    {
        var om = Add<OpeningManager>("OpeningManager");
        om.img_cartoon = Many<Image>("OpeningManager.img_cartoon", cuts.Max(), om.transform, false);
        om.opening = cuts.Select((n, page) => new Cartoon { cut = Enumerable.Range(1, n).Select(c => Art("Opening/page_" + page + "_cut_" + c)).ToArray() }).ToArray();
    }
}
