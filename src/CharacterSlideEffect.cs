/*
 * Types out a Text one character at a time. Each character rides a pooled copy that slides up from
 * half a screen below, and the real Text grows to include it only when that slide ends. After the
 * last character and a 2 s pause, OnFinish restores the full text and sends "Guild_OK".
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSlideEffect : MonoBehaviour
{
    private bool isActive = false;
    private float Timer;
    public int charsPerSecond = 1;
    private StringBuilder sb=new StringBuilder();
    private string words;
    private Text mText;
    int chaNum = 0;
    private float dTime;
    private BufferPool bufferPool;
    private string nullStr;
    // Use this for initialization  
    void Start()
    {
        words = GetComponent<Text>().text;
        GetComponent<Text>().text = string.Empty;
        Timer = 0;//计时器被重置。  
        dTime = 1f / Mathf.Max(1, charsPerSecond);
        isActive = true;
        charsPerSecond = Mathf.Max(1, charsPerSecond);
        mText = GetComponent<Text>();
        bufferPool = new BufferPool(transform.parent.Find("GuildTextC").gameObject,transform.parent,1);
        StartCoroutine(Sliding());
        // This blank stands in for an already revealed character on the flying copy: two spaces
        // when the language equals GameMgr.CH, one otherwise.
        nullStr = GameMgr.Instance.GetLanguageInt() == GameMgr.CH ? "  " : " ";
    }

    IEnumerator Sliding()
    {
        yield return new WaitForSeconds(0.5f);
        while (chaNum < words.Length)
        {
            Timer += Time.deltaTime;
            // Character i fires once Timer passes i*dTime, and at most one fires per frame. At 4
            // per second, for example, index 2 appears once 0.5 s have accumulated.
            if (Timer > dTime * chaNum)
            {
                Transform gtext = bufferPool.GetObject().transform;
                // sb turns every earlier character into a blank and keeps only the newest visible,
                // so the copy shows it at its final offset: after "ab" it holds " b". Line breaks
                // are never blanked, so later lines stay aligned.
                if(sb.Length>0 && words.Substring(chaNum-1,1)!="\n")
                {
                    sb.Remove(sb.Length-1, 1);
                    sb.Append(nullStr);
                }
                if (words.Substring(chaNum, 1) == "\n")
                {
                    sb.Append("\n");
                }
                else
                {
                    sb.Append(words.Substring(chaNum, 1));
                }
                gtext.GetComponent<Text>().text = sb.ToString();
                gtext.position = new Vector3(transform.position.x,
                    transform.position.y - Screen.height / 2, transform.position.z);
                // cn is captured for each character because chaNum keeps advancing before the 0.4
                // s tween completes.
                int cn = chaNum + 1;
                gtext.DOMove(transform.position, 0.4f, false).OnComplete(() =>
                {
                    mText.text = words.Substring(0,cn);
                    bufferPool.Recycle(gtext.gameObject);
                });
                chaNum += 1;
            }
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        OnFinish();
    }
    void OnFinish()
    {
        isActive = false;
        Timer = 0;
        GetComponent<Text>().text = words;
        try
        {
            Facadex. Instance.SendNotification("Guild_OK");
        }
        catch (System.Exception)
        {
            Debug.Log("问题");
        }
    }
}
