/*
 * A floating health bar for a soldier that follows the soldier's world position on screen and
 * fades in on each HP change, then fades out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using common;
public class SoldierBar : MonoBehaviour,IHead {
    public Bar bar;
    public CanvasGroup cg;
    Tweener _curTween;
    RectTransform rectTf;
    public void init(Soldier sol,Transform root)
    {
        bar.maxVal=sol.hp;
        bar.val=sol.hp;
        // The bar's own RectTransform, not this object's, is moved under root and later placed by
        // updatePos, so init must run first.
        rectTf=bar.GetComponent<RectTransform>();
        rectTf.SetParent(root,false);
        cg.alpha=0;
    }
    public void refreshHP(float hp)
    {
        bar.tweenVal(hp);
        if(_curTween!=null)
            _curTween.Kill();
        // Each call stops the last fade and starts a fresh fade-in, then a 0.5 s fade-out once it completes.
        _curTween=DOTween.To(()=>cg.alpha,x=>cg.alpha=x,1 ,0.5f)
        .OnComplete(()=>{
            _curTween=DOTween.To(()=>cg.alpha,x=>cg.alpha=x,0 ,0.5f);
        });
        
    }
    public void updatePos(Vector3 pos)
    {
        Vector2 screenPos=Camera.main.WorldToViewportPoint(pos);
        // Viewport coordinates run from 0 to 1 and are scaled to UI units; with a 1024 by 768 UI,
        // (0.5, 0.25) gives (512, 192).
        screenPos.x*=common.UIModule.instance.actualWidth;
        screenPos.y*=common.UIModule.instance.actualHeight;
        rectTf.anchoredPosition=screenPos;
    }
    public void hide()
    {
        if(_curTween!=null)
            _curTween.Kill();
        // Killing the fade first keeps it from running on an object that has gone back to the
        // pool.
        GameManager.instance.gamePool.Despawn(transform);
    }
}
