/*
 * Shows a count badge: hidden for zero or less, otherwise visible with the number capped at 99, so
 * 150 shows as "99".
 */
using System;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// 用于显示新件的数量的Widget
// 要么不可见， 要么展示文字(1-99)的一种
public class GUINewIndicator : MonoBehaviour {
    public UILabel label;

    // 设置数量到此节点
    public void SetNum(int num) {
        gameObject.SetActive(num > 0);
        if (num > 0 && label != null) {
            label.gameObject.SetActive(true);
            label.text = Math.Min(num, 99).ToString();
        }
    }

    public void SetNumOnlyAward(int num)
    {
        // A value of -1 shows the badge with its number label hidden.
        gameObject.SetActive(num > 0 || num == -1);
        if (label != null)
        {
            label.gameObject.SetActive(num > 0);            
            if (num > 0) label.text = Math.Min(num, 99).ToString();            
        }
    }
} 
