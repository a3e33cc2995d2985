/*
 * Fills this Text with the translated share string and replaces its %1s with the translated app
 * name. It runs in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[ExecuteInEditMode()]
public class share_title : MonoBehaviour {
    public TranslatedString res_share;

    // Use this for initialization
    void Start () {
        GetComponent<Text>().text = res_share.str.Replace("%1s", TextManager.translate ["app_name"]);
	}
}
