/*
 * Runs the level-complete screen: show fills the time, combo, best score and coin texts, then
 * plays a DOTween sequence that slides the background, title and stat labels in one after another.
 * When the score label arrives, the score and coin counters start rolling toward their targets
 * with a looping count sound. When the sequence completes, it stops that sound and sets
 * _touchEnable, which gates onClickCoin and showNext.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using common;

public class SuccessView : MonoBehaviour {
    public BuyCoinView coinView;
    public RectTransform bg;
    public RectTransform title;
    public Text[] timeTfs;
    public Text[] comboTfs;
    public Text[] scoreTfs;
    public Text levelName;
    public CanvasGroup nextBtn;
    public Text BestTf;
    public ScoreRolling coin;
    public Image titleImg;
    public Sprite titleSpr;
    public Sprite titleSprEn;
    string _nextSceneName;
    bool _touchEnable;
    AudioSource scoreAudio;

    void Start()
    {
        // The title sprite comes from a language-specific resource folder, and the title rect is
        // sized to match it at the end of Start.
        titleImg.sprite=Resources.Load<SpriteRenderer>(Config.LANGUAGE_PATH+"/MissonComplete").sprite;
        
        if(Application.systemLanguage==SystemLanguage.Chinese|| Application.systemLanguage==SystemLanguage.ChineseSimplified)
        {
            levelName.GetComponent<RectTransform>().anchoredPosition=new Vector2(-27,-47);
        }else
        {
            levelName.GetComponent<RectTransform>().anchoredPosition=new Vector2(113,-9);
        }
        title.sizeDelta=new Vector2(titleImg.sprite.rect.width,titleImg.sprite.rect.height);
    }
    public void show(float time, int combo, int score,float oldTime, int oldCombo,int oldScore,int moneyBefore,string nextSceneName)
    {
        _touchEnable = false;
        gameObject.SetActive(true);
        timeTfs[0].text = NumberUtil.numberToTime(time, 2);
        comboTfs[0].text = combo.ToString();
        // The score counter starts at 0 and the coin counter at the pre-reward amount, so both
        // roll upward once the labels are in.
        scoreTfs[0].GetComponent<ScoreRolling>().showScore(0, false,5);
        
        timeTfs[1].text=DataManager.instance.doc["text8"].ToString();
        comboTfs[1].text=DataManager.instance.doc["text9"].ToString();
        scoreTfs[1].text=DataManager.instance.doc["text10"].ToString();


        GameManager.instance.audioController.play(GameManager.instance.setting.winAudio);
        coin.showScore(moneyBefore,false,5);

        levelName.text = SceneSetting.instance.getMissionNumberByName(SceneManager.GetActiveScene().name).ToString();
        _nextSceneName = nextSceneName;

        bg.anchoredPosition = new Vector2(-512, 0);
        title.anchoredPosition = new Vector2(-234, 460);
        timeTfs[1].rectTransform.anchoredPosition = new Vector2(-1000, 50);
        comboTfs[1].rectTransform.anchoredPosition = new Vector2(-1000, -10);
        scoreTfs[1].rectTransform.anchoredPosition = new Vector2(-1000, -70);
        nextBtn.alpha = 0;

        Sequence seq = DOTween.Sequence();
        // The count sound is created once, set to loop and stopped at once, so later shows only
        // rewind and replay it.
        if (scoreAudio == null)
        {
            scoreAudio = GameManager.instance.audioController.customPlay(GameManager.instance.setting.countAudio);
            scoreAudio.loop = true;
            scoreAudio.Stop();
        }
        scoreAudio.time = 0;
        // The steps play in order: background 0.5 s, title drop 0.3 s, then each stat label 0.2 s,
        // moving from x -1000 to -15.
        seq.Append(DOTween.To(() => bg.anchoredPosition, x => bg.anchoredPosition = x, Vector2.zero, 0.5f));
        seq.Append(DOTween.To(() => title.anchoredPosition, x => title.anchoredPosition = x, new Vector2(-234, 175), 0.3f).SetEase(Ease.InBack));

        seq.Append(DOTween.To(() => timeTfs[1].rectTransform.anchoredPosition, x => timeTfs[1].rectTransform.anchoredPosition = x, new Vector2(-15, 50), 0.2f));
        seq.Append(DOTween.To(() => comboTfs[1].rectTransform.anchoredPosition, x => comboTfs[1].rectTransform.anchoredPosition = x, new Vector2(-15, -10), 0.2f));
        seq.Append(DOTween.To(() => scoreTfs[1].rectTransform.anchoredPosition, x => scoreTfs[1].rectTransform.anchoredPosition = x, new Vector2(-15, -70), 0.2f).OnComplete(() =>
        {
            // The third argument grows with the target, so a score of 130 gives ceil(2.17) = 3.
            scoreTfs[0].GetComponent<ScoreRolling>().showScore(score,true,(int)Mathf.Ceil(score/60f));
            scoreAudio.Play();
            coin.showScore(GameManager.instance.setting.myCoin,true,(int)Mathf.Ceil(GameManager.instance.setting.myCoin/60f));
        }));
        // Append returns the sequence, so this OnComplete fires when the whole sequence ends,
        // after the button fades in following a 1 s delay.
        seq.Append(ColorUtil.doFade(nextBtn, 1, 0.2f).SetDelay(1)).OnComplete(() =>
        {
            scoreAudio.Stop();
            _touchEnable = true;
        });

        BestTf.text=DataManager.instance.doc["text11"].ToString()+oldScore.ToString();
    }
    public void onClickCoin()
    {
        if (!_touchEnable)
            return;
        coinView.show();
    }
    public void showNext()
    {
        if (!_touchEnable)
            return;
        // An empty next scene name sends the player to the "Openning" scene instead.
        if (_nextSceneName == string.Empty)
        {
            AppLoaderModule.instance.loadScene("Openning");
            return;
        }
        AppLoaderModule.instance.loadScene(_nextSceneName);
        // Stores the current level and index again through setCurLevel once the scene load has
        // been requested.
        SceneSetting.instance.setCurLevel(SceneSetting.instance.getCurLevel(),SceneSetting.instance.getCurLevelIdx());
    }


    public void clickCoin()
    {
        if (!_touchEnable)
            return;
    }
}
