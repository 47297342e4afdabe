/*
 * Holds the card-matching game state and applies each player operation to it. ReceiveOpertion
 * routes a TrunCardOp to StartGame, TrunCard, Resurgence or EndGame, and each method announces its
 * changes through MessageDispatch events rather than returning them. StartGame builds paired
 * Movice and Actor lists that share an Index. TrunCard matches one card from each side by that
 * Index and counts errors in MainData. The highest reached checkpoint is persisted through
 * LuaFramework.Util local storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CSharpProject
{
    public class Movice
    {
        public CardState State;
        public int Index;
        public string MoviceName;
        public string MoviceIcon;

        public override string ToString()
        {
            return string.Format("{0} : {1} : {2}", MoviceName, State.ToString(), Index);
        }
    }

    /// <summary>
    /// An Actor pairs with the Movice of the same Index. Its State goes from NotOpen to Open to
    /// Succeed, or back to NotOpen after a failed match.
    /// </summary>
    public class Actor
    {
        public CardState State;
        public int Index;
        public string ActorName;
        public string ActorIcon;

        public override string ToString ()
        {
            return string.Format("{0} : {1} : {2}", ActorName, State.ToString(), Index);
        }
    }


    public class MainModel : ModelBase
    {
        private static MainModel _ins;
        private MainData _data;
        public object otherData;

        public List<Movice> Movices;
        public List<Actor> Actors;

        public static MainModel Ins
        {
            get
            {
                if(_ins == null)
                {
                    _ins = new MainModel();
                }
                // Each access of Ins also writes "1" under the PlayerCheckpoint key.
                LuaFramework.Util.SaveStrInLocal("PlayerCheckpoint", "1");
                return _ins;
            }
        }

        /// <summary>
        /// A win at this checkpoint ends the game instead of unlocking the next one.
        /// </summary>
        private static int MaxCheckpoint = 12;
        /// <summary>
        /// Added to the checkpoint as CanErrorCount - 1, so checkpoint 1 gets AllClickCount 3.
        /// </summary>
        private int CanErrorCount = 3;
        public int CurCheckpoint { get { return _data.CurCheckpoint; } }

        public int ResidueCount { get { return _data.CanErrorCount; } }

        public int AllClickCount { get { return _data.AllClickCount; } }

        public void ReceiveOpertion(OperationMsg operation)
        {
            TrunCardOp op = operation as TrunCardOp;
            // Operation types outside these four cases are ignored.
            switch(op.operaType)
            {
                case OpertionType.StartGame:
                    StartGame();
                    break;
                case OpertionType.TrunCard:
                    TrunCard(op);
                    break;
                case OpertionType.Resurgence:
                    Resurgence();
                    break;
                case OpertionType.EndGame:
                    EndGame();
                    break;
            }
        }

        //进入游戏
        public void StartGame()
        {
            // The first start after construction or EndGame begins at checkpoint 1. Every later
            // call advances CurCheckpoint by one.
            int checkpoint = 1;
            //初始化，过关
            if (_data == null)
            {
                _data = new MainData();
                _data.CurCheckpoint = checkpoint;
            }
            else
            {
                checkpoint = _data.CurCheckpoint++;
            }
            // Example: checkpoint 2 gives 2 + (3 - 1) = 4, and the remaining error count starts
            // equal to it.
            _data.AllClickCount = _data.CurCheckpoint + (CanErrorCount - 1);
            _data.CanErrorCount = _data.AllClickCount;
            //随机生成关卡牌
            _data.CurMoviceConfigs = GameConfig.GetConfig(_data.AllClickCount);

            // Zero marks that no card is waiting for its partner.
            _data.LastSelectType = 0;
            Movices = new List<Movice>();
            Actors = new List<Actor>();
            //关卡牌对应匹配牌
            for (int i = 0; i < _data.CurMoviceConfigs.Count; i++)
            {
                MoviceConfig config = _data.CurMoviceConfigs[i];
                Movices.Add(new Movice() { Index = i, MoviceIcon = config.ScriptIcon, MoviceName = config.RealName, State = CardState.NotOpen });
                Actors.Add(new Actor() { Index = i, ActorIcon = config.ActorIcon, ActorName = config.ActorRealName, State = CardState.NotOpen });
            }

            MessageDispatch.Ins.Dispatch(EventType.Event_StartGame);
        }

        //翻牌
        public void TrunCard(TrunCardOp op)
        {
                // SelectType 1 is the actor side and 2 the movie side. A second pick on the same
                // side as the pending one is rejected before any state changes, and no event is
                // dispatched.
                if(_data.LastSelectType == op.SelectType)
                {
                    Tips.Show("不可重复点击同一边");
                    return;
                }

            Actor actor = Actors.Find(delegate (Actor a) {
                return op.Index == a.Index;
            });
            Movice movice = Movices.Find(delegate (Movice m) {
                return op.Index == m.Index;
            });
            //已经配对成功
            if (actor.State == CardState.Succeed || movice.State == CardState.Succeed) return;
            //翻牌逻辑
            if (_data.LastSelectType == 0)//没有操作
            {
                // The first pick only opens the chosen card and remembers its side and Index for
                // the next pick.
                if (op.SelectType == 1)
                {
                    actor.State = CardState.Open;
                }
                else if (op.SelectType == 2)
                {
                    movice.State = CardState.Open;
                }
                op.result = OperationState.Select;
                _data.LastIndex = op.Index;
                _data.LastSelectType = op.SelectType;
            }else//上次操作不为空
            {
                // The second pick succeeds only if the opposite card with the same Index is the
                // one left open. Example: with actor 2 open, movie 2 matches, while movie 3 fails
                // because actor 3 is not open.
                if(op.SelectType == 1)
                {
                    if (movice.State == CardState.Open)
                    {
                        op.result = OperationState.Succeed;
                    }
                    else
                    {
                        op.result = OperationState.Fail;
                    }
                }else if(op.SelectType == 2)
                {
                    if (actor.State == CardState.Open)
                    {
                        op.result = OperationState.Succeed;
                    }
                    else
                    {
                        op.result = OperationState.Fail;
                    }
                }

                if(op.result == OperationState.Succeed)//配对成功
                {
                    movice.State = CardState.Succeed;
                    actor.State = CardState.Succeed;
                }else if(op.result == OperationState.Fail)//配对失败
                {
                    // On failure only the pending card goes back to NotOpen, since the second card
                    // was never marked Open. op.LastIndex lets the view close both.
                    if (_data.LastSelectType == 1)
                    {
                        Actors.Find(delegate (Actor a) {
                            return _data.LastIndex == a.Index;
                        }).State = CardState.NotOpen;
                    }
                    else if (_data.LastSelectType == 2)
                    {
                        Movices.Find(delegate (Movice m) {
                            return _data.LastIndex == m.Index;
                        }).State = CardState.NotOpen;
                    }
                    op.LastIndex = _data.LastIndex;
                    // Only failed pairs use up an allowed error; successes leave it unchanged.
                    _data.CanErrorCount--;
                }

                // Either outcome clears the pending pick, so the next click starts a new pair.
                _data.LastSelectType = 0;
                _data.LastIndex = -1;
            }

            //胜利
            bool isSucceed = true;
            // The round is won when every actor is Succeed. Movie states follow, because a match
            // sets both sides.
            Actors.ForEach(delegate (Actor a) {
                if (a.State != CardState.Succeed) isSucceed = false;
            });

            if(isSucceed)
            {
                int nextCheck = _data.CurCheckpoint + 1;
                // On the final checkpoint this returns early, so neither Settle nor
                // Event_ClickHaiBao is dispatched for that click.
                if (nextCheck > MaxCheckpoint)
                {
                    MessageDispatch.Ins.Dispatch(EventType.Event_End);
                    return;
                }
                //解锁的到关卡
                SetMaxCheckpoint(nextCheck);

                Settle(true);
            }
            //失败
            if(_data.CanErrorCount == 0)
            {
                // Reached when remaining errors hit exactly zero, which within TrunCard only a
                // Fail decrement causes.
                Settle(false);
            }
            //操作变化
            MessageDispatch.Ins.Dispatch(EventType.Event_ClickHaiBao, op);
        }

        //复活
        public void Resurgence()
        {
            // Grants one more allowed error and charges 100 diamonds. Event_DiamondChange
            // observers receive whatever ChangeUserDiamond returns.
            _data.CanErrorCount++;
            MessageDispatch.Ins.Dispatch(EventType.Event_DiamondChange, RechargeMgr.ChangeUserDiamond(-100));
            MessageDispatch.Ins.Dispatch(EventType.Event_Resurgence);
        }

        //游戏结束
        public void Settle(bool isWin)
        {
            // The result is announced after twice MainView.rotateTime, which is 0.5 * 2 = 1 with
            // the current value.
            MonoSingleBase<DelayedMgr>.Ins.Delayed(MainView.rotateTime*2, delegate () {
                MessageDispatch.Ins.Dispatch(EventType.Event_Settle, isWin);
            });
        }

        //退出游戏
        public void EndGame()
        {
            // Clearing _data makes the next StartGame begin again at checkpoint 1.
            _data = null;
            Movices = null;
            Actors = null;
            MessageDispatch.Ins.Dispatch(EventType.Event_EndGame);
        }

        public void SetMaxCheckpoint(int check)
        {
            int max = 0;
            // A missing key reads as "1". An unparsable value leaves max at 0, so any checkpoint
            // is then saved.
            int.TryParse(LuaFramework.Util.LoadStrInLocal("MAXCHECKPOINT", "1"), out max);
            // Only a new highest checkpoint is saved and announced with Event_MAXCheckUp.
            if (check>max)
            {
                LuaFramework.Util.SaveStrInLocal("MAXCHECKPOINT",check.ToString());
                MessageDispatch.Ins.Dispatch(EventType.Event_MAXCheckUp);
            }
        }

        public int GetMaxCheckpoint()
        {
            int max = 0;
            int.TryParse(LuaFramework.Util.LoadStrInLocal("MAXCHECKPOINT", "1"), out max);
            return max;
        }


    }

    public class ModelBase
    {

    }
}
