/*
 * Drives a settings panel that slides in from the left, shows localized labels, and binds two
 * slide toggles to the audio controller's music and effect silence flags. It can also slide an
 * inner menu aside to reveal a developer view. A single touchEnable flag gates the buttons: each
 * slide sets it false, and the tween's completion sets it back through setTouchEnable. onClickQuit
 * works in two stages: it first slides the menu back if the menu is aside, and only on a later
 * call hides the panel, fires onClose and kills both tweens.
 */
using common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class SettingView : MonoBehaviour
{
    Tweener _curTween;
    Tweener _curMenuTween;
    public RectTransform menu;
    public SlideToggle music;
    public SlideToggle effect;
    public UnityEngine.Events.UnityAction onClose;
    public GameObject VoteBtn;
    public Text musicTxt;
    public Text effectTxt;
    public Text developerTxt;
    public Text restoreTxt;
    public Text scoreTxt;
    public Text artTxt;
    public Text codeTxt;
    public Text musicTxt2;
    /// <summary>
    /// True while the inner menu sits at its home position, false after onClickDeveloper has slid
    /// it aside.
    /// </summary>
    bool showMenu = true;
    /// <summary>
    /// After the panel closes this stays false until the next show's slide-in completes.
    /// </summary>
    bool touchEnable = true;
    void Start()
    {
        // Only the restore label's x position depends on the system language: 125 for Chinese and
        // simplified Chinese, 152 otherwise.
        if(UnityEngine.Application.systemLanguage==UnityEngine.SystemLanguage.Chinese||UnityEngine.Application.systemLanguage==UnityEngine.SystemLanguage.ChineseSimplified)
        {
            restoreTxt.GetComponent<RectTransform>().anchoredPosition=new Vector2(125,-7);
        }else
        {
            restoreTxt.GetComponent<RectTransform>().anchoredPosition=new Vector2(152,-7);
        }
        VoteBtn.gameObject.SetActive(false);
    }
    public void show()
    {
        touchEnable = false;
        gameObject.SetActive(true);
        RectTransform rect = transform.GetComponent<RectTransform>();
        // The panel starts one screen width to the left at x -1024 and tweens to x 0 over 0.3 s,
        // keeping y at -36 at both ends.
        rect.anchoredPosition = new Vector2(-1024, -36);
        _curTween = DOTween.To(() => rect.anchoredPosition, x => rect.anchoredPosition = x, new Vector2(0, -36), 0.3f);
        _curTween.OnComplete(setTouchEnable);
        // A silence flag of 1 shows the toggle as off, and any other value shows it as on.
        music.setChosen(GameManager.instance.audioController.musicSilence == 1 ? false : true);
        effect.setChosen(GameManager.instance.audioController.effectSilence == 1 ? false : true);
        music.onValChange = onClickMusic;
        effect.onValChange = onClickEffect;
        showMenu = true;
        // Resets the menu without a tween, so a panel closed while the menu was aside reopens with
        // the menu in place.
        menu.anchoredPosition = Vector2.zero;
        // Clicks on the panel itself only act while the menu is aside, where onClickDeveloperView
        // routes them to onClickQuit.
        EventTriggerListener.Get(gameObject).onClick = onClickDeveloperView;
        musicTxt.text=DataManager.instance.doc["text37"].ToString();
        effectTxt.text=DataManager.instance.doc["text38"].ToString();
        developerTxt.text=DataManager.instance.doc["text33"].ToString();
        restoreTxt.text=DataManager.instance.doc["text34"].ToString();
        scoreTxt.text=DataManager.instance.doc["text35"].ToString();
        artTxt.text=DataManager.instance.doc["text39"].ToString();
        codeTxt.text=DataManager.instance.doc["text40"].ToString();
        musicTxt2.text=DataManager.instance.doc["text41"].ToString();
    }

    public void onClickDeveloper()
    {
        if (!touchEnable)
        {
            return;
        }
        touchEnable = false;
        showMenu = false;
        // Slides the menu 1024 units right over 0.5 s, and every guarded button ignores input
        // until it finishes.
        _curMenuTween = DOTween.To(() => menu.anchoredPosition, x => menu.anchoredPosition = x, new Vector2(1024, 0), 0.5f);
        _curMenuTween.OnComplete(setTouchEnable);
    }
    public void onClickDeveloperView(GameObject obj, PointerEventData eventData)
    {
        if (!showMenu)
        {
            onClickQuit();
        }
    }
    public void onClickRestorePuchase()
    {
        if (!touchEnable)
        {
            return;
        }
    }
    public void setTouchEnable()
    {
        touchEnable = true;
    }
    public void onClickVote()
    {
        if (!touchEnable)
        {
            return;
        }
    }
    public void onClickQuit()
    {
        if (!touchEnable)
        {
            return;
        }
        touchEnable = false;
        // In the first stage, with the menu aside, a quit slides the menu back and returns,
        // leaving the panel open.
        if (!showMenu)
        {
            showMenu = true;
            if (_curMenuTween != null)
            {
                _curMenuTween.Kill();
            }
            _curMenuTween = DOTween.To(() => menu.anchoredPosition, x => menu.anchoredPosition = x, new Vector2(0, 0), 0.5f);
            _curMenuTween.OnComplete(setTouchEnable);
            return;
        }
        gameObject.SetActive(false);
        if (onClose != null)
        {
            onClose();
        }
        if (_curTween != null)
        {
            _curTween.Kill();
        }
        if (_curMenuTween != null)
        {
            _curMenuTween.Kill();
        }
    }
    public void onClickMusic(bool isOn)
    {
        // The isOn argument is unused: the controller flips its own flag and the toggle is then
        // reset from that flag, so the view always matches the controller.
        GameManager.instance.audioController.onClickMusicBtn();
        music.setChosen(GameManager.instance.audioController.musicSilence == 1 ? false : true);
    }
    public void onClickEffect(bool isOn)
    {
        GameManager.instance.audioController.onClickEffectBtn();
        effect.setChosen(GameManager.instance.audioController.effectSilence == 1 ? false : true);
    }
}
