// The scene "LoadingScene": a tip, a monster and the progress bar while the next scene loads.
using System.Linq;
using UnityEngine.UI;
using static Scene;

static class LoadingScene
{
    public static void Build()
    {
        var lm = Add<LoadingSceneManager>("LoadingSceneManager");
        // 진행 바는 빈 채로 시작한다 (Image.fillAmount의 기본값은 1)
        Enumerable.Range(0, lm.transform.childCount).Select(i => lm.transform.GetChild(i).GetComponent<Image>()).First(i => i != null).fillAmount = 0;
        lm.monster_code = new[] { "slime", "goblin", "skeleton", "golem", "sharkman" };
        lm.tip = new[]
        {
            "화면을 빠르게 터치할수록 더 많은 소울을 얻습니다.",
            "보스는 10초 안에 쓰러뜨려야 합니다. 놓치면 검술을 수련하세요.",
            "20 스테이지부터 환생하여 RP를 얻을 수 있습니다.",
            "마석은 슬롯에 장착하는 것만으로 효과를 발휘합니다.",
            "편지와 루비 파리를 놓치지 마세요!",
        };
    }
}
