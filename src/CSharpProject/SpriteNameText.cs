using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    /// <summary>
    /// Writes the name of the parent Image's sprite into this object's Text, so that a card face
    /// or a product icon can be told apart where only texts are shown. No sprite, or a card whose
    /// last animation is card_disappear (a matched pair), shows no text.
    /// </summary>
    public class SpriteNameText : MonoBehaviour
    {
        public void LateUpdate()
        {
            Image icon = transform.parent.GetComponent<Image>();
            Animation card = null;
            for (Transform t = transform; t != null && card == null; t = t.parent)
            {
                card = t.GetComponent<Animation>();
            }
            Text name_text = GetComponent<Text>();
            name_text.enabled = icon.sprite != null && (card == null || card.playingClip != AniType.card_disappear.ToString());
            name_text.text = icon.sprite != null ? icon.sprite.name : string.Empty;
        }
    }
}
