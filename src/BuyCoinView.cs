using UnityEngine;
/// <summary>
/// The coin store panel.
/// </summary>
public class BuyCoinView : MonoBehaviour {
    public void show()
    {
        gameObject.SetActive(true);
    }
    public void onClickClose()
    {
        gameObject.SetActive(false);
    }
}
