/*
 * Shows one card. Init caches child parts and adds a button whose click sends a turn-card
 * operation. Set binds a Movice, loads its icon asynchronously, then shows the card and plays its
 * opening animation. Init must run before Set, because Set writes into the icon that Init found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CSharpProject
{
    public class MoviceItem : MonoBehaviour
    {
        private Movice _movice;
        private int index;
        private Image icon;
        /// <summary>
        /// ID reads the bound Movice's Index, which differs from Index below, the value passed to
        /// Init.
        /// </summary>
        public int ID { get { return _movice.Index; } }
        public CardState State { get { return _movice.State; } }
        public string MoviceName { get { return _movice.MoviceName; } }
        public int Index { get { return index; } }
        private Animation _animation;
        private Transform center;

        public void Init(int index)
        {
            this.index = index;
            center = transform.Find("center");
            icon = center.Find("face/icon").GetComponent<Image>();
            _animation = GetComponent<Animation>();
            icon.raycastTarget = true;
            gameObject.AddComponent<Button>().AddLitsener(OnClick);
        }
        private void OnClick()
        {
            GameDataMgr.SendOperation(new TrunCardOp() { SelectType = 2, Index = _movice.Index, operaType = OpertionType.TrunCard });
        }
        public void moveTo(Transform pos, float time, TweenCallback tweenCallback)
        {
            center.DOMove(pos.position, time).OnStepComplete(tweenCallback);        
        }
        public void PlayAni(AniType aniType)
        {
            // The enum name is used as the clip name: AniType.card_open plays "card_open".
            _animation.Play(aniType.ToString());
        }
        public void Set(Movice movice)
        {
            _movice = movice;
            // Drops ".png" from the icon name, so "a.png" loads "Sprite/a"; the card stays hidden
            // until this callback runs.
            MonoSingleBase<SmallProjectMgr>.Ins.Load<Sprite>("Sprite/" + _movice.MoviceIcon.Replace(".png", string.Empty), sprite =>
            {
                this.icon.sprite = sprite;

                gameObject.SetActive(true);
                this.PlayAni(AniType.card_open);
            });
        }
    }
}
