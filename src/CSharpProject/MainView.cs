/*
 * Presents the matching board and turns model results into card animations. OnAwake finds the
 * labels and rows, loads the two card templates, and wires buttons that send TrunCardOp operations
 * through GameDataMgr. Refresh redraws the labels and the left actor and right movie rows from
 * MainModel. PlayStartAni runs the close, gather-to-center and shuffled-return sequence, and
 * RefreshClickCount reacts to one flip result. ButtonUtil.IsCanClick is the shared flag that
 * blocks input while timed animations run. Card views are found by the model Index they display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Beebyte.Obfuscator;

namespace CSharpProject
{
    public class MainView : ViewBase
    {
        /// <summary>
        /// MainModel.Settle waits twice rotateTime, so changing it also shifts when the result
        /// appears.
        /// </summary>
        public static float rotateTime = 0.5f;
        public static float shuffleTime = 0.5f;
        public static float matchingTime = 0.5f;

        /// <summary>
        /// Card views are pooled across checkpoints. They are created on demand and hidden, not
        /// destroyed, when a level needs fewer.
        /// </summary>
        List<ActorItem> actorItems = new List<ActorItem>();
        List<MoviceItem> moviceItems = new List<MoviceItem>();

        Text checkpoint_text;
        Text clickCount_text;
        Text diamond_text;
        Text maxCheck_text;
        Transform leftRoot;
        Transform rightRoot;
        Transform centerPos;
        GameObject actorMB;
        GameObject moviceMB;
        GameObject xipai;

        /// <summary>
        /// Only PlayAudio reads and advances this counter.
        /// </summary>
        int curIndex;
        protected override void OnAwake()
        {
            leftRoot = transform.Find("LeftView/Viewport/Content");
            rightRoot = transform.Find("RightView/Viewport/Content");
            checkpoint_text = transform.Find("Text").GetComponent<Text>();
            clickCount_text = transform.Find("ClickCount").GetComponent<Text>();
            diamond_text = transform.Find("zuanshi/Text").GetComponent<Text>();
            maxCheck_text = transform.Find("guanshu").GetComponent<Text>();
            //关闭
            transform.Find("CloseBtn").GetComponent<Button>().AddLitsener(delegate () {
                GameDataMgr.SendOperation(new TrunCardOp() { operaType = OpertionType.EndGame });
            });
            //点击左边
            transform.Find("ClickLeft").GetComponent<Button>().AddLitsener(delegate () {
                // Integer Random.Range excludes the upper bound, so with AllClickCount 3 the index
                // is 0, 1 or 2.
                GameDataMgr.SendOperation(new TrunCardOp() {Index = UnityEngine.Random.Range(0, _mainModel.AllClickCount), SelectType = 1, operaType = OpertionType.TrunCard });
            });
            //点击右边
            transform.Find("ClickRight").GetComponent<Button>().AddLitsener(delegate () {
                GameDataMgr.SendOperation(new TrunCardOp() { Index = UnityEngine.Random.Range(0, _mainModel.AllClickCount), SelectType = 2, operaType = OpertionType.TrunCard });
            });
            //进入下一关
            transform.Find("NextCheckpointBtn").GetComponent<Button>().AddLitsener(delegate () {
                GameDataMgr.SendOperation(new TrunCardOp() { operaType = OpertionType.StartGame });
            });
            //监听事件
            MessageDispatch.Ins.AddObserver(EventType.Event_EndGame, Close);
            MessageDispatch.Ins.AddObserver(EventType.Event_DiamondChange, delegate (object diamond)
            {
                diamond_text.text = diamond.ToString();
            });
            // The label is updated from the persisted highest checkpoint, not from CurCheckpoint.
            MessageDispatch.Ins.AddObserver(EventType.Event_MAXCheckUp,delegate () {
                TitleMgr.Show(string.Empty);
                maxCheck_text.text = string.Format("第{0}关",_mainModel.GetMaxCheckpoint());
            });
            MessageDispatch.Ins.AddObserver(EventType.Event_End,delegate () {
                PopBoxMgr.ShowSingle("恭喜您已通关！", delegate (bool isTrue) {
                    MonoSingleBase<SmallProjectMgr>.Ins.EnterMain();
                },string.Empty , "返回大厅");
            });

            actorMB = Resources.Load<GameObject>("SmallProject/moban_card1");
            moviceMB = Resources.Load<GameObject>("SmallProject/moban_card2");
            diamond_text.text = RechargeMgr.UserDiamond().ToString();

            // An empty RectTransform at the view's local origin serves as the gather point for the
            // shuffle tween.
            GameObject centerObj = new GameObject("CenterPos");
            centerObj.transform.SetParent(this.transform);
            centerObj.transform.localPosition = Vector3.zero;
            centerPos = centerObj.AddComponent<RectTransform>();

            xipai = transform.Find("xipai").gameObject;
            // Refresh shows this button and a click hides it again, so it starts the shuffle once
            // per Refresh.
            xipai.AddComponent<Button>().AddLitsener(PlayStartAni);
            xipai.SetActive(false);
        }

        public void Update()
        {
            if(Input.GetKeyDown(KeyCode.Space))
            {
                TitleMgr.Show(string.Empty);
            }
        }

        void PlayAudio()
        {
            Logger.Log(" Play Audio : " + curIndex);
            curIndex++;
        }

        protected override void OnOpen()
        {

        }

        //刷新信息
        public void Refresh()
        {
            // Reads MainModel's card lists, so it must follow a StartGame that built them.
            maxCheck_text.text = string.Format("第{0}关",_mainModel.GetMaxCheckpoint());
            checkpoint_text.text = string.Format("第{0}关",_mainModel.CurCheckpoint);
            clickCount_text.text = string.Format("剩余次数 ：{0}/{1}", _mainModel.ResidueCount, _mainModel.AllClickCount);
            xipai.SetActive(true);
            RefreshActor();
            RefreshMovice();
            RefreshErrorCount();
        }

        //洗牌动画
        [Beebyte.Obfuscator.SkipRename]
        public void PlayStartAni()
        {
            // Input is blocked for the whole sequence. All cards close; after shuffleTime they
            // tween to the center; after further delays of 1 and shuffleTime they tween back and
            // take shuffled slots.
            xipai.SetActive(false);
            //点击事件
            ButtonUtil.IsCanClick = false;
            //翻牌动画
            actorItems.ForEach(delegate (ActorItem item) {
                item.PlayAni(AniType.card_close);
            });
            moviceItems.ForEach(delegate (MoviceItem item) {
                item.PlayAni(AniType.card_close);
            });

            MonoSingleBase<DelayedMgr>.Ins.Delayed(shuffleTime, delegate () {
                //移动到中心点
                actorItems.ForEach(delegate (ActorItem item) {
                    item.moveTo(centerPos, shuffleTime, null);
                });
                moviceItems.ForEach(delegate (MoviceItem item) {
                    item.moveTo(centerPos, shuffleTime, null);
                });

                //移动到起始位置
                MonoSingleBase<DelayedMgr>.Ins.Delayed(1, delegate () {
                    MonoSingleBase<DelayedMgr>.Ins.Delayed(shuffleTime, delegate () {
                        //移动到相应位置动画
                        int[] randomAIndex = new int[_mainModel.Actors.Count];
                        int[] randomMIndex = new int[_mainModel.Actors.Count];
                        for (int i = 0; i < _mainModel.Actors.Count; i++)
                        {
                            randomAIndex[i] = i;
                            randomMIndex[i] = i;
                        }

                        int count = randomAIndex.Length;
                        // Each position is swapped with a random position, which gives each side
                        // its own permutation of 0 to count - 1. For example, with 3 cards [0,1,2]
                        // may become [2,0,1].
                        for (int i = 0; i < count; i++)
                        {
                            int index1 = UnityEngine.Random.Range(0, randomAIndex.Length);
                            int index2 = UnityEngine.Random.Range(0, randomAIndex.Length);
                            int value1 = randomAIndex[i];
                            int value2 = randomMIndex[i];
                            randomAIndex[i] = randomAIndex[index1];
                            randomAIndex[index1] = value1;
                            randomMIndex[i] = randomMIndex[index2];
                            randomMIndex[index2] = value2;
                        }

                        actorItems.ForEach(delegate (ActorItem item) {
                            // The tween returns the center child to the item's own root position.
                            // On completion, the sibling index looked up by the card's model Index
                            // reorders the card within its row.
                            item.moveTo(item.transform, shuffleTime, delegate () {
                                item.transform.SetSiblingIndex(randomAIndex[item.ID]);
                            });
                        });
                        // Movie cards use their own permutation, so a pair's two halves usually
                        // land at different row positions. Input is re-enabled right after these
                        // tweens start, not when they finish.
                        moviceItems.ForEach(delegate (MoviceItem item) {
                            item.moveTo(item.transform, shuffleTime, delegate () {
                                item.transform.SetSiblingIndex(randomMIndex[item.ID]);
                            });
                        });

                        //点击事件
                        ButtonUtil.IsCanClick = true;
                    });
                });
            });
        }

        //刷新操作数
        [SkipRename]
        public void RefreshErrorCount()
        {
            // Shows remaining allowed errors over AllClickCount, e.g. 2/4 after two misses at
            // checkpoint 2.
            clickCount_text.text = string.Format("剩余次数 ：{0}/{1}",_mainModel.ResidueCount,_mainModel.AllClickCount);
        }

        public void RefreshDiamond(object diamond)
        {

        }

        void RefreshActor()
        {
            for (int i = 0; i < _mainModel.Actors.Count; i++)
            {
                Actor actor = _mainModel.Actors[i];
                // Slots are matched by their fixed Init index, so slot i always shows Actors[i].
                ActorItem item = actorItems.Find(delegate (ActorItem actorItem) { return actorItem.Index == i; });
                if(item == null)
                {
                    // A missing slot is cloned from the card template under the left row, with its
                    // transform reset.
                    GameObject obj = Instantiate(actorMB);
                    obj.transform.SetParent(leftRoot);
                    obj.transform.ResetTrans();
                    item = obj.AddComponent<ActorItem>();
                    item.Init(i);
                    actorItems.Add(item);
                }

                // Set only activates the card and replays the open clip after its sprite has
                // loaded.
                item.Set(actor);
            }

            actorItems.ForEach(delegate (ActorItem item) {
                // Slots at or past AllClickCount remain from a larger earlier level and are hidden
                // rather than removed.
                if (item.Index >= _mainModel.AllClickCount)
                {
                    item.gameObject.SetActive(false);
                }
            });
        }
        void RefreshMovice()
        {
            for (int i = 0; i < _mainModel.Movices.Count; i++)
            {
                Movice movice = _mainModel.Movices[i];

                // Same pooling as RefreshActor, on the right row with the movie template.
                MoviceItem item = moviceItems.Find(delegate (MoviceItem moviceItem) { return moviceItem.Index == i; });

                if (item == null)
                {
                    GameObject obj = Instantiate(moviceMB);
                    obj.transform.SetParent(rightRoot);
                    obj.transform.ResetTrans();
                    item = obj.AddComponent<MoviceItem>();
                    item.Init(i);
                    moviceItems.Add(item);
                }
                item.Set(movice);
            }

            moviceItems.ForEach(delegate (MoviceItem item) {
                if (item.Index >= _mainModel.AllClickCount)
                {
                    item.gameObject.SetActive(false);
                }
            });
        }

        [SkipRename]
        public void RefreshClickCount(TrunCardOp op)
        {
            RefreshErrorCount();

            if(op.SelectType == 1)
            {
                // Lookup is by model Index (ID) rather than slot, so it finds the card wherever
                // the shuffle placed it.
                actorItems.Find(delegate (ActorItem actor) { return actor.ID == op.Index; }).PlayAni(AniType.card_open);
            }else if (op.SelectType == 2)
            {
                moviceItems.Find(delegate (MoviceItem movice) { return movice.ID == op.Index; }).PlayAni(AniType.card_open);
            }

            if(op.result == OperationState.Succeed) //成功
            {
                MoviceItem movice = moviceItems.Find(delegate (MoviceItem item) { return item.ID == op.Index; });
                ActorItem actor = actorItems.Find(delegate (ActorItem item) { return item.ID == op.Index; });
                if (movice != null)
                {
                    // Both halves of the matched pair play the disappear clip; the null checks
                    // skip a half that has no view.
                    movice.PlayAni(AniType.card_disappear);
                }
                if (actor != null)
                {
                    actor.PlayAni(AniType.card_disappear);
                }
            }
            else if(op.result == OperationState.Fail) //失败
            {
                // Input stays blocked through the delay of 2 while both wrong cards stay visible;
                // then both close and input reopens.
                ButtonUtil.IsCanClick = false;
                Tips.Show("匹配错误");
                MonoSingleBase<DelayedMgr>.Ins.Delayed(2, delegate () {
                    int moviceIndex = 0;
                    int actorIndex = 0;

                    // The clicked side uses op.Index and the other side uses the pending card's
                    // op.LastIndex. Example: actor 1 clicked after movie 3 closes actor 1 and
                    // movie 3.
                    if(op.SelectType == 1)
                    {
                        moviceIndex = op.LastIndex;
                        actorIndex = op.Index;
                    }else if(op.SelectType == 2)
                    {
                        moviceIndex = op.Index;
                        actorIndex = op.LastIndex;
                    }

                    actorItems.Find(delegate (ActorItem actor) { return actor.ID == actorIndex; }).PlayAni(AniType.card_close);
                    moviceItems.Find(delegate (MoviceItem movice) { return movice.ID == moviceIndex; }).PlayAni(AniType.card_close);

                    ButtonUtil.IsCanClick = true;
                });
            }
        }

        protected override void OnClose()
        {

        }
    }
}
