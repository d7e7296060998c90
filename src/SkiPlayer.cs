/*
 * Handles the skier's collision with an obstacle tagged "Enemy". It plays a hit sound and sends
 * BE_DEFEAT, then blinks the mesh materials for 1.5 s before sending SHOWTIPS with DEFEATED.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkiPlayer : MonoBehaviour
{
    public Material[] mats;
    bool isDead;

    void Start()
    {
        mats = transform.GetComponent<MeshRenderer>().materials;
    }

    void OnTriggerEnter(Collider other)
    {
        // isDead makes a later hit do nothing, so the defeat plays only once.
        if (other.tag == "Enemy" && !isDead)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_HITOBSTACLE"));
            Facadex.Instance.SendNotification("BE_DEFEAT");
            isDead = true;
            BeDefeat();
        }
    }

    void BeDefeat()
    {
        StartCoroutine(Alpha01());
    }

    void BeVictory()
    {

    }

    IEnumerator Alpha01()
    {
        // alpha jumps from 1.1 to -1, then climbs by 0.1 per frame; taking its absolute value
        // fades from 1 to 0 and back in about 20 frames.
        float alpha = 1;
        float time = Time.time;
        while (Time.time - time < 1.5f)
        {
            alpha += 0.1f;
            if (alpha >= 1)
            {
                alpha = -1;
            }
            float _alpha = Mathf.Abs(alpha);
            SetMatAlpha(_alpha);
            yield return null;
        }
        SetMatAlpha(1);
        Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
    }

    void SetMatAlpha(float alpha)
    {
        foreach (var item in mats)
        {
            // The whole color is replaced with white, so any tint on the materials is lost.
            item.color = new Color(1, 1, 1, alpha);
        }
    }

    void OnDestroy()
    {
        SetMatAlpha(1);
        StopAllCoroutines();
    }
}
