/*
 * At Start, sets the assigned label's text to the LanguageCache entry for title_zh.
 */
using UnityEngine;
using ui;
using model;
using DrasaNia.Framework;

public class UILabelLocallization : MonoBehaviour
{
    public string title_zh;
    public UILabel label;

    void Start()
    {
        if (label != null)
        {
             label.text = LanguageCache.Get(title_zh);
        }
    }

}
