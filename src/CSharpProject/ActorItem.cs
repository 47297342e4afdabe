/*
 * Shows one actor card on the left side. Init finds the child parts and adds a button whose click
 * sends a flip request for the bound actor. Set binds an Actor and reveals the card once its
 * sprite loads. PlayAni and moveTo drive the card's animation and tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CSharpProject
{
    public class ActorItem : MonoBehaviour
    {
        Actor _actor;
        int index;
        Image icon;
        Animation _animation;
        Transform center;

        public int ID { get { return _actor.Index; } }
        public CardState State { get { return _actor.State; } }
        public int Index { get { return index; } }

        public void Init(int index)
        {
            this.index = index;

            center = transform.Find("center");
            icon = center.Find("face/icon").GetComponent<Image>();
            icon.raycastTarget = true;
            _animation = GetComponent<Animation>();
            // Set must run before any click, since OnClick reads _actor.Index.
            gameObject.AddComponent<Button>().AddLitsener(OnClick);

            
        }

        void OnClick()
        {
            GameDataMgr.SendOperation(new TrunCardOp() {SelectType = 1, Index = _actor.Index, operaType = OpertionType.TrunCard });
        }

        public void PlayAni(AniType aniType)
        {
            _animation.Play(aniType.ToString());
        }

        public void moveTo(Transform pos,float time,TweenCallback tweenCallback)
        {
            // Only the "center" child moves, in world space, and the callback fires on each
            // completed tween step.
            center.DOMove(pos.position, time).OnStepComplete(tweenCallback);
        }

        public void Set(Actor actor)
        {
            _actor = actor;
            // Strips ".png" from the icon name, so "a.png" loads "Sprite/a". The card stays
            // inactive until the load callback runs, which then shows it and plays the open clip.
            MonoSingleBase<SmallProjectMgr>.Ins.Load<Sprite>("Sprite/" + _actor.ActorIcon.Replace(".png",string.Empty), delegate (Sprite sprite)
            {
                icon.sprite = sprite;
                gameObject.SetActive(true);
                PlayAni(AniType.card_open);
            });
        }
    }
}
