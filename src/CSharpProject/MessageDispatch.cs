/*
 * A lazily created scene object that routes EventType notifications to registered callbacks.
 * Callbacks live in three dictionaries by argument count, so a registration and a dispatch only
 * meet when they use the same count. For example, an Action<object> observer of
 * Event_DiamondChange is reached only by Dispatch(type, obj). AddObserver chains delegates per
 * type and skips one already present, and Dispatch invokes the chain synchronously in registration
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CSharpProject
{
    //事件委托
    public class MessageDispatch : MonoBehaviour
    {
        private static MessageDispatch _ins;
        public static MessageDispatch Ins
        {
            get
            {
                if(_ins ==null)
                {
                    // The first access creates a GameObject carrying this component. A destroyed
                    // instance compares equal to null in Unity and is replaced the same way.
                    _ins = new GameObject("[ MessageDispatch ]").AddComponent<MessageDispatch>();
                }
                return _ins;
            }
        }

        //通知事件 观察者模式
        Dictionary<EventType, Action> _eventObserver = new Dictionary<EventType, Action>();
        /// <summary>
        /// Only the zero-argument dictionary has a RemoveObserver. These two public dictionaries
        /// can also be edited directly.
        /// </summary>
        public Dictionary<EventType, System.Action<object>> _eventObserver1 = new Dictionary<EventType, Action<object>>();
        public Dictionary<EventType, System.Action<object,object>> _eventObserver2 = new Dictionary<EventType, Action<object,object>>();

        //添加事件
        public void AddObserver(EventType eventType, Action action)
        {
            if (!_eventObserver.ContainsKey(eventType))
            {
                _eventObserver.Add(eventType, action);
            }else
            {
                // Delegate equality compares target and method, so the same method on the same
                // object is caught, logged and not added again.
                Delegate[] observer = _eventObserver[eventType].GetInvocationList();
                bool isHave = false;
                Array.ForEach(observer, delegate (Delegate delega)
                {
                    if(delega.Equals(action))
                    {
                        isHave = true;
                        Logger.Log("重复添加事件 ：" + eventType.ToString());
                    }
                });
                if (isHave) return;
                _eventObserver[eventType] += action;
            }
        }

        //添加事件
        public void AddObserver(EventType eventType, Action<object> action)
        {
            if (!_eventObserver1.ContainsKey(eventType))
            {
                _eventObserver1.Add(eventType, action);
            }
            else
            {
                Delegate[] observer = _eventObserver1[eventType].GetInvocationList();
                bool isHave = false;
                Array.ForEach(observer, delegate (Delegate delega)
                {
                    if (delega.Equals(action))
                    {
                        isHave = true;
                        Logger.Log("重复添加事件 ：" + eventType.ToString());
                    }
                });
                if (isHave) return;

                _eventObserver1[eventType] += action;
            }
        }

        public void AddObserver(EventType eventType, Action<object,object> action)
        {
            if (!_eventObserver2.ContainsKey(eventType))
            {
                _eventObserver2.Add(eventType, action);
            }
            else
            {
                Delegate[] observer = _eventObserver2[eventType].GetInvocationList();
                bool isHave = false;
                Array.ForEach(observer, delegate (Delegate delega)
                {
                    if (delega.Equals(action))
                    {
                        isHave = true;
                        Logger.Log("重复添加事件 ：" + eventType.ToString());
                    }
                });
                if (isHave) return;

                _eventObserver2[eventType] += action;
            }
        }

        //移除事件
        public void RemoveObserver(EventType eventType, Action action)
        {
            if (!_eventObserver.ContainsKey(eventType)) return;

            // Removing the last delegate leaves null, so the key is dropped. Dispatch's
            // ContainsKey check then never reaches a null entry.
            _eventObserver[eventType] -= action;
            if (_eventObserver[eventType] == null)
            {
                _eventObserver.Remove(eventType);
                Logger.Log("剩余 ：" + 0);
                return;
            }

            Logger.Log("剩余 ：" + _eventObserver[eventType].GetInvocationList().Length);
        }

        //分发事件
        public void Dispatch(EventType eventType)
        {
            if (!_eventObserver.ContainsKey(eventType)) return;

            // An exception thrown by one observer stops the rest of the chain.
            _eventObserver[eventType]();
        }

        //分发事件
        public void Dispatch(EventType eventType, object obj)
        {
            if (!_eventObserver1.ContainsKey(eventType)) return;

            _eventObserver1[eventType](obj);
        }

        //分发事件
        public void Dispatch(EventType eventType, object obj1, object obj2)
        {
            if (!_eventObserver2.ContainsKey(eventType)) return;

            _eventObserver2[eventType](obj1,obj2);
        }

        public void ClearAll()
        {
            // Drops every registration for all three argument counts.
            _eventObserver.Clear();
            _eventObserver1.Clear();
            _eventObserver2.Clear();
        }
    }
}
