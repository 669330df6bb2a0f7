using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopUpBoxData {
    public string content;
    public string okTxt;
    public UnityAction okHandler;
}
/// <summary>
/// A message box with an OK button; it hides itself once the scene has woken it.
/// </summary>
public class PopUpBox : MonoBehaviour {
    public static PopUpBox instance;
    public Text contentTxt;
    public Text okTxt;
    PopUpBoxData _data;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }
    public void show(PopUpBoxData data)
    {
        _data = data;
        contentTxt.text = data.content;
        okTxt.text = data.okTxt;
        gameObject.SetActive(true);
    }
    public void onClickOk()
    {
        gameObject.SetActive(false);
        if (_data.okHandler != null)
            _data.okHandler();
    }
    public void onClickClose()
    {
        gameObject.SetActive(false);
    }
}
