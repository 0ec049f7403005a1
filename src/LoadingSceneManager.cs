/*
 * Shows a random tip and a random monster animation while the scene named in the static nextScene
 * loads in the background. The scene switch happens in two steps: the static LoadScene stores the
 * target and opens "LoadingScene", and this component's Start then begins the async load. The
 * progress bar eases toward the load progress, and the new scene is allowed to activate only once
 * the bar reaches exactly 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneManager : MonoBehaviour
{
	public string[] monster_code;
	public string[] tip;
	public Text txt_tip;
	public Animator ani_monster;

	/// <summary>
	/// Static so that it survives the switch into LoadingScene, where the new instance reads it in
	/// its coroutine.
	/// </summary>
	public static string nextScene;
	[SerializeField]
	Image progressBar;
	string nextSceneName;

	// Use this for initialization
	void Start()
    {
		txt_tip.text = "TIP: " + tip[Random.Range(0, tip.Length)];
		ani_monster.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Monster/animator_" + monster_code[Random.Range(0, monster_code.Length)]);
		StartCoroutine(LoadScene());
	}

	public static void LoadScene(string sceneName)
	{
		nextScene = sceneName;
		SceneManager.LoadScene("LoadingScene");
	}
	IEnumerator LoadScene() // 코루틴 ㅎㅎㅎ
	{
		// Waits one frame so the loading screen draws before the async load starts.
		yield return null;
		AsyncOperation op = SceneManager.LoadSceneAsync(nextScene);
		op.allowSceneActivation = false;
		float timer = 0f;
		while (!op.isDone)
		{
			yield return null;
			timer += Time.deltaTime;
			if (op.progress >= 0.9f)
			{
				// timer is the Lerp factor, so the bar reaches 1 exactly once timer is at least 1;
				// for example, fill 0.2 with timer 0.5 gives 0.6.
				progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, 1f, timer);
				if (progressBar.fillAmount == 1.0f)
				{
					op.allowSceneActivation = true;
				}
			}
			else
			{
				progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, op.progress, timer);
				if (progressBar.fillAmount >= op.progress)
				{
					// Restarts the easing each time the bar catches up with the reported progress,
					// so that the next step eases in from zero.
					timer = 0f;
				}
			}
		}
	}
}
