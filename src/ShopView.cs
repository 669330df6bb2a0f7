/*
 * Builds a horizontal strip of upgrade icons once from UpgradesSetting's list, then shows details
 * for whichever upgrade a ScrollCorrect scroller settles on. setCurrent enlarges the selected
 * icon, draws one level pip per buyable level, and fills the level, value and price texts from the
 * upgrade's ValAndPrice table. In that table, entry k holds the value at level k in x and the
 * price charged to go from level k to k+1 in y. While the strip scrolls, onChange hides the buy
 * button, and onStop shows it again unless the upgrade is at its last level. onClickBuy charges
 * coins, upgrades and redraws, or offers the coin shop when coins are short.
 */
using common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ShopView : MonoBehaviour
{
    public List<RectTransform> iconList;
    public List<RectTransform> levelList;
    public RectTransform root;
    public RectTransform barRoot;
    public RectTransform unitPrefab;
    public RectTransform barUnitPrefab;
    public Vector2 gap=new Vector2(300,0);
    public Vector2 size1=new Vector2(87,87);
    public Vector2 size2=new Vector2(110,110);
    public ScrollCorrect scroll;

    public Text title;
    public Text intro;
    public Text lv1;
    public Text lv2;
    public Text val1;
    public Text val2;
    public Text price;
    public GameObject buyButton;
    public GameObject arrow;
    public Color gray;

    public UnityEngine.Events.UnityAction onClose;
    public BuyCoinView buyCoinView;

    /// <summary>
    /// Icon currently drawn at size2, kept so the next selection can shrink it back to size1.
    /// </summary>
    RectTransform _lastImage;
    UpgradesData _curData;

    Tweener _curTween;

    bool _created=false;
    
    public void Start () {
        
    }
    public void show()
    {
        // create runs on the first show only, and it must run before onStop, which reads the
        // _curData that create sets.
        if(!_created)
            create();
        gameObject.SetActive(true);
        RectTransform rect = transform.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(-1024, -36);
        _curTween = DOTween.To(() => rect.anchoredPosition, x => rect.anchoredPosition = x, new Vector2(0, -36), 0.3f);
        onStop();
    }
    void create()
    {
        _created=true;
        List<UpgradesData> actionList = UpgradesSetting.instance._actionList;
        RectTransform icon;
        for (int i = 0; i < actionList.Count; i++)
        {
            if(i < iconList.Count)
                icon = iconList[i];
            else
            {
                icon=Instantiate(unitPrefab);
                iconList.Add(icon);
                icon.SetParent(root,false);
            }
            // With the default gap of (300,0), icon i sits at x 512 + 300*i, so the third icon is
            // at 1112.
            icon.anchoredPosition=gap*i+new Vector2(512,0);
            icon.sizeDelta=size1;
            icon.GetComponent<Image>().sprite=actionList[i].icon;
        }
        // The content width allows 300 per step between the first and last icon plus one screen
        // width; four upgrades give 900 plus actualWidth.
        root.sizeDelta=new Vector2(300*(actionList.Count-1)+UIModule.instance.actualWidth,0);
        setCurrent(0);
        scroll.init();
        scroll.onSetCurrent=onChange;
        scroll.onStop=onStop;
    }
    void onChange(int idx)
    {
        // Reports for the icon already selected are ignored, while a new one hides the buy button
        // until onStop.
        if(_lastImage==iconList[idx])
            return;
        buyButton.SetActive(false);
        setCurrent(idx);
    }
    public void setCurrent(int idx)
    {
        if(_lastImage!=null)
            _lastImage.sizeDelta=size1;
        _lastImage=iconList[idx];
        _lastImage.sizeDelta=size2;
        _curData=UpgradesSetting.instance._actionList[idx];
        int lv=UpgradesSetting.instance.getSettingLevelByEnum(_curData.type);
        RectTransform pip;
        // The table has one more entry than there are levels to buy, so its last index is the
        // maximum level.
        int count=_curData.ValAndPrice.Length-1;
        // Centers the pips 40 units apart: with 5 pips the offset is 80, placing them at -80, -40,
        // 0, 40 and 80.
        float offset=2*20*(count-1)*0.5f;
        for (int i = 0; i < count; i++)
        {
            if(i < levelList.Count)
                pip = levelList[i];
            else
            {
                pip=Instantiate(barUnitPrefab);
                levelList.Add(pip);
                pip.SetParent(barRoot,false);
            }
            levelList[i].gameObject.SetActive(true);
            pip.anchoredPosition=new Vector2(-offset+i*2*20,0);
            // Pips below the current level are white and the rest gray, so level 1 with three pips
            // gives white, gray, gray.
            if(i >= lv)
                pip.GetComponent<Image>().color=gray;
            else
                pip.GetComponent<Image>().color=Color.white;
        }
        // Hides pips left over from an upgrade that has more levels.
        for (int i = count; i < levelList.Count; i++)
        {
            levelList[i].gameObject.SetActive(false);
        }

        lv1.text="Lv."+lv.ToString();
        val1.text=_curData.ValAndPrice[lv].x.ToString()+_curData.unit;
        title.text=Config.weaponDoc[_curData.upgradeName].ToString();
        intro.text=Config.weaponDoc[_curData.description].ToString();
        // At the maximum level there is no next value or price, so the next-level label and arrow
        // are hidden and the current level is centered.
        if(lv >= _curData.ValAndPrice.Length-1)
        {
            lv2.gameObject.SetActive(false);
            arrow.SetActive(false);
            lv1.rectTransform.anchoredPosition=new Vector2(0,-53);
            lv1.alignment=TextAnchor.MiddleCenter;
            val1.alignment=TextAnchor.MiddleCenter;
            buyButton.SetActive(false);
        }else
        {
            arrow.SetActive(true);
            lv2.gameObject.SetActive(true);
            price.text=_curData.ValAndPrice[lv].y.ToString();
            // lv moves to the next level here only to fill the right-hand label and value.
            lv++;
            lv2.text="Lv."+lv.ToString();
            val2.text=_curData.ValAndPrice[lv].x.ToString()+_curData.unit;
            lv1.rectTransform.anchoredPosition=new Vector2(-72*2,-53);
            lv1.alignment=TextAnchor.MiddleRight;
            val1.alignment=TextAnchor.MiddleRight;
        }
    }
    public void onStop()
    {
        if(UpgradesSetting.instance.getSettingLevelByEnum(_curData.type) >= _curData.ValAndPrice.Length-1)
        {
            buyButton.SetActive(false);
        }else
        {
            buyButton.SetActive(true);
        }
    }

    public void onClickBuy()
    {
        int curLev=UpgradesSetting.instance.getSettingLevelByEnum(_curData.type);
        if(_curData.ValAndPrice[curLev].y > GameManager.instance.setting.myCoin)
        {
            PopUpBoxData pdata=new PopUpBoxData();
            pdata.content=DataManager.instance.doc["text24"].ToString();
            pdata.okTxt=DataManager.instance.doc["text25"].ToString();
            // Accepting the popup opens the coin purchase view, and nothing is bought.
            pdata.okHandler=()=>{buyCoinView.show();};
            PopUpBox.instance.show(pdata);
            return;
        }
        GameManager.instance.setting.coinConsume((int)_curData.ValAndPrice[curLev].y);
        UpgradesSetting.instance.upgrade(_curData);
        // Redraws from the list index so the pips, texts and price match the new level.
        setCurrent(UpgradesSetting.instance._actionList.IndexOf(_curData));
    }

    public void onClickClose()
    {
        gameObject.SetActive(false);
        // Only a slide-in tween that is still playing is killed.
        if (_curTween != null && _curTween.IsPlaying())
            _curTween.Kill();
        if (onClose != null)
        {
            onClose();
        }
    }


}
