// Stand-in for TextMesh Pro (TMPro.TMP_Text, TextMeshProUGUI, TMP_SpriteAsset; no TMPro here):
// a text graphic with its string and sprite asset. TMP_Text is not abstract here, so a
// GetComponent<TMP_Text>() the scene cannot answer adds one, as for the other components.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_SpriteAsset : ScriptableObject
    {
    }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public TMP_SpriteAsset spriteAsset { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
