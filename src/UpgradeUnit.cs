/*
 * Shows one row in an upgrade list. setData binds an upgrade and reads its level, and setLevel
 * fills the description, price and a "current/max" level text from the ValAndPrice table. The buy
 * button raises the level through UpgradesSetting and redraws the row.
 */
using common;
using UnityEngine;
using UnityEngine.UI;
public class UpgradeUnit : MonoBehaviour {

    public Image icon;
    public Text title;
    public Text description;
    public Text level;
    public Text price;
    public Button buyBtn;
    public Text fullText;
    int _curLevel;
    private UpgradesData _curData;
    public void setData(UpgradesData d)
    {
        _curData = d;
        icon.sprite = d.icon;
        title.text = Config.weaponDoc[d.upgradeName].ToString();
        _curLevel = UpgradesSetting.instance.getSettingLevelByEnum(d.type);
        setLevel();
        // Removing the listener before adding it keeps a reused row from holding it twice.
        buyBtn.onClick.RemoveListener(onClick);
        buyBtn.onClick.AddListener(onClick);
    }
    void setLevel()
    {
        // The last table index is the maximum level, where the description gets the current value
        // in both slots and the price text shows a fixed document string.
        if (_curLevel >= _curData.ValAndPrice.Length-1)
        {
            buyBtn.gameObject.SetActive(false);
            description.text = TextUtil.toRichText(Config.weaponDoc[_curData.description].ToString(), new string[] { _curData.ValAndPrice[_curLevel].x.ToString(), _curData.ValAndPrice[_curLevel].x.ToString() });
            price.text=DataManager.instance.doc["text1"].ToString();
        }else
        {
            buyBtn.gameObject.SetActive(true);
            description.text = TextUtil.toRichText(Config.weaponDoc[_curData.description].ToString(), new string[] { _curData.ValAndPrice[_curLevel+1].x.ToString(), _curData.ValAndPrice[_curLevel].x.ToString() });
            price.text = _curData.ValAndPrice[_curLevel].y.ToString();
        }
        level.text = "<color=white><size=36>"+_curLevel.ToString()+"</size></color>/"+(_curData.ValAndPrice.Length-1).ToString();
    }
    public void onClick()
    {
        if (_curLevel >= _curData.ValAndPrice.Length-1)
            return;
        
        // upgrade returns the new level, which replaces the cached one before the redraw.
        _curLevel=UpgradesSetting.instance.upgrade(_curData);
        setLevel();
    }
}
