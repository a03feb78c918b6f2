/*
 * OnClick passes the button's own object to every handler on the static event; with none
 * subscribed it does nothing.
 */
using UnityEngine;

public class BtnClick : MonoBehaviour {

    public delegate void BtnClickHandler(GameObject _button);
    public static event BtnClickHandler OnBtnClick;
    public static bool bEnabled = true;

    public void OnClick() //the button's click
    {
        if (OnBtnClick != null)
            OnBtnClick(gameObject);
    }
}
