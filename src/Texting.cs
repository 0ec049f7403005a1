/*
 * Types a line into txt_line one character at a time, delay seconds apart. Do_Texting restarts
 * from empty and stops any earlier typing, and Stop_Texting halts wherever the typing reached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Texting : MonoBehaviour
{
    public Text txt_line; // 대사가 찍히는 텍스트
    public float delay = 0.03f; // 한 글자당 시간
    public string currentText;

    public void Do_Texting(string line)
    {
        StopAllCoroutines();
        currentText = string.Empty;
        txt_line.text = currentText;
        StartCoroutine(Cor_Texting(line));
    }

    IEnumerator Cor_Texting(string line)
    {
        // Starting at 1 shows the first character at once; an empty line shows nothing.
        for (int i = 1; i <= line.Length; i++)
        {
            currentText = line.Substring(0, i);
            txt_line.text = currentText;
            yield return new WaitForSeconds(delay);
        }
    }

    public void Stop_Texting()
    {
        StopAllCoroutines();
    }
}
