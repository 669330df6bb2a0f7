using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A bar whose fill shows val out of maxVal.
/// </summary>
public class Bar : MonoBehaviour {
    public Image fill;
    public float maxVal;
    float _val;

    public float val
    {
        get { return _val; }
        set
        {
            _val = value;
            fill.fillAmount = _val / maxVal;
        }
    }
    public void tweenVal(float v)
    {
        DOTween.To(() => val, x => val = x, v, 0.3f);
    }
}
