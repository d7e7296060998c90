using UnityEngine;
using UnityEngine.UI;

// Types out its Text's text at charsPerSecond, starting on the first frame after it is enabled
// (so text set in the same frame is the one typed). Two seconds after the last character it
// sends Guild_OK, which advances or closes the guide, and turns itself off, so enabling it again
// types the next line.
public class TypewriterEffect : MonoBehaviour
{
    private const float HOLD_TIME = 2f;

    public int charsPerSecond = 10;

    private Text mText;
    private string words = string.Empty;
    private bool isStarting;
    private float timer;

    void OnEnable()
    {
        isStarting = true;
    }

    // Stopped part way, the whole line is put back, so enabling again types it from the start.
    void OnDisable()
    {
        if (mText != null && !isStarting)
        {
            mText.text = words;
        }
    }

    void Update()
    {
        if (mText == null)
        {
            mText = GetComponent<Text>();
            if (mText == null)
            {
                return;
            }
        }
        if (isStarting)
        {
            isStarting = false;
            words = mText.text;
            mText.text = string.Empty;
            timer = 0f;
        }

        timer += Time.deltaTime;
        float typeTime = (float)words.Length / Mathf.Max(1, charsPerSecond);
        int shown = Mathf.Min(words.Length, (int)(timer * Mathf.Max(1, charsPerSecond)));
        mText.text = words.Substring(0, shown);
        if (timer >= typeTime + HOLD_TIME)
        {
            OnFinish();
        }
    }

    void OnFinish()
    {
        mText.text = words;
        enabled = false;
        Facadex.Instance.SendNotification("Guild_OK");
    }
}
