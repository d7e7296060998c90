/*
 * Fills a horizontal scroll list with one clickable entry per game name in a chosen HallProxy
 * level board. SetNormalPanel takes the board index and then builds the items, sizing the content
 * width for a grid that holds two cells per column. Each entry gets its sprite, localized label
 * and optional hot badge. Clicking an entry sends a CHOSE_GAME_HALL notification carrying the game
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalPanel : MonoBehaviour
{
    private HallProxy mHallProxy;
    private int mNum;
    private string mScrollItemName = string.Empty;
    private GameObject mScroll;
    private GameObject mScrollContent;
    private GameObject cache;
    private List<GameObject> mAllItem = new List<GameObject>();

    /// <summary>
    /// Must run before SetItem, which reads both mHallProxy and mNum; num indexes ListLevelBoard.
    /// </summary>
    public void SetNormalPanel(int num)
    {
        mHallProxy = Facadex.Instance.RetrieveProxy("HALL_PROXY") as HallProxy;
        mNum = num;
        SetItem();
    }

    private void SetItem()
    {
        mScrollContent = transform.Find("Normal/Viewport/Content").gameObject;

        mScroll = transform.Find("Normal").gameObject;
        // Columns are ceil(count / 2). For example, 5 games with cellSize.x 300 and spacing.x 20
        // give 3 columns, so the width is 3*300 + 20*2 = 940.
        float width = Mathf.CeilToInt(mHallProxy.ListLevelBoard[mNum].GameName.Length / 2.0f) * mScrollContent.GetComponent<GridLayoutGroup>().cellSize.x + mScrollContent.GetComponent<GridLayoutGroup>().spacing.x * (Mathf.CeilToInt(mHallProxy.ListLevelBoard[mNum].GameName.Length / 2.0f) - 1);
        mScrollContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        mScrollItemName = "Prefab/UI/Hall/HallViewItem";
        cache = Resources.Load<GameObject>(mScrollItemName);

        for (int i = 0; i < mHallProxy.ListLevelBoard[mNum].GameName.Length; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(cache, mScrollContent.transform);
            mAllItem.Add(go);
            // The click handler sends btn.name, so this name becomes the notification payload.
            go.name = mHallProxy.ListLevelBoard[mNum].GameName[i];
            go.GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>(mHallProxy.ListLevelBoard[mNum].GameName[i]);
            // The localization key is the game name with "Hall" appended.
            go.transform.Find("botton/bottonStr").GetComponent<Text>().text = GameMgr.Instance.GetLanguage(mHallProxy.ListLevelBoard[mNum].GameName[i] +"Hall");
            go.GetComponent<Image>().SetNativeSize();
            // Only GunBattle shows the hot badge. For languages other than CH or EN, the badge
            // keeps the prefab's sprite.
            if (mHallProxy.ListLevelBoard[mNum].GameName[i] == "GunBattle")
            {
                go.transform.Find("HotImg").gameObject.SetActive(true);
                if(GameMgr.Instance.GetLanguageInt()==GameMgr.CH)
                    go.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("NetImgChinese");
                else if(GameMgr.Instance.GetLanguageInt() == GameMgr.EN)
                    go.transform.Find("HotImg/hotTextImg").GetComponent<Image>().sprite = FilesManager.Instance.GetFile<Sprite>("NetImgEnglish");
            }

            
            Button btn = go.GetComponent<Button>();
            // btn is declared inside the loop, so each closure captures its own button.
            btn.onClick.AddListener(delegate(){
                this.ChooseGame(btn.name);
            });
        }
    }

    private void ChooseGame(string chooseTfName)
    {
        Facadex.Instance.SendNotification("CHOSE_GAME_HALL",chooseTfName);
    }

}
